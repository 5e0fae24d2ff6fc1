/*
 * Returns the runtime's Environment.OSVersion without any further processing.
 */
namespace IxreVik.Common
{
    public class WindowsVersion
    {
        public static OperatingSystem GetWindowsVersion()
        {
            return Environment.OSVersion;
        }
    }
}
