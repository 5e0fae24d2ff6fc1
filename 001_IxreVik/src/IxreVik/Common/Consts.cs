/*
 * Format strings for DateTime.ToString: a date, a 24-hour time, and that time with three fixed or
 * up to seven trimmed fraction digits.
 */
namespace IxreVik.Common
{
    public class Consts
    {
        public const string MyDateFormat = "yyyy-MM-dd";
        public const string MyTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public const string MyTimeFormat_fff = "yyyy-MM-dd HH:mm:ss.fff";
        public const string MyTimeFormat_Perfect = "yyyy-MM-dd HH:mm:ss.FFFFFFF";
    }
}
