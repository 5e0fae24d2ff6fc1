/*
 * Flashes a TextBlock or a templated control by alternating bold red and regular black text.
 * Afterwards it restores the original foreground and weight and runs an optional callback. Both
 * overloads run the same timed loop.
 */
using System;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;

namespace IxreVik.WpfControls;

public static class FlashControlExtensions
{
    /// <summary>
    /// 功能: 无超时版, 只闪烁文字. 建议按钮类使用.
    /// </summary>
    public static async Task FlashAControlSimpleAsync(this TextBlock control, TimeSpan? interval = null, TimeSpan? endTimeSpan = null, Action endAction = null)
    {
        // The values captured here are restored afterwards, so local styling set before the flash
        // survives it.
        var oldForeground = control.Foreground;
        var oldFontWeight = control.FontWeight;
        // With the defaults, the state changes every 0.1 s until more than 0.5 s have passed,
        // giving roughly six bold/regular toggles.
        interval ??= TimeSpan.FromSeconds(0.1);
        endTimeSpan ??= TimeSpan.FromSeconds(0.5);
        var timeStart = DateTime.Now;
        bool isOn = true;
        do
        {
            if (isOn)
            {
                control.FontWeight = FontWeight.Bold;
                control.Foreground = Brushes.Red;
            }
            else
            {
                control.FontWeight = FontWeight.Regular;
                control.Foreground = Brushes.Black;
            }

            isOn = !isOn;
            await Task.Delay(interval.Value);
        } while (endTimeSpan == null || DateTime.Now - timeStart <= endTimeSpan.Value);

        control.Foreground = oldForeground;
        control.FontWeight = oldFontWeight;
        // endAction runs only after the original styling has been restored.
        endAction?.Invoke();
    }


    /// <summary>
    /// Same loop for templated controls such as buttons, using the control's own Foreground and
    /// FontWeight.
    /// </summary>
    public static async Task FlashAControlSimpleAsync(this TemplatedControl control, TimeSpan? interval = null, TimeSpan? endTimeSpan = null, Action endAction = null)
    {
        var oldForeground = control.Foreground;
        var oldFontWeight = control.FontWeight;

        interval ??= TimeSpan.FromSeconds(0.1);
        endTimeSpan ??= TimeSpan.FromSeconds(0.5);
        var timeStart = DateTime.Now;
        bool isOn = true;
        do
        {
            if (isOn)
            {
                control.FontWeight = FontWeight.Bold;
                control.Foreground = Brushes.Red;
            }
            else
            {
                control.FontWeight = FontWeight.Regular;
                control.Foreground = Brushes.Black;
            }

            isOn = !isOn;
            await Task.Delay(interval.Value);
        } while (endTimeSpan == null || DateTime.Now - timeStart <= endTimeSpan.Value);

        control.Foreground = oldForeground;
        control.FontWeight = oldFontWeight;
        endAction?.Invoke();
    }
}
