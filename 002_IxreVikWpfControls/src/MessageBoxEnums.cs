/*
 * Enums for message box button sets, icons and results.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;

namespace IxreVik.WpfControls
{
    /// <summary>
    /// YesNoCancel is set to 3, so YesNo is 4.
    /// </summary>
    public enum MessageBoxButton { OK, OKCancel, YesNoCancel = 3, YesNo }
    public enum MessageBoxImage { None, Information, Question, Warning, Error }
    /// <summary>
    /// Yes is set to 6, so No is 7.
    /// </summary>
    public enum MessageBoxResult { None, OK, Cancel, Yes = 6, No }
}
