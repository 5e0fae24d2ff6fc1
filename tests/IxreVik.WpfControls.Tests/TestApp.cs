using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Interactivity;
using Avalonia.Themes.Fluent;
using Avalonia.Threading;
using Avalonia.VisualTree;
using IxreVik.WpfControls;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(IxreVik.WpfControls.Tests.TestApp))]

namespace IxreVik.WpfControls.Tests;

/// <summary>
/// The host's part only: the theme and the headless platform with Skia (so that bitmaps decode).
/// </summary>
public class TestApp : Application
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<TestApp>()
        .UseSkia()
        .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false });

    public override void Initialize()
    {
        Styles.Add(new FluentTheme());
    }
}

internal static class Ui
{
    private static readonly List<Window> Opened = new();
    private static readonly List<FlyoutPresenter> Flyouts = new();

    static Ui()
    {
        Window.WindowOpenedEvent.AddClassHandler(typeof(Window), (sender, _) => Opened.Add((Window)sender!));
        Control.LoadedEvent.AddClassHandler(typeof(FlyoutPresenter), (sender, _) => Flyouts.Add((FlyoutPresenter)sender!));
    }

    /// <summary>
    /// The newest flyout that shows this text.
    /// </summary>
    public static FlyoutPresenter? Flyout(string text) =>
        Flyouts.LastOrDefault(f => f.GetVisualDescendants().OfType<TextBlock>().Any(t => t.Text == text));

    /// <summary>
    /// A shown main window that MyAvaloniaHelper.TopLevel points at; dialogs open as windows.
    /// </summary>
    public static Window ShowMainWindow(Control? content = null)
    {
        // MainViewHelper keeps overlay mode on once set; these tests start in window mode.
        typeof(MainViewHelper).GetProperty(nameof(MainViewHelper.CanUse))!.SetValue(null, false);
        var window = new Window { Width = 800, Height = 600, Content = content };
        window.Show();
        Dispatcher.UIThread.RunJobs();
        MyAvaloniaHelper.TopLevel = window;
        return window;
    }

    /// <summary>
    /// A main view in overlay mode: MainViewHelper set on a grid inside a shown window.
    /// </summary>
    public static (Window Window, Grid Grid, Border MainPage) ShowMainView()
    {
        var mainPage = new Border { Child = new TextBlock { Text = "main page" } };
        var grid = new Grid();
        grid.Children.Add(mainPage);
        var total = new Border { Child = grid };
        var window = ShowMainWindow(total);
        MainViewHelper.SetMainViewHelper(total, grid, mainPage);
        return (window, grid, mainPage);
    }

    public static void Click(Button button) => button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

    /// <summary>
    /// The buttons of the newest dialog window, in the order the dialog adds them.
    /// </summary>
    public static List<Button> DialogButtons(Control root) =>
        root.GetSelfAndVisualDescendants().OfType<ContentDialog>().Last().GetVisualDescendants().OfType<Button>().ToList();

    public static Window NewestWindow() => Opened.Last(w => w.IsVisible);

    public static async Task Finish(Task task)
    {
        for (int i = 0; i < 100 && !task.IsCompleted; i++)
        {
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(20);
        }
        Assert.True(task.IsCompleted, "the task did not end");
        await task;
    }

    public static async Task<T> Finish<T>(Task<T> task)
    {
        for (int i = 0; i < 100 && !task.IsCompleted; i++)
        {
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(20);
        }
        Assert.True(task.IsCompleted, "the dialog did not close");
        return await task;
    }
}
