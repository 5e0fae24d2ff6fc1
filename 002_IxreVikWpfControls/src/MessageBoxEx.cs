/*
 * Shows a modal text dialog on the Avalonia UI thread with one of four button layouts, and returns
 * the chosen MessageBoxResult asynchronously. Show builds a ContentDialog with scrollable text
 * colored by the icon value, and wires Ctrl+C on the hosting top level to copy that text. Each
 * button's click handler first runs an optional caller action through TryInvokeActionInUIThread
 * and then records the result. The locals result and clicked are shared between those handlers and
 * the poll loop that follows the dispatcher call, which waits until a clicked handler has
 * finished. Any exception is logged and yields MessageBoxResult.None.
 */
using TorteRa;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Threading;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

#nullable disable

namespace IxreVik.WpfControls;

public class MessageBoxEx
{
    private static LogWrapper _log = MyLogManager.GetLogger(typeof(MessageBoxEx).FullName, true);

    /// <summary>
    /// The actions list is matched to buttons by position: index 0 is the primary button, 1 the
    /// secondary and 2 the close button. A null list, or one too short for the clicked button, just
    /// skips the action. The result is None when the dialog closes without a button click.
    /// </summary>
    public static async Task<MessageBoxResult> Show(Window owner, string text, string caption = "", MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information, List<Action> actions = null)
    {
        // Both locals are captured by the click handlers inside the dispatcher lambda and read
        // again by the poll loop after it returns.
        var result = MessageBoxResult.None;
        var clicked = false;
        try
        {
            // 1. 弹窗
            // 注意不能在非UI线程调用windows界面操作.
            // Dispatcher.UIThread passes an exception on to the catch below, so Show returns None
            // instead of polling for a result that no button will set.
            await Dispatcher.UIThread.InvokeAsync(async () =>
            {
                // The text sits in a wrapping TextBlock inside a ScrollViewer, so long messages
                // scroll instead of stretching the dialog.
                ContentDialog dialog = new ContentDialog();
                ScrollViewer scrollViewer = new ScrollViewer();
                TextBlock textBlock = new TextBlock
                {
                    Text = text,
                    TextWrapping = TextWrapping.Wrap
                };
                scrollViewer.Content = textBlock;
                dialog.Content = scrollViewer;
                dialog.Title = caption;

                // The top level can only be resolved after the dialog is attached, so the key
                // handler is hooked in Loaded, and removed from that top level in Unloaded.
                TopLevel topLevel = null;
                // The modifier test is an exact match, so Ctrl+Shift+C does not copy. The whole
                // message is copied, not a selection, and the confirmation appears next to the
                // text block.
                EventHandler<KeyEventArgs> copyOnCtrlC = async (ob, p) =>
                {
                    // ctrl+c
                    if (p.Key == Key.C && p.KeyModifiers == KeyModifiers.Control)
                    {
                        await MyAvaloniaHelper.CopyToClipboard(text);
                        await MyNotificationBox.Show("Copied. 内容已复制到剪贴板.", textBlock);
                    }
                };
                dialog.Loaded += (_, __) =>
                {
                    topLevel = TopLevel.GetTopLevel(dialog);
                    if (topLevel != null)
                    {
                        topLevel.KeyDown += copyOnCtrlC;
                    }
                };
                dialog.Unloaded += (_, __) =>
                {
                    if (topLevel != null)
                    {
                        topLevel.KeyDown -= copyOnCtrlC;
                    }
                };

                // The icon value only changes the text color; no image is added. None, Information
                // and Question all give black, Warning a fixed custom color and Error red.
                switch (icon)
                {
                    case MessageBoxImage.None:
                        textBlock.Foreground = Brushes.Black;
                        break;
                    case MessageBoxImage.Information:
                        textBlock.Foreground = Brushes.Black;
                        break;
                    case MessageBoxImage.Question:
                        textBlock.Foreground = Brushes.Black;
                        break;
                    case MessageBoxImage.Warning:
                        textBlock.Foreground = new SolidColorBrush(Color.Parse("#BA0179"));
                        break;
                    case MessageBoxImage.Error:
                        textBlock.Foreground = Brushes.Red;
                        break;
                    default:
                        break;
                }

                // Each layout sets the button captions and attaches a handler per button, then
                // awaits ShowAsync inside the UI-thread lambda, so the dispatcher call completes
                // only after the dialog closes.
                switch (buttons)
                {
                    case MessageBoxButton.OK:
                        dialog.PrimaryButtonText = "确定";
                        dialog.PrimaryButtonClick += async (object sender, EventArgs e) =>
                        {
                            // clicked is set before the action is awaited and result only after
                            // it. Trace: the user presses OK, the action is still running when
                            // ShowAsync returns, and the loop sees clicked true with result None,
                            // so it waits until the handler stores OK.
                            clicked = true;
                            await TryInvokeActionInUIThread(actions, 0);
                            result = MessageBoxResult.OK;
                        };
                        await dialog.ShowAsync(owner);
                        break;
                    case MessageBoxButton.OKCancel:
                        dialog.PrimaryButtonText = "确定";
                        dialog.PrimaryButtonClick += async (object sender, EventArgs e) =>
                        {
                            clicked = true;
                            await TryInvokeActionInUIThread(actions, 0);
                            result = MessageBoxResult.OK;
                        };
                        dialog.SecondaryButtonText = "取消";
                        dialog.SecondaryButtonClick += async (object sender, EventArgs e) =>
                        {
                            clicked = true;
                            await TryInvokeActionInUIThread(actions, 1);
                            result = MessageBoxResult.Cancel;
                        };
                        await dialog.ShowAsync();
                        break;
                    case MessageBoxButton.YesNoCancel:
                        dialog.PrimaryButtonText = "是";
                        dialog.PrimaryButtonClick += async (object sender, EventArgs e) =>
                        {
                            clicked = true;
                            await TryInvokeActionInUIThread(actions, 0);
                            result = MessageBoxResult.Yes;
                        };
                        dialog.SecondaryButtonText = "否";
                        dialog.SecondaryButtonClick += async (object sender, EventArgs e) =>
                        {
                            clicked = true;
                            await TryInvokeActionInUIThread(actions, 1);
                            result = MessageBoxResult.No;
                        };
                        // The close button stands for Cancel here and uses action index 2.
                        dialog.CloseButtonText = "取消";
                        dialog.CloseButtonClick += async (object sender, EventArgs e) =>
                        {
                            clicked = true;
                            await TryInvokeActionInUIThread(actions, 2);
                            result = MessageBoxResult.Cancel;
                        };
                        await dialog.ShowAsync();
                        break;
                    case MessageBoxButton.YesNo:
                        dialog.PrimaryButtonText = "是";
                        dialog.PrimaryButtonClick += async (object sender, EventArgs e) =>
                        {
                            clicked = true;
                            await TryInvokeActionInUIThread(actions, 0);
                            result = MessageBoxResult.Yes;
                        };
                        dialog.SecondaryButtonText = "否";
                        dialog.SecondaryButtonClick += async (object sender, EventArgs e) =>
                        {
                            clicked = true;
                            await TryInvokeActionInUIThread(actions, 1);
                            result = MessageBoxResult.No;

                        };
                        await dialog.ShowAsync();
                        break;
                    default:
                        // An unknown button value throws inside the UI lambda; the exception
                        // reaches the catch below and Show returns None.
                        throw new NotSupportedException();
                }
            });
            // Polls every 100 ms until the clicked button's handler sets the result. A dialog
            // closed without a click returns None at once.
            while (result == MessageBoxResult.None && clicked)
            {
                await Task.Delay(100);
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex.Message, ex);
        }

        return result;
    }

    /// <summary>
    /// Runs actions[index] through MyDispatcher and completes only after that call. The bounds
    /// check means a list holding one action runs nothing when, for example, No (index 1) is
    /// clicked.
    /// </summary>
    private static async Task TryInvokeActionInUIThread(List<Action> actions, int index)
    {
        await MyDispatcher.InvokeAsync(() =>
        {
            if (actions != null && actions.Count > index)
            {
                actions[index]();
            }
        });
    }

    /// <summary>
    /// Same as the other overload, with a null owner window.
    /// </summary>
    public static async Task<MessageBoxResult> Show(string text, string caption = "", MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information, List<Action> actions = null)
    {
        return await Show(null, text, caption, buttons, icon, actions);
    }
}
