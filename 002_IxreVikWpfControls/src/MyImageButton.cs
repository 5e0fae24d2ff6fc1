/*
 * Button subclass that adds styled properties for an icon image, a checked state and the icon's
 * size, so styles and templates can bind to them. The properties only hold values: this class
 * draws nothing with them and never changes them itself.
 */
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace IxreVik.WpfControls
{
    public class MyImageButton : Avalonia.Controls.Button
    {
        public static readonly Avalonia.StyledProperty<IImage> IconSourceProperty =
            Avalonia.AvaloniaProperty.Register<MyImageButton, IImage>(nameof(IconSource));
        /// <summary>
        /// Nothing in this class sets `IsChecked`, so it stays false unless a caller, binding or
        /// style changes it.
        /// </summary>
        public static readonly Avalonia.StyledProperty<bool> IsCheckedProperty =
            Avalonia.AvaloniaProperty.Register<MyImageButton, bool>(nameof(IsChecked));
        /// <summary>
        /// Icon width and height both default to 26 unless set or styled.
        /// </summary>
        public static readonly Avalonia.StyledProperty<int> ImageWidthProperty =
            Avalonia.AvaloniaProperty.Register<MyImageButton, int>(nameof(ImageWidth), 26);
        public static readonly Avalonia.StyledProperty<int> ImageHeightProperty =
            Avalonia.AvaloniaProperty.Register<MyImageButton, int>(nameof(ImageHeight), 26);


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

        public int ImageWidth
        {
            get { return GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        public int ImageHeight
        {
            get { return GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }
    }
}
