/*
 * Value converter that turns a bool into a brush: `true` gives a solid `#8080f0` brush at full
 * opacity, and `false`, null or any non-bool value gives a transparent brush.
 */
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Globalization;

namespace IxreVik.WpfControls
{
    public class CheckedToBrushConverter : IValueConverter
    {
        #region IValueConverter Members

        // 数据在转到目标时.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool isChecked && isChecked)
            {
                return new SolidColorBrush(Color.Parse("#8080f0"),1);
            }
            else
            {
                return Brushes.Transparent;
            }
        }

        // 数据在源备份.
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way use works: a binding that writes back to its source throws here.
            throw new NotSupportedException();
        }

        #endregion
    }
}
