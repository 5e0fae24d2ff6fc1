/*
 * Shows a dialog made of arbitrary content and up to three buttons. When MainViewHelper.CanUse is
 * true it appears as an overlay in the main view; otherwise it gets its own Window. ShowAsync
 * detaches the dialog from any earlier host, rebuilds its tree through Initial, displays it, and
 * awaits a TaskCompletionSource. A button handler or the Unloaded event completes that source, and
 * the caller then reads ContentDialogResult. MeasureOverride and ArrangeOverride are guarded so
 * that invalid or throwing layout falls back to a default size capped by the available space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorteRa;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using System.Threading.Tasks;
using IxreVik.WpfControls.Flex;

namespace IxreVik.WpfControls;
public class ContentDialog : Border
{
    private static LogWrapper _log = MyLogManager.GetLogger("IxreVik.WpfControls.ContentDialog", true);
    /// <summary>
    /// Initial turns a string into a wrapping TextBlock. Any other value that is not a Control
    /// makes Initial throw NotSupportedException.
    /// </summary>
    public object Content { get; set; }

    /// <summary>
    /// A button is created only when its text is non-null or its click event has a subscriber. Null
    /// text falls back to a built-in caption.
    /// </summary>
    public string PrimaryButtonText { get; set; }
    public string SecondaryButtonText { get; set; }
    public string CloseButtonText { get; set; }

    private Button? _primaryButton;
    private Button? _secondaryButton;
    private Button? _closeButton;

    public event EventHandler Opened;

    public event EventHandler Closing;

    public event EventHandler<EventArgs> PrimaryButtonClick;

    public event EventHandler<EventArgs> SecondaryButtonClick;

    public event EventHandler<EventArgs> CloseButtonClick;

    /// <summary>
    /// Reset to None at the start of every ShowAsync and set by the button handlers.
    /// </summary>
    public ContentDialogResult ContentDialogResult { get; private set; }

    public string Title { get; internal set; }

    private Window _dialogWindow;
    /// <summary>
    /// Replaced on each ShowAsync. Only the first TrySetResult counts, so a later completion from
    /// Unloaded after a button is ignored.
    /// </summary>
    private TaskCompletionSource<bool> tcs;

    /// <summary>
    /// Fallback layout size, always capped with Math.Min by the available or final size.
    /// </summary>
    private static Size defaultSize = new(320, 500);

    public ContentDialog()
    {
        Loaded += ContentDialog_Loaded;
        // Closing the window or removing the overlay without a button also ends ShowAsync. Posted,
        // so that after a button the handler sets the result first.
        Unloaded += (_, _) =>
        {
            // Copying the field to a local makes the posted completion target the task of the show
            // being unloaded, not one started by a later ShowAsync.
            var shown = tcs;
            Dispatcher.UIThread.Post(() => shown?.TrySetResult(true));
        };
    }

    protected override Size MeasureOverride(Size availableSize)
    {
        _log.Trace($"ContentDialog.MeasureOverride availableSize: {availableSize}");
        Size size;
        try
        {
            size = base.MeasureOverride(availableSize);
            // Only the invalid dimension is replaced. Example: base returns (Infinity, 200) with
            // available (400, Infinity), giving width min(400, 320) = 320 and keeping height 200.
            if (IsInvalidSize(size))
            {
                _log.Error($"MeasureOverride, IsInvalidSize={size}, availableSize={availableSize}");
                if (size.Width < 0 || double.IsInfinity(size.Width) || double.IsNaN(size.Width))
                {
                    size = size.WithWidth(Math.Min(availableSize.Width, defaultSize.Width));
                }

                if (size.Height < 0 || double.IsInfinity(size.Height) || double.IsNaN(size.Height))
                {
                    size = size.WithHeight(Math.Min(availableSize.Height, defaultSize.Height));
                }
            }
        }
        catch (Exception ex)
        {
            _log.Error("ContentDialog.MeasureOverride" + ex.Message, ex);
            // If measuring throws, both dimensions are capped. Example: available (1000, 300)
            // gives (320, 300).
            size = new Size(Math.Min(availableSize.Width, defaultSize.Width), Math.Min(availableSize.Height, defaultSize.Height));
        }

        _log.Trace($"ContentDialog.MeasureOverride return size: {size}");
        return size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        _log.Trace($"ContentDialog.ArrangeOverride finalSize: {finalSize}");
        Size size;
        try
        {
            size = base.ArrangeOverride(finalSize);
        }
        catch (Exception ex)
        {
            _log.Error("ContentDialog.ArrangeOverride" + ex.Message, ex);
            // Same fallback as measure. Example: final size (200, 800) gives (200, 500).
            size = new Size(Math.Min(finalSize.Width, defaultSize.Width), Math.Min(finalSize.Height, defaultSize.Height));
        }

        _log.Trace($"ContentDialog.ArrangeOverride return size: {size}");
        return size;
    }

    private static bool IsInvalidSize(Size size)
    {
        return size.Width < 0 ||
               size.Height < 0 ||
               double.IsInfinity(size.Width) ||
               double.IsInfinity(size.Height) ||
               double.IsNaN(size.Width) ||
               double.IsNaN(size.Height);
    }

    /// <summary>
    /// Builds the visual tree: a vertical StackPanel holding the bordered content above a
    /// horizontal FlexPanel, where the buttons sit between two weighted spacers. It runs on every
    /// ShowAsync, so the buttons and their handlers are recreated each time.
    /// </summary>
    private void Initial()
    {
        var flexInContentDialog = new StackPanel()
        {
            Name = "flexInContentDialog",
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch,
        };

        if (Content is string str)
        {
            // This replaces Content itself, so a later show sees the TextBlock rather than the
            // string.
            Content = new TextBlock
            {
                Text = str,
                TextWrapping = TextWrapping.Wrap,
            };
        }

        if (Content is not Control control)
        {
            throw new NotSupportedException("Content 必须是 Control.");
        }

        // A control can have only one parent. Content shown before is still inside the Border made
        // by the earlier call, so it is released before being wrapped again.
        if (control.Parent is Border previous)
        {
            previous.Child = null;
        }

        control.Margin = new(30, 10);
        control.VerticalAlignment = VerticalAlignment.Center;
        control.HorizontalAlignment = HorizontalAlignment.Center;

        Border b = new()
        {
            Child = control,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            MinHeight = 120,
        };
        flexInContentDialog.Children.Add(b);

        FlexPanel wrapCommandPanel = new()
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            Margin = new(0, 0, 0, 30),
        };
        flexInContentDialog.Children.Add(wrapCommandPanel);
        int minWidth = 80;

        UserControl spacer = new();
        // The spacer before the buttons gets weight 3 and the one after gets weight 1.
        FlexPanel.SetFlex(spacer, 3);
        wrapCommandPanel.Children.Add(spacer);

        if (PrimaryButtonClick != null || PrimaryButtonText != null)
        {
            _primaryButton = new Button
            {
                Content = PrimaryButtonText ?? "确定",
                Margin = new(0),
                MinWidth = minWidth,
                HorizontalContentAlignment = HorizontalAlignment.Center,
            };

            _primaryButton.HorizontalAlignment = HorizontalAlignment.Right;
            _primaryButton.FontWeight = FontWeight.Bold;

            // Every button click goes through its On…ButtonClick method, which hides the dialog
            // and completes ShowAsync.
            _primaryButton.Click += (s, e) =>
            {
                OnPrimaryButtonClick();
            };
            wrapCommandPanel.Children.Add(_primaryButton);
        }

        if (SecondaryButtonClick != null || SecondaryButtonText != null)
        {
            _secondaryButton = new Button
            {
                Content = SecondaryButtonText ?? "取消",
                Margin = new(10, 0, 0, 0),
                MinWidth = minWidth,
                HorizontalContentAlignment = HorizontalAlignment.Center,
            };

            _secondaryButton.HorizontalAlignment = HorizontalAlignment.Right;
            _secondaryButton.Click += (s, e) =>
            {
                OnSecondaryButtonClick();
            };
            wrapCommandPanel.Children.Add(_secondaryButton);
        }

        if (CloseButtonClick != null || CloseButtonText != null)
        {
            _closeButton = new Button
            {
                Content = CloseButtonText ?? "关闭",
                Margin = new(10, 0, 0, 0),
                MinWidth = minWidth,
                HorizontalContentAlignment = HorizontalAlignment.Center,
            };

            _closeButton.HorizontalAlignment = HorizontalAlignment.Right;
            _closeButton.Click += (s, e) =>
            {
                OnCloseButtonClick();
            };
            wrapCommandPanel.Children.Add(_closeButton);
        }

        spacer = new();
        FlexPanel.SetFlex(spacer, 1);
        wrapCommandPanel.Children.Add(spacer);

        flexInContentDialog.Margin = new(0);
        flexInContentDialog.HorizontalAlignment = HorizontalAlignment.Center;
        flexInContentDialog.VerticalAlignment = VerticalAlignment.Center;
        // In overlay mode the panel is white and the dialog's own background is a translucent dim
        // layer. In window mode both are transparent.
        if (MainViewHelper.CanUse)
        {
            flexInContentDialog.Background = Brushes.White;
        }
        else
        {
            flexInContentDialog.Background = Brushes.Transparent;
        }

        if (MainViewHelper.CanUse)
        {
            // The minimum width is the smaller of the top-level width and 360, so a narrow view is
            // not overflowed.
            flexInContentDialog.MinWidth = Math.Min(MyAvaloniaHelper.TopLevel.Width, 360);
        }
        BorderThickness = new(0);
        Margin = new(0);
        Padding = new(0);
        HorizontalAlignment = HorizontalAlignment.Center;
        VerticalAlignment = VerticalAlignment.Center;
        if (MainViewHelper.CanUse)
        {
            Background = Brush.Parse("#30000000");
        }
        else
        {
            Background = Brushes.Transparent;
        }
        Child = flexInContentDialog;
    }

    private void ContentDialog_Loaded(object sender, RoutedEventArgs e)
    {
        // Focuses the primary button only if Initial created one.
        _primaryButton?.Focus();
    }

    protected void OnCloseButtonClick()
    {
        // Hide runs before the event, and the result is set before tcs completes, so the awaiting
        // ShowAsync reads the value for this button. A completion later posted by Unloaded finds
        // the task already done.
        Hide();
        CloseButtonClick?.Invoke(this, EventArgs.Empty);
        ContentDialogResult = ContentDialogResult.None;
        tcs?.TrySetResult(true);
    }

    protected void OnSecondaryButtonClick()
    {
        Hide();
        SecondaryButtonClick?.Invoke(this, EventArgs.Empty);
        ContentDialogResult = ContentDialogResult.Secondary;
        tcs?.TrySetResult(true);
    }

    protected void OnPrimaryButtonClick()
    {
        Hide();
        PrimaryButtonClick?.Invoke(this, EventArgs.Empty);
        ContentDialogResult = ContentDialogResult.Primary;
        tcs?.TrySetResult(true);
    }

    private void AfterAdded()
    {
    }

    /// <summary>
    /// If the top level has no width yet, this schedules a retry that polls every 100 ms and
    /// returns None at once. The retried show's result never reaches this caller.
    /// </summary>
    public async Task<ContentDialogResult> ShowAsync(Window? owner = null)
    {
        if (MyAvaloniaHelper.TopLevel.Bounds.Size.Width == 0)
        {
            _ = MyDispatcher.InvokeAsync(async () =>
              {
                  while (MyAvaloniaHelper.TopLevel.Bounds.Size.Width == 0)
                  {
                      await Task.Delay(100);
                  }

                  await ShowAsync(owner);
              });
            _log.Error("调用 ContentDialog.ShowAsync 的时机过早, MyAvaloniaHelper.TopLevel 还没初始化好. 无法正确获取 ContentDialogResult");
            return ContentDialogResult.None;
        }

        // A fresh source and a reset result keep a previous show's outcome from leaking into this
        // one.
        tcs = new();
        ContentDialogResult = ContentDialogResult.None;
        // A dialog shown before still sits in its earlier overlay border or window.
        if (Parent is Border previousOverlay)
        {
            previousOverlay.Child = null;
        }
        else if (Parent is ContentControl previousWindow)
        {
            previousWindow.Content = null;
        }
        Initial();

        if (MainViewHelper.CanUse)
        {
            // The dialog's result still comes from tcs below, completed by a button or by
            // Unloaded.
            await MainViewHelper.ShowChildOverlayAsync(this, AfterAdded, Brush.Parse("#30000000"));
        }
        else
        {
            _dialogWindow = new();
            _dialogWindow.Title = Title;
            _dialogWindow.SizeToContent = SizeToContent.WidthAndHeight;
            _dialogWindow.CanResize = false;
            _dialogWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _dialogWindow.Content = this;
            _dialogWindow.MinWidth = 380;
            // The working area is converted to device-independent units with RenderScaling.
            // Maximum width is 80% of the smaller dimension, e.g. a 1920×1080 area at scaling 1
            // gives min(1536, 864) = 864.
            var workarea = _dialogWindow.Screens.Primary.WorkingArea.ToRect(_dialogWindow.RenderScaling);
            _dialogWindow.MaxWidth = Double.Min(workarea.Width * 0.8, workarea.Height * 0.8);
            _dialogWindow.MaxHeight = workarea.Height;

            DisableWindowMinimizeBox(_dialogWindow);

            if (owner == null)
            {
                // With no owner given, the last visible window of a classic desktop lifetime
                // becomes the owner.
                if (Avalonia.Application.Current!.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime lifetime)
                {
                    IReadOnlyList<Window> windows = lifetime.Windows;
                    owner = windows.LastOrDefault(window => window.IsVisible);
                }
            }

            if (owner != null)
            {
                _dialogWindow.Topmost = owner.Topmost;
                _dialogWindow.Icon = owner.Icon;
                // ShowDialog completes when the window closes, and closing it unloads the dialog,
                // which also completes tcs.
                await _dialogWindow.ShowDialog(owner);
            }
            else
            {
                // Show returns immediately, so the wait below depends entirely on a button or on
                // Unloaded.
                _dialogWindow.Show();
            }
        }

        // Completes when a button handler sets the result, or when the dialog is closed without one.
        await tcs.Task;
        return ContentDialogResult;
    }

    public static void DisableWindowMinimizeBox(Window window)
    {
    }

    /// <summary>
    /// Removes the overlay in overlay mode, or closes the window if ShowAsync created one. Either
    /// way the dialog is unloaded.
    /// </summary>
    public void Close()
    {
        if (MainViewHelper.CanUse)
        {
            MainViewHelper.RemoveChildOverlay(this);
        }
        else
        {
            _dialogWindow?.Close();
        }
    }

    /// <summary>
    /// Hiding removes the dialog rather than changing its visibility, so showing again goes through
    /// ShowAsync.
    /// </summary>
    public void Hide()
    {
        Close();
    }
}
