/*
 * Tests the Avalonia controls and helpers on the headless platform: LabeledDataItem binding
 * through MyConverter, the converters themselves, the text box with a drop-down list,
 * DockContentHost taking in named controls, image buttons and menu items, BeforeShowHelper,
 * RelayCommand, control flashing, MyDispatcher, the Rx exception handler, cached asset streams and
 * Preferences. AvaloniaFact tests run on the headless UI thread, show a window through
 * Ui.ShowMainWindow and close it at the end; plain Fact tests need no UI. Pending UI work is
 * driven to completion with Ui.Finish or Dispatcher.UIThread.RunJobs.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using IxreVik.Game.Chess.Language;
using Xunit;

namespace IxreVik.WpfControls.Tests;

/// <summary>
/// Plain object with one decimal property, used as a binding source.
/// </summary>
public class Order
{
    public decimal Price { get; set; }
}

public class ControlsMiscTests
{
    [AvaloniaFact]
    public void LabeledDataItem_BindsItsDataPathThroughMyConverter()
    {
        var order = new Order { Price = 1.5m };
        // TwoWay binding means text set on the item is converted back into Order.Price.
        var item = new LabeledDataItem { LblText = "Price", DataPath = nameof(Order.Price), BindingMode = BindingMode.TwoWay, DataContext = order };
        var unlabelled = new LabeledDataItem { DefaultText = "default" };
        // The default text leaves a bound value as it is.
        var held = new Order { Price = 7m };
        var withDefault = new LabeledDataItem { DataPath = nameof(Order.Price), BindingMode = BindingMode.TwoWay, DefaultText = "0", DataContext = held };
        var window = Ui.ShowMainWindow(new StackPanel { Children = { item, unlabelled, withDefault } });
        Assert.Equal("7", withDefault.Text);
        Assert.Equal(7m, held.Price);
        Assert.Equal("1.5", item.Text);
        Assert.Equal("Price", item.Lbl.Content);
        item.Text = "2.25";
        Assert.Equal(2.25m, order.Price);

        Assert.Equal("default", unlabelled.Text);
        // Without LblText the label takes no width.
        Assert.Equal(0, unlabelled.Lbl.Width);
        window.Close();
    }

    [Fact]
    public void MyConverter_FormatsDecimalsAndDates_AndReadsBackEnumsAndNumbers()
    {
        // DecimalLength 2 with FillPostion pads to two places, so 1.5 becomes 1.50; without
        // FillPostion the trailing zero is left off.
        var converter = new MyConverter { DecimalLength = 2, FillPostion = true };
        var culture = CultureInfo.InvariantCulture;
        Assert.Equal("1.50", converter.Convert(1.5m, typeof(string), null!, culture));
        Assert.Equal("1.5", new MyConverter { DecimalLength = 2 }.Convert(1.5m, typeof(string), null!, culture));
        // Dates format as yyyy-MM-dd HH:mm without seconds, and DateTime.MinValue shows as an
        // empty string.
        Assert.Equal("2024-01-02 03:04", converter.Convert(new DateTime(2024, 1, 2, 3, 4, 5), typeof(string), null!, culture));
        Assert.Equal("", converter.Convert(DateTime.MinValue, typeof(string), null!, culture));
        Assert.Equal(3.0, converter.Convert(3, typeof(double), null!, culture));
        // A value that cannot convert to the target type gives null.
        Assert.Null(converter.Convert("x", typeof(int), null!, culture));

        // Enum names match without regard to case, so cancel gives Cancel; an unknown name gives
        // null.
        Assert.Equal(MessageBoxResult.Cancel, converter.ConvertBack("cancel", typeof(MessageBoxResult), null!, culture));
        Assert.Null(converter.ConvertBack("maybe", typeof(MessageBoxResult), null!, culture));
        Assert.Equal(42, converter.ConvertBack("42", typeof(int), null!, culture));
        // A bad number comes back as a BindingNotification with a data validation error instead of
        // an exception.
        var invalid = Assert.IsType<BindingNotification>(converter.ConvertBack("forty", typeof(int), null!, culture));
        Assert.Equal(BindingErrorType.DataValidationError, invalid.ErrorType);
    }

    [AvaloniaFact]
    public void CheckedToBrushConverter_MarksCheckedItems()
    {
        var converter = new CheckedToBrushConverter();
        // Checked gives a solid brush of #8080f0 and unchecked the shared Transparent brush;
        // converting back is not supported.
        Assert.Equal(Color.Parse("#8080f0"), ((ISolidColorBrush)converter.Convert(true, typeof(IBrush), null!, CultureInfo.InvariantCulture)).Color);
        Assert.Same(Brushes.Transparent, converter.Convert(false, typeof(IBrush), null!, CultureInfo.InvariantCulture));
        Assert.Throws<NotSupportedException>(() => converter.ConvertBack(Brushes.Red, typeof(bool), null!, CultureInfo.InvariantCulture));
    }

    [AvaloniaFact]
    public void MyTextBoxWithDropdown_PutsThePickedItemIntoTheText()
    {
        var box = new MyTextBoxWithDropdown { ItemsSource = new[] { "red", "black", "draw" }, Width = 200 };
        var changes = new List<string?>();
        box.TextChanged += (_, _) => changes.Add(box.Text);
        var window = Ui.ShowMainWindow(box);
        box.Text = "black";
        // The drop-down button sits in the inner TextBox's InnerRightContent; clicking it opens a
        // popup whose ListBox preselects the current text.
        Ui.Click((Button)box.TextBox.InnerRightContent!);
        Dispatcher.UIThread.RunJobs();
        var list = box.GetVisualDescendants().OfType<Popup>().Single().Child!.GetSelfAndVisualDescendants().OfType<ListBox>().Single();
        Assert.Equal("black", list.SelectedValue);

        list.SelectedValue = "draw";
        // A left-button release on the list commits the selected item into the text.
        list.RaiseEvent(new PointerReleasedEventArgs(list, new Pointer(0, PointerType.Mouse, true), window, default, 0,
            new PointerPointProperties(RawInputModifiers.None, PointerUpdateKind.LeftButtonReleased), KeyModifiers.None, MouseButton.Left));
        Dispatcher.UIThread.RunJobs();
        Assert.Equal("draw", box.Text);
        // TextChanged fired once for the typed text and once for the picked item.
        Assert.Equal(new[] { "black", "draw" }, changes);
        window.Close();
    }

    [AvaloniaFact]
    public void DockContentHost_TakesTheNamedControlIn_AndTheOtherHelpersWork()
    {
        var scope = new NameScope();
        var panel = new StackPanel();
        NameScope.SetNameScope(panel, scope);
        var content = new TextBlock { Name = "content1", IsVisible = false };
        // Hosts look up their content by name through the panel's name scope, so each control is
        // registered before its host is added.
        scope.Register("content1", content);
        var host = new DockContentHost { ChildName = "content1" };
        panel.Children.Add(content);
        panel.Children.Add(host);
        // A named control inside a border moves in as well.
        var framed = new TextBlock { Name = "content2" };
        scope.Register("content2", framed);
        var frame = new Border { Child = framed };
        var host2 = new DockContentHost { ChildName = "content2" };
        panel.Children.Add(frame);
        panel.Children.Add(host2);

        var clicks = 0;
        var imageButton = new MyImageButton { Content = "image", Background = Brushes.Gray, Command = new RelayCommand(_ => clicks++), IsChecked = true };
        MyControlTag.SetMyTag(imageButton, "tag");
        panel.Children.Add(imageButton);
        var menuItem = new MyMenuItem { IsChecked = true };
        panel.Children.Add(new Menu { Items = { menuItem } });

        var window = Ui.ShowMainWindow(panel);
        Assert.Same(content, host.Content);
        // The host makes the taken control visible and removes it from its former panel.
        Assert.True(content.IsVisible);
        Assert.DoesNotContain(content, panel.Children);
        Assert.Same(framed, host2.Content);
        // A control inside a Border is taken out of it, leaving the Border's Child null.
        Assert.Null(frame.Child);

        var centre = imageButton.TranslatePoint(new Point(imageButton.Bounds.Width / 2, imageButton.Bounds.Height / 2), window)!.Value;
        // A full press and release at the button's centre runs its command exactly once.
        window.MouseDown(centre, MouseButton.Left);
        window.MouseUp(centre, MouseButton.Left);
        Assert.Equal(1, clicks);
        Assert.Equal("tag", MyControlTag.GetMyTag(imageButton));
        Assert.True(imageButton.IsChecked && menuItem.IsChecked);
        // MyMenuItem's IsChecked is separate from the base MenuItem.IsChecked, which stays false
        // when read through the base type.
        Assert.False(((MenuItem)menuItem).IsChecked);

        var child = new Window { Content = new TextBlock() };
        window.Topmost = true;
        child.Show();
        // The headless platform gives a zero window handle, so BeforeShow leaves the window as it is.
        BeforeShowHelper.BeforeShow((Control)child.Content!, window);
        Assert.Equal(0, window.TryGetPlatformHandle()!.Handle);
        Assert.False(child.Topmost);
        child.Close();
        window.Close();
    }

    [AvaloniaFact]
    public async Task RelayCommandFlashAndDispatcher_RunWhatTheyAreGiven()
    {
        var executed = new List<object?>();
        // CanExecute runs the given predicate, here p is string; a command made without one always
        // returns true.
        var command = new RelayCommand(executed.Add, p => p is string);
        var changed = 0;
        command.CanExecuteChanged += (_, _) => changed++;
        Assert.True(command.CanExecute("go"));
        Assert.False(command.CanExecute(1));
        command.Execute("go");
        command.RaiseCanExecuteChanged();
        Assert.Equal(new object?[] { "go" }, executed);
        Assert.Equal(1, changed);
        Assert.True(new RelayCommand(_ => { }).CanExecute(null));

        var text = new TextBlock { Foreground = Brushes.Green, FontWeight = FontWeight.Light };
        var ended = false;
        var flash = text.FlashAControlSimpleAsync(TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(60), () => ended = true);
        // During the flash the control is red and bold; when it finishes its former brush and
        // weight come back and the end callback runs.
        Assert.Equal((Brushes.Red, FontWeight.Bold), (text.Foreground, text.FontWeight));
        await Ui.Finish(flash);
        Assert.True(ended);
        Assert.Equal((Brushes.Green, FontWeight.Light), (text.Foreground, text.FontWeight));

        var button = new Button { Foreground = Brushes.Blue };
        await Ui.Finish(button.FlashAControlSimpleAsync(TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(30)));
        // The same Foreground brush instance is restored, not a copy.
        Assert.Same(Brushes.Blue, button.Foreground);

        var ran = new List<string>();
        MyDispatcher.InvokeAndWait(() => ran.Add("wait"));
        // An exception inside the delegate is caught rather than reaching the caller; the async
        // function form below behaves the same, so neither adds to the list.
        MyDispatcher.InvokeAndWait(() => throw new InvalidOperationException("caught"));
        await Ui.Finish(MyDispatcher.InvokeAsync(() => ran.Add("async")).GetTask());
        await Ui.Finish(MyDispatcher.InvokeAsync(async () => { await Task.Yield(); ran.Add("func"); }));
        await Ui.Finish(MyDispatcher.InvokeAsync(async () => { await Task.Yield(); throw new InvalidOperationException("caught"); }));
        Assert.Equal(new[] { "wait", "async", "func" }, ran);
    }

    [Fact]
    public void MyRxAppExceptionHandler_RethrowsOnTheMainThreadScheduler()
    {
        var handler = new MyRxAppExceptionHandler();
        var error = new InvalidOperationException("from an observable");
        // Outside a UI loop OnNext and OnError rethrow the very exception given; OnCompleted does
        // nothing visible.
        Assert.Same(error, Assert.Throws<InvalidOperationException>(() => handler.OnNext(error)));
        Assert.Same(error, Assert.Throws<InvalidOperationException>(() => handler.OnError(error)));
        handler.OnCompleted();
    }

    [AvaloniaFact]
    public void MyAssetLoader_OpensThePublicIconAndMakesABitmap()
    {
        // The stream is cached per key: asking again returns the same instance, rewound to
        // position 0 after one byte was read.
        var stream = MyAssetLoader.GetAssetStreamWithCache(ResourcesOther.icon_red_white_square);
        stream.ReadByte();
        Assert.Same(stream, MyAssetLoader.GetAssetStreamWithCache(ResourcesOther.icon_red_white_square));
        Assert.Equal(0, stream.Position);
        using var bitmap = MyAssetLoader.GetBitmapImage(stream);
        Assert.Equal(new PixelSize(16, 16), bitmap.PixelSize);
    }

    [Fact]
    public void Preferences_GivesBackWhatWasSet()
    {
        var dataHome = Path.Combine(Path.GetTempPath(), "IxreVik.WpfControls.Tests." + Guid.NewGuid().ToString("N"));
        // XDG_DATA_HOME is pointed at a fresh temp folder for the test; the old value and the
        // folder are put back or removed afterwards.
        var old = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        try
        {
            // A key never set returns the given fallback.
            Assert.Equal("fallback", Preferences.Get("board", "fallback"));
            Preferences.Set("board", "wood");
            Preferences.Set("pieces", "classic");
            Assert.Equal(("wood", "classic"), (Preferences.Get("board"), Preferences.Get("pieces")));
        }
        finally
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", old);
            if (Directory.Exists(dataHome))
                Directory.Delete(dataHome, true);
        }
    }
}
