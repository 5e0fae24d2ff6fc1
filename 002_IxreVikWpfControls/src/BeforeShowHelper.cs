/*
 * Copies the Topmost flag and icon from the window hosting `parameter` onto the window hosting
 * `element`, so a child window matches its parent. Nothing is copied unless both controls sit in
 * windows.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using TorteRa;
using System;

namespace IxreVik.WpfControls
{
    public class BeforeShowHelper : AvaloniaObject
    {
        private static LogWrapper _log = MyLogManager.GetLogger("IxreVik.WpfControls.BeforeShowHelper", true);

        public static void BeforeShow(Control element, object parameter)
        {

            Window child = element.GetVisualRoot() as Window;
            Window parent = (parameter as Control)?.GetVisualRoot() as Window;
            if (child != null && parent != null)
            {
                nint pWindowHandle = parent.TryGetPlatformHandle()?.Handle ?? 0;
                // A zero handle means the parent has no native window. Outside the designer this
                // is logged as an error, and the child is left unchanged.
                if (pWindowHandle == 0)
                {
                    if (!Avalonia.Controls.Design.IsDesignMode)
                    {
                        _log.Error("pWindowHandle == 0");
                    }
                    return;
                }
                child.Topmost = parent.Topmost;
                child.Icon = parent.Icon;
            }
        }

    }
}
