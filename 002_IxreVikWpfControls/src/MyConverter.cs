/*
 * Binding converter. Toward strings it formats decimals with a configurable number of places and
 * dates as "yyyy-MM-dd HH:mm". For other targets it uses Convert.ChangeType. Converting back
 * parses enum names case-insensitively or uses ChangeType, and reports failures as a
 * data-validation BindingNotification.
 */
using System;
using System.Globalization;
using Avalonia.Controls;
using System.Text;
using TorteRa;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace IxreVik.WpfControls;
public class MyConverter : IValueConverter
{
    private static LogWrapper _log = MyLogManager.GetLogger("IxreVik.WpfControls.MyConverter", true);

    //与winform数据绑定DecimalLength的区别
    //DecimalLength是指要显示的小数位数
    private int _decimalLength = 6;

    /// <summary>
    /// When true, decimals are padded with zeros to exactly DecimalLength places. Otherwise '#'
    /// shows up to DecimalLength places and drops trailing zeros.
    /// </summary>
    public bool FillPostion { get; set; }

    public int DecimalLength
    {
        get { return _decimalLength; }
        set { _decimalLength = value; }
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
            return null;

        if (targetType == typeof(string))
        {
            //货币金额显示格式
            if (value is decimal decimalValue)
            {
                // Example: with DecimalLength 2 and value 1.5m, FillPostion true gives format
                // "0.00" and "1.50", while false gives "0.##" and "1.5".
                StringBuilder sb = new StringBuilder("0.");
                string fillChar;
                if (FillPostion)
                    fillChar = "0";
                else
                    fillChar = "#";
                for (int i = 0; i < _decimalLength; i++)
                {
                    sb.Append(fillChar);
                }

                return decimalValue.ToString(sb.ToString(), culture);
            }

            //公历字符串显示格式
            if (value is DateTime date)
            {
                // DateTime.MinValue, the default, is shown as an empty string.
                if (date > DateTime.MinValue)
                    return date.ToString("yyyy-MM-dd HH:mm", culture);
                else
                    return "";
            }

            return value.ToString();
        }

        try
        {
            // For a non-string target a failed conversion is logged and yields null.
            return System.Convert.ChangeType(value, targetType, culture);
        }
        catch (Exception ex)
        {
            _log.Error(ex);
            return null;
        }
    }

    public object ConvertBack(object value, Type targetType,
        object parameter, CultureInfo culture)
    {
        if (value == null)
            return null;
        object convertBackValue;
        if (targetType.IsEnum && value is string name)
        {
            try
            {
                // Matching ignores case. An unknown name yields null rather than a validation
                // error.
                convertBackValue = Enum.Parse(targetType, name, true);
            }
            catch
            {
                convertBackValue = null;
            }
        }
        else
        {
            try
            {
                convertBackValue = System.Convert.ChangeType(value, targetType, culture);
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                // A failed conversion is returned as a data-validation notification, so the
                // binding reports an error instead of writing a value.
                convertBackValue = new BindingNotification(new InvalidCastException("输入非法"), BindingErrorType.DataValidationError);
            }
        }

        return convertBackValue;
    }
}
