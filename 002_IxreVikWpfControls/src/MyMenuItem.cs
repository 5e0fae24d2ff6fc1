/*
 * MenuItem subclass that adds an icon image and its own checked flag as styled properties for
 * styles or templates to bind to. The class stores these values but never reads or changes them
 * itself.
 */
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace IxreVik.WpfControls
{
    public class MyMenuItem : Avalonia.Controls.MenuItem
    {
        public static readonly Avalonia.StyledProperty<IImage> IconSourceProperty =
            Avalonia.AvaloniaProperty.Register<MyMenuItem, IImage>(nameof(IconSource));
        public static readonly Avalonia.StyledProperty<bool> IsCheckedProperty =
            Avalonia.AvaloniaProperty.Register<MyMenuItem, bool>(nameof(IsChecked));


        public IImage IconSource
        {
            get { return GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }        

        public bool IsChecked
        {
            get { return GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }
}
