/*
 * Defines an attached property, `MyTag`, that lets any Control carry an arbitrary object. It is
 * read and written through the static `GetMyTag` and `SetMyTag` accessors.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace IxreVik.WpfControls
{
    //用在自定义控件上，可以作为设计时某个父控件的数据上下文，来使用。
    public class MyControlTag : AvaloniaObject
    {
        public static readonly AttachedProperty<object> MyTagProperty =
        AvaloniaProperty.RegisterAttached<MyControlTag, Control, object>("MyTag");

        public static void SetMyTag(Control element, object parameter)
        {
            element.SetValue(MyTagProperty, parameter);
        }

        public static object GetMyTag(Control element)
        {
            return element.GetValue(MyTagProperty);
        }
    }
}
