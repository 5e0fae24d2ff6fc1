/*
 * Headless xUnit tests drive the library's dialogs on the Avalonia dispatcher. Each test opens a
 * ContentDialog, MessageBoxEx box, MyInputDialog or MyNotificationBox, then simulates a click, key
 * press, back press or window close, and awaits the task that the show call returned. A dialog
 * shown with an owner window gets a window of its own. One shown without an owner, after a main
 * view is set, goes into that view's grid as an overlay, so several tests check both.
 * Dispatcher.UIThread.RunJobs is called after many shows so that queued UI work runs before the
 * test looks for the dialog's window or controls.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Xunit;

namespace IxreVik.WpfControls.Tests;

public class DialogTests
{
    [AvaloniaFact]
    public async Task ContentDialog_OwnWindow_GivesTheClickedButton()
    {
        var main = Ui.ShowMainWindow();
        // Each tuple pairs a button's position in the dialog's button list with the result that
        // clicking it must give. A new dialog is built on every pass, so handlers from an earlier
        // pass are never counted.
        foreach (var (index, expected) in new[] { (0, ContentDialogResult.Primary), (1, ContentDialogResult.Secondary), (2, ContentDialogResult.None) })
        {
            var dialog = new ContentDialog { Content = "Save?", PrimaryButtonText = "Yes", SecondaryButtonText = "No", CloseButtonText = "Close" };
            var clicked = new List<string>();
            dialog.PrimaryButtonClick += (_, _) => clicked.Add("primary");
            dialog.SecondaryButtonClick += (_, _) => clicked.Add("secondary");
            dialog.CloseButtonClick += (_, _) => clicked.Add("close");
            // The task is held here and awaited only after the click below, which is what
            // completes it in this test.
            var result = dialog.ShowAsync(main);
            var window = Ui.NewestWindow();
            // The dialog becomes the content of a new window, never of the owner itself.
            Assert.NotSame(main, window);
            Assert.Same(dialog, window.Content);
            // Buttons come in primary, secondary, close order, which the index in each tuple
            // relies on.
            Assert.Equal(new object[] { "Yes", "No", "Close" }, Ui.DialogButtons(window).Select(b => b.Content));
            Ui.Click(Ui.DialogButtons(window)[index]);
            Assert.Equal(expected, await Ui.Finish(result));
            // Only the clicked button's event fires. For example, index 1 expects exactly one
            // entry, "secondary".
            Assert.Equal(new[] { new[] { "primary", "secondary", "close" }[index] }, clicked);
            // Once a button is clicked, the hosting window is no longer visible.
            Assert.False(window.IsVisible);
        }

        // Closing the window without a button gives None, and the same dialog shows again.
        var again = new ContentDialog { Content = "Close me", PrimaryButtonText = "Yes" };
        var closed = again.ShowAsync(main);
        // Runs the queued show so that the new window exists before it is closed.
        Dispatcher.UIThread.RunJobs();
        Ui.NewestWindow().Close();
        Assert.Equal(ContentDialogResult.None, await Ui.Finish(closed));
        var shownAgain = again.ShowAsync(main);
        Ui.Click(Ui.DialogButtons(Ui.NewestWindow())[0]);
        Assert.Equal(ContentDialogResult.Primary, await Ui.Finish(shownAgain));
    }

    [AvaloniaFact]
    public async Task ContentDialog_Overlay_AfterSetMainViewHelper()
    {
        var (window, grid, _) = Ui.ShowMainView();
        var dialog = new ContentDialog { Content = new TextBlock { Text = "overlay" } };
        // This handler is the only thing asking for a secondary button, because no button text is
        // set on this dialog.
        dialog.SecondaryButtonClick += (_, _) => { };
        // No owner is passed, so the dialog goes into the main view's grid, not into a window.
        var result = dialog.ShowAsync();
        Dispatcher.UIThread.RunJobs();
        // The dialog is wrapped in a Border that is added as the grid's last child.
        Assert.Same(dialog, ((Border)grid.Children.Last()).Child);
        // Without texts, a subscribed event still gets its button, with the default text.
        var button = Assert.Single(Ui.DialogButtons(grid));
        // The expected label is the dialog's default text for the secondary button.
        Assert.Equal("取消", button.Content);
        Ui.Click(button);
        Assert.Equal(ContentDialogResult.Secondary, await Ui.Finish(result));
        // Closing removes the wrapping Border, so the next show must add a fresh one.
        Assert.DoesNotContain(grid.Children, c => c is Border b && b.Child == dialog);
        var shownAgain = dialog.ShowAsync();
        Dispatcher.UIThread.RunJobs();
        Ui.Click(Assert.Single(Ui.DialogButtons(grid)));
        Assert.Equal(ContentDialogResult.Secondary, await Ui.Finish(shownAgain));
        // An int as content is refused. ShowAsync throws NotSupportedException, which is read
        // synchronously through GetResult.
        Assert.Throws<NotSupportedException>(() => new ContentDialog { Content = 42 }.ShowAsync().GetAwaiter().GetResult());
        window.Close();
    }

    [AvaloniaFact]
    public async Task MessageBoxEx_EachButtonSetGivesItsResultsAndRunsItsActions()
    {
        var main = Ui.ShowMainWindow();
        // Each case gives a button set, the index of the button to click and the result it must
        // produce. For example, index 1 of YesNoCancel is No.
        var cases = new[]
        {
            (MessageBoxButton.OK, 0, MessageBoxResult.OK),
            (MessageBoxButton.OKCancel, 1, MessageBoxResult.Cancel),
            (MessageBoxButton.YesNoCancel, 1, MessageBoxResult.No),
            (MessageBoxButton.YesNoCancel, 2, MessageBoxResult.Cancel),
            (MessageBoxButton.YesNo, 0, MessageBoxResult.Yes),
        };
        foreach (var (buttons, index, expected) in cases)
        {
            var ran = new List<int>();
            // Actions are listed by button position, and only the one at the clicked index runs,
            // so ran ends as just that index.
            var actions = new List<Action> { () => ran.Add(0), () => ran.Add(1), () => ran.Add(2) };
            var result = MessageBoxEx.Show(main, "text of " + buttons, "caption", buttons, MessageBoxImage.Information, actions);
            Dispatcher.UIThread.RunJobs();
            var window = Ui.NewestWindow();
            // The caption becomes the title of the box's window.
            Assert.Equal("caption", window.Title);
            Ui.Click(Ui.DialogButtons(window)[index]);
            Assert.Equal(expected, await Ui.Finish(result));
            Assert.Equal(new[] { index }, ran);
        }
        // The cast value is awaited without any click, and the result must be None.
        Assert.Equal(MessageBoxResult.None, await Ui.Finish(MessageBoxEx.Show(main, "x", buttons: (MessageBoxButton)2)));

        // A box closed without a button gives None, in its own window or on a back press.
        var closedBox = MessageBoxEx.Show(main, "closed without a button");
        Dispatcher.UIThread.RunJobs();
        Ui.NewestWindow().Close();
        Assert.Equal(MessageBoxResult.None, await Ui.Finish(closedBox));
        var (view, _, _) = Ui.ShowMainView();
        // With a main view set and no owner, the box is an overlay. OnBackPressed closes it and
        // returns true to show the press was handled.
        var backBox = MessageBoxEx.Show("left by back");
        Dispatcher.UIThread.RunJobs();
        Assert.True(MainViewHelper.OnBackPressed());
        Assert.Equal(MessageBoxResult.None, await Ui.Finish(backBox));
        view.Close();
    }

    [AvaloniaFact]
    public async Task MessageBoxEx_IconColoursTheText_AndCtrlCCopiesIt()
    {
        var main = Ui.ShowMainWindow();
        // Each icon is paired with the foreground colour its message text must have. Question
        // expects plain black.
        foreach (var (icon, colour) in new[] { (MessageBoxImage.Warning, Color.Parse("#BA0179")), (MessageBoxImage.Error, Colors.Red), (MessageBoxImage.Question, Colors.Black) })
        {
            var result = MessageBoxEx.Show(main, "coloured " + icon, "", MessageBoxButton.OK, icon);
            Dispatcher.UIThread.RunJobs();
            var window = Ui.NewestWindow();
            // The message is found by its text among the window's visual descendants.
            var text = window.GetVisualDescendants().OfType<TextBlock>().Single(t => t.Text == "coloured " + icon);
            Assert.Equal(colour, ((ISolidColorBrush)text.Foreground!).Color);

            // The copy check runs only once, on the Warning pass.
            if (icon == MessageBoxImage.Warning)
            {
                // Ctrl+C on the box's window puts the message text on the clipboard and shows a
                // flyout with a confirmation message.
                window.KeyPress(Key.C, RawInputModifiers.Control, PhysicalKey.C, "c");
                Dispatcher.UIThread.RunJobs();
                Assert.Equal("coloured Warning", await main.Clipboard!.GetTextAsync());
                Assert.True(Ui.Flyout("Copied. 内容已复制到剪贴板.")!.IsLoaded);
            }
            Ui.Click(Ui.DialogButtons(window)[0]);
            Assert.Equal(MessageBoxResult.OK, await Ui.Finish(result));
        }

        // Stores a known clipboard value, which the main-view check below must find unchanged.
        await MyAvaloniaHelper.CopyToClipboard("copied directly");
        Assert.Equal("copied directly", await main.Clipboard!.GetTextAsync());

        // In the main view the handler leaves with the box: Ctrl+C after it closed copies nothing.
        var (view, grid, _) = Ui.ShowMainView();
        var closed = MessageBoxEx.Show("closed box");
        Dispatcher.UIThread.RunJobs();
        Ui.Click(Ui.DialogButtons(grid)[0]);
        Assert.Equal(MessageBoxResult.OK, await Ui.Finish(closed));
        view.KeyPress(Key.C, RawInputModifiers.Control, PhysicalKey.C, "c");
        Dispatcher.UIThread.RunJobs();
        Assert.Equal("copied directly", await view.Clipboard!.GetTextAsync());
        view.Close();
    }

    [AvaloniaFact]
    public async Task MyInputDialog_StartsWithTheDefault_AndEnterPressesOk()
    {
        var main = Ui.ShowMainWindow();
        // The arguments are message, title and default text, as the asserts below confirm.
        var dialog = new MyInputDialog("Your name:", "Name", "guest");
        var result = dialog.ShowAsync(main);
        Dispatcher.UIThread.RunJobs();
        var box = dialog.GetVisualDescendants().OfType<TextBox>().Single();
        Assert.Equal("guest", box.Text);
        Assert.Equal("Your name:", dialog.Message);
        Assert.Equal("Name", Ui.NewestWindow().Title);

        box.Text = "alice";
        // Enter is raised straight on the text box. It closes the dialog with Primary and keeps
        // the typed text in ResultString.
        box.RaiseEvent(new KeyEventArgs { RoutedEvent = InputElement.KeyDownEvent, Key = Key.Enter });
        Assert.Equal(ContentDialogResult.Primary, await Ui.Finish(result));
        Assert.Equal("alice", dialog.ResultString);
    }

    [AvaloniaFact]
    public async Task MyNotificationBox_ShowsNearAControlOrTheTopLevel_ThenHides()
    {
        var anchor = new Button { Content = "anchor" };
        var main = Ui.ShowMainWindow(anchor);
        // With an anchor, the flyout's popup is placed on that control. With null, it is placed on
        // the main window.
        foreach (var (nearby, parent) in new (Control?, Control)[] { (anchor, anchor), (null, main) })
        {
            // A 100 durationMiniSecs keeps the test short. Awaiting the returned task waits out
            // the display, after which the flyout is no longer loaded.
            var shown = MyNotificationBox.Show("notice", nearby, durationMiniSecs: 100);
            Dispatcher.UIThread.RunJobs();
            var flyout = Ui.Flyout("notice")!;
            Assert.True(flyout.IsLoaded);
            Assert.Same(parent, ((Popup)flyout.Parent!).PlacementTarget);
            await Ui.Finish(shown);
            Assert.False(flyout.IsLoaded);
        }
    }
}
