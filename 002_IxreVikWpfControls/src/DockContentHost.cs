using System.Collections.Generic;
using TorteRa;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;

namespace IxreVik.WpfControls;

public class DockContentHost : UserControl
{
    public string ChildName { get; set; }

    protected override void OnInitialized()
    {
        VerticalAlignment = VerticalAlignment.Stretch;
        HorizontalAlignment = HorizontalAlignment.Stretch;

        base.OnInitialized();
    }

    /// <summary>
    /// Moves the control named ChildName from its current parent into this host. Another host gives
    /// it up, a Border or other decorator lets go of it, and a Panel parent removes it from its
    /// children. The control is made visible here.
    /// </summary>
    protected override void OnLoaded(RoutedEventArgs e)
    {
        var scope = this.FindNameScope();
        if (scope == null)
        {
            base.OnLoaded(e);
            return;
        }

        var control = scope.Find<Control>(ChildName);

        if (control.Parent is DockContentHost otherHost)
        {
            if (this != otherHost)
            {
                otherHost.Content = null;
            }
        }
        else if (control.Parent is Decorator decorator)
        {
            decorator.Child = null;
        }
        else
        {
            (control.Parent as Panel)?.Children.Remove(control);
        }


        Content = control;
        control.IsVisible = true;

        base.OnLoaded(e);
    }
}
