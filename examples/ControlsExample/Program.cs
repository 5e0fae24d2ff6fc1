/*
 * Starts an Avalonia desktop app with the Fluent theme and builds one window that shows the
 * IxreVik controls. The top-level statement hands the command-line args to the classic desktop
 * lifetime, which calls Initialize and then OnFrameworkInitializationCompleted. The main window is
 * set only when the lifetime is a desktop one. CreateMainWindow stores the window in
 * MyAvaloniaHelper.TopLevel before any control is built. It then wires two buttons to async
 * dialogs, computes and draws a line chart, and stacks everything in one FlexPanel that becomes
 * the window content.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Layout;
using Avalonia.Themes.Fluent;
using IxreVik.WpfControls;
using IxreVik.WpfControls.Flex;
using IxreVik.WpfControls.MyChart;

AppBuilder.Configure<ExampleApp>().UsePlatformDetect().WithInterFont().StartWithClassicDesktopLifetime(args);

class ExampleApp : Application
{
    public override void Initialize()
    {
        Styles.Add(new FluentTheme());
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = CreateMainWindow();
        }
        base.OnFrameworkInitializationCompleted();
    }

    static Window CreateMainWindow()
    {
        var window = new Window { Title = "IxreVik.WpfControls", Width = 640, Height = 480 };
        // Set before the buttons and dialogs are created, so it already holds this window when
        // their click handlers run.
        MyAvaloniaHelper.TopLevel = window;

        var messageButton = new Button { Content = "MessageBoxEx" };
        // An async lambda on an event runs as async void, so the click returns at the first await
        // while the box stays open.
        messageButton.Click += async (_, _) =>
            await MessageBoxEx.Show("Press Ctrl+C to copy this text.", "MessageBoxEx", MessageBoxButton.OKCancel);

        var inputButton = new Button { Content = "MyInputDialog" };
        inputButton.Click += async (_, _) =>
        {
            var dialog = new MyInputDialog("Your name:", "MyInputDialog", "guest");
            // Only a Primary result shows the greeting; any other result does nothing.
            // ResultString is read after the await, once the dialog has closed, and no check is
            // made for empty input.
            if (await dialog.ShowAsync() == ContentDialogResult.Primary)
                await MyNotificationBox.Show("Hello, " + dialog.ResultString, inputButton);
        };

        var dropdown = new MyTextBoxWithDropdown { Width = 200, ItemsSource = new[] { "red", "black", "draw" } };

        // The axes give pixel lengths and paddings. The series holds values from -20 to 50 at x
        // positions 0 to 3, so the y range crosses zero.
        var chart = new LineChart
        {
            XAxis = new Axis { TotalPixelLengh = 300, PaddingSmallSide = 20, PaddingBigSide = 20 },
            YAxis = new Axis { TotalPixelLengh = 150, PaddingSmallSide = 20, PaddingBigSide = 10 },
            Series = new List<Serie> { new Serie { Name = "score", Data = new() { [0] = 0, [1] = 30, [2] = -20, [3] = 50 } } },
        };
        // Compute is called before Draw, and both run before the chart is placed in the panel.
        chart.Compute();
        chart.Draw();

        // Children appear in the order they are added.
        var panel = new FlexPanel { Orientation = Orientation.Vertical, Margin = new Thickness(10) };
        panel.Children.Add(messageButton);
        panel.Children.Add(inputButton);
        panel.Children.Add(new LabeledDataItem { LblText = "Label", DefaultText = "text" });
        panel.Children.Add(dropdown);
        panel.Children.Add(chart);
        window.Content = panel;
        return window;
    }
}
