/*
 * Shows a message as a short-lived flyout, either next to a given control or over the app's top
 * level, and hides it after a delay. If the top level has no width yet, the call returns at once.
 * A dispatched loop then checks every 100 ms until a width appears and calls `Show` again, so the
 * task returned first completes before that deferred flyout appears.
 */
using Avalonia.Controls;
using Avalonia.Media;
using System;
using System.Threading.Tasks;
using Avalonia.Threading;
using Avalonia.Controls.Notifications;

namespace IxreVik.WpfControls
{
    public class MyNotificationBox
    {
        public static async Task Show(string message, Control? nearby = null, PlacementMode placementMode = PlacementMode.Bottom, int durationMiniSecs = 1500)
        {
            //做头脑敲核实验发现如果主窗体Bounds数据有问题会出二次弹窗无限死循环闪现，最终崩溃
            //做头脑敲核实验发现如果Flyout和TopLevel不公用一个线程会出二次弹窗无限死循环闪现，最终崩溃


            if (MyAvaloniaHelper.TopLevel.Bounds.Size.Width == 0)
            {
                MyDispatcher.InvokeAsync(async () =>
                {
                    while (MyAvaloniaHelper.TopLevel.Bounds.Size.Width == 0)
                    {
                        await Task.Delay(100);
                    }
                    // 上面这俩步就能规避闪屏卡死二次弹窗。
                    await Show(message, nearby, placementMode, durationMiniSecs);
                });
                return;
            }

            FontFamily font = new FontFamily("Microsoft YaHei");
            // The text wraps at the top level's width and is drawn in opaque magenta (ARGB 255,
            // 255, 0, 255) using the Microsoft YaHei font.
            Flyout flyout = new Flyout()
            {
#pragma warning disable CA2000 // 丢失範圍之前先處置物件
                Content = new TextBlock() { Text = message, MaxWidth = MyAvaloniaHelper.TopLevel.Bounds.Width, TextWrapping = TextWrapping.Wrap, FontFamily = font, Foreground = new SolidColorBrush(new Color(255, 255, 0, 255)) },

#pragma warning restore CA2000 // 丢失範圍之前先處置物件
                Placement = placementMode
            };

            if (nearby != null)
            {
                flyout.ShowAt(nearby);
            }
            else
            {
                flyout.ShowAt(MyAvaloniaHelper.TopLevel, true);
            }
            // The task completes only after the delay, 1500 ms by default, has elapsed and the
            // flyout has been hidden.
            await Task.Delay(durationMiniSecs);
            flyout.Hide();
        }
    }
}
