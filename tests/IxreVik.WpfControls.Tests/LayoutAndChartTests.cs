/*
 * Headless tests cover three pieces: MainViewHelper's overlay stack on a main-view grid,
 * FlexPanel's sharing of space by flex weight, and LineChart's mapping of data onto pixels.
 * MainViewHelper's methods are static, so each of its tests first registers a main view and then
 * pushes or pops overlays or feeds it keyboard insets. FlexPanel cases go through Layout, which
 * measures and arranges at one fixed size and returns every child's bounds. Chart cases start from
 * NewChart, whose axes and single series make each expected pixel a short hand calculation.
 */
using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Platform;
using Avalonia.Controls.Shapes;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using IxreVik.WpfControls.Flex;
using IxreVik.WpfControls.MyChart;
using Xunit;

namespace IxreVik.WpfControls.Tests;

public class LayoutAndChartTests
{
    /// <summary>
    /// A page that implements INeedSaveOrCance. Shown as an overlay, it makes a back press ask a
    /// question before the page closes.
    /// </summary>
    private sealed class SavePage : Border, INeedSaveOrCance
    {
    }

    [AvaloniaFact]
    public async Task MainViewHelper_StacksAndRemovesOverlays()
    {
        var (window, grid, mainPage) = Ui.ShowMainView();
        var first = new Border();
        var second = new StackPanel();
        var shown = new List<Control>();
        // Only the first overlay is given a callback, so shown ends holding first alone.
        await MainViewHelper.ShowChildOverlayAsync(first, () => shown.Add(first));
        await MainViewHelper.ShowChildOverlayAsync(second);
        Assert.Equal(new Control[] { first }, shown);
        var firstHost = (Border)first.Parent!;
        var secondHost = (Border)second.Parent!;
        // Each overlay's host Border gets a higher ZIndex than the one below it, and all of them
        // sit above the main page.
        Assert.True(secondHost.ZIndex > firstHost.ZIndex && firstHost.ZIndex > mainPage.ZIndex);
        // The StackPanel overlay is given a white background.
        Assert.Equal(Brushes.White, second.Background);

        // Removing an overlay by its control also takes its host Border out of the grid.
        MainViewHelper.RemoveChildOverlay(first);
        Assert.DoesNotContain(firstHost, grid.Children);
        MainViewHelper.RemoveAllChildOverlay();
        Assert.Equal(new Control[] { mainPage }, grid.Children);
        window.Close();
    }

    [AvaloniaFact]
    public async Task MainViewHelper_OnBackPressed_ClosesAnOverlay_OrAsksFirstOnAPageThatNeedsSaving()
    {
        var (window, grid, mainPage) = Ui.ShowMainView();
        // With no overlay open, back is not handled and the call returns false.
        Assert.False(MainViewHelper.OnBackPressed());

        await MainViewHelper.ShowChildOverlayAsync(new Border());
        Assert.True(MainViewHelper.OnBackPressed());
        Assert.Equal(new Control[] { mainPage }, grid.Children);

        var page = new SavePage();
        await MainViewHelper.ShowChildOverlayAsync(page);
        // On a page that needs saving, back is still handled, but the page stays and a
        // ContentDialog overlay asks first.
        Assert.True(MainViewHelper.OnBackPressed());
        Dispatcher.UIThread.RunJobs();
        var question = Assert.IsType<ContentDialog>(((Border)grid.Children.Last()).Child);
        Assert.Contains(page.Parent, grid.Children);
        // Button 1 dismisses only the question and keeps the page. Button 0, on the next back
        // press, closes both.
        Ui.Click(Ui.DialogButtons(question)[1]);
        Assert.Contains(page.Parent, grid.Children);
        Assert.DoesNotContain(question.Parent, grid.Children);

        Assert.True(MainViewHelper.OnBackPressed());
        Dispatcher.UIThread.RunJobs();
        Ui.Click(Ui.DialogButtons(grid)[0]);
        Assert.Equal(new Control[] { mainPage }, grid.Children);
        window.Close();
    }

    [AvaloniaFact]
    public void MainViewHelper_ShiftsTheViewAboveTheKeyboard()
    {
        var box = new TextBox { Height = 100, VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 400, 0, 0) };
        var grid = new Grid();
        grid.Children.Add(box);
        var total = new Border { Child = grid };
        var window = Ui.ShowMainWindow(total);
        // The whole view, the grid holding the box and a main-page Border are registered, so a
        // keyboard change shifts total's margin.
        MainViewHelper.SetMainViewHelper(total, grid, new Border());
        box.Focus();

        // What the platform's insets manager reports when the keyboard opens and closes.
        var safeAreaChanged = typeof(MainViewHelper).GetMethod("InsetsManager_SafeAreaChanged", BindingFlags.NonPublic | BindingFlags.Static)!;
        safeAreaChanged.Invoke(null, new object?[] { null, new SafeAreaChangedArgs(new Thickness(0, 0, 0, 300)) });
        // The box ends 100 above the bottom, so a 300 keyboard shifts the view up by 200.
        Assert.Equal(new Thickness(0, -200, 0, 200), total.Margin);
        safeAreaChanged.Invoke(null, new object?[] { null, new SafeAreaChangedArgs(new Thickness(0)) });
        // A zero inset puts the margin back to zero.
        Assert.Equal(new Thickness(0), total.Margin);
        // A top level whose Height is unset measures from its actual size.
        window.Height = double.NaN;
        safeAreaChanged.Invoke(null, new object?[] { null, new SafeAreaChangedArgs(new Thickness(0, 0, 0, 300)) });
        // The shift is the same 200 as when the window had a fixed Height.
        Assert.Equal(new Thickness(0, -200, 0, 200), total.Margin);
        window.Close();
    }

    /// <summary>
    /// Measures and then arranges at the same size, so each child's Bounds shows the panel's final
    /// layout.
    /// </summary>
    private static List<Rect> Layout(FlexPanel panel, Size size)
    {
        panel.Measure(size);
        panel.Arrange(new Rect(size));
        return panel.Children.Select(c => c.Bounds).ToList();
    }

    /// <summary>
    /// An unset width or height becomes NaN, which Avalonia treats as auto size. A flex of 0 marks
    /// a child the tests treat as fixed.
    /// </summary>
    private static Border Child(double flex = 0, double? width = null, double? height = null, double minWidth = 0, double minHeight = 0)
    {
        var child = new Border { MinWidth = minWidth, MinHeight = minHeight, Width = width ?? double.NaN, Height = height ?? double.NaN };
        FlexPanel.SetFlex(child, flex);
        return child;
    }

    [AvaloniaFact]
    public void FlexPanel_SharesWhatTheFixedChildrenLeave()
    {
        var row = new FlexPanel { Orientation = Orientation.Horizontal, Children = { Child(width: 60), Child(1), Child(2) } };
        // The fixed 60 leaves 240, which is split 1:2 into 80 and 160. Children are placed one
        // after another from x 0.
        Assert.Equal(new[] { new Rect(0, 0, 60, 100), new Rect(60, 0, 80, 100), new Rect(140, 0, 160, 100) }, Layout(row, new Size(300, 100)));

        var column = new FlexPanel { Orientation = Orientation.Vertical, Children = { Child(1), Child(height: 40), Child(3) } };
        // The fixed 40 leaves 160, which is split 1:3 into 40 and 120. Every child takes the full
        // width of 50.
        Assert.Equal(new[] { new Rect(0, 0, 50, 40), new Rect(0, 40, 50, 40), new Rect(0, 80, 50, 120) }, Layout(column, new Size(50, 200)));
    }

    [AvaloniaFact]
    public void FlexPanel_MinimumAndFixedSizePasses_InBothOrientations()
    {
        // A share under the minimum gives the minimum; the rest is shared again.
        var row = new FlexPanel { Orientation = Orientation.Horizontal, Children = { Child(1, minWidth: 150), Child(2) } };
        // A 1:2 split of 300 gives the first child 100, which is under its 150 minimum. It takes
        // 150, and the second child gets the remaining 150.
        Assert.Equal(new[] { 150.0, 150.0 }, Layout(row, new Size(300, 10)).Select(r => r.Width));
        var column = new FlexPanel { Children = { Child(1, minHeight: 150), Child(2) } };
        Assert.Equal(new[] { 150.0, 150.0 }, Layout(column, new Size(10, 300)).Select(r => r.Height));

        // A child that does not stretch keeps its own size and is placed by its alignment.
        var small = Child(1, width: 20, height: 10);
        small.HorizontalAlignment = HorizontalAlignment.Left;
        small.VerticalAlignment = VerticalAlignment.Bottom;
        var rowFixed = new FlexPanel { Orientation = Orientation.Horizontal, Children = { small, Child(1) } };
        // Both children have flex 1, but small keeps its 20 by 10. Left puts it at x 0 and Bottom
        // at y 90 in a height of 100. The other child starts after those 20 and takes the
        // remaining 280.
        Assert.Equal(new[] { new Rect(0, 90, 20, 10), new Rect(20, 0, 280, 100) }, Layout(rowFixed, new Size(300, 100)));

        var narrow = Child(1, width: 20, height: 10);
        narrow.VerticalAlignment = VerticalAlignment.Top;
        narrow.HorizontalAlignment = HorizontalAlignment.Center;
        var columnFixed = new FlexPanel { Children = { narrow, Child(1) } };
        // narrow is centred at x 40 within a width of 100 and uses only its 10 of height, so the
        // other child gets 290.
        Assert.Equal(new[] { new Rect(40, 0, 20, 10), new Rect(0, 10, 100, 290) }, Layout(columnFixed, new Size(100, 300)));

        // Hidden children take no room.
        var hidden = Child(5);
        hidden.IsVisible = false;
        var withHidden = new FlexPanel { Orientation = Orientation.Horizontal, Children = { hidden, Child(1) } };
        // The hidden child's flex of 5 is ignored, so the visible child gets all 300.
        Assert.Equal(new[] { 0.0, 300.0 }, Layout(withHidden, new Size(300, 10)).Select(r => r.Width));
    }

    private static LineChart NewChart()
    {
        // X spans 400 px with 20 of padding on each side, and Y spans 200 px with 10, which leaves
        // 360 and 180 px for the data.
        var chart = new LineChart
        {
            XAxis = new Axis { TotalPixelLengh = 400, PaddingSmallSide = 20, PaddingBigSide = 20 },
            YAxis = new Axis { TotalPixelLengh = 200, PaddingSmallSide = 10, PaddingBigSide = 10 },
            Series = new List<Serie> { new Serie { Name = "score", Data = new Dictionary<double, double> { [0] = 0, [1] = 10, [2] = 5 } } },
        };
        chart.Compute();
        return chart;
    }

    [AvaloniaFact]
    public void LineChart_ComputesDrawsAddsAndSelectsTheNearestPoint()
    {
        var chart = NewChart();
        Assert.Equal(new[] { 0.0, 1, 2 }, chart.SortedDataX);
        // X rate is 360 px over a data range of 2, so 180. Y rate is 180 px over a range of 10, so
        // 18.
        Assert.Equal(180, chart.XAxis.Rate);
        Assert.Equal(18, chart.YAxis.Rate);
        chart.Draw();
        Assert.Equal((400.0, 200.0), (chart.Width, chart.Height));
        var dataLines = chart.Children.OfType<Line>().Where(l => l.Stroke == chart.DataLineColor).ToList();
        // Point (1,10) maps to x 20+180 = 200 and y 200-10-18*10 = 10, so data y grows upward from
        // the bottom padding.
        Assert.Equal(new[] { (new Point(20, 190), new Point(200, 10)), (new Point(200, 10), new Point(380, 100)) },
            dataLines.Select(l => (l.StartPoint, l.EndPoint)));

        var window = Ui.ShowMainWindow(chart);
        var selected = new List<Point>();
        chart.SelectionChanged += selected.Add;
        // The click is at data x 1.3, whose nearest x is 1. The selection reports (1,10), and a
        // label with that value is drawn.
        window.MouseDown(chart.TranslatePoint(new Point(chart.XAxis.GetPixel(1.3), 100), window)!.Value, MouseButton.Left);
        Assert.Equal(new[] { new Point(1, 10) }, selected);
        Assert.Contains(chart.Children.OfType<TextBlock>(), t => t.Text == "10");
        // A selection made by x stays through the next redraw.
        chart.DrawSelectionLine(2.0);

        // A point beyond the range widens the axis with headroom and redraws.
        chart.AddNewDataList(new Dictionary<double, double> { [3] = 20 }, 0);
        // Both new maxima are half again the added point's 3 and 20.
        Assert.Equal((4.5, 30.0), (chart.XAxis.MaxValue, chart.YAxis.MaxValue));
        Assert.Equal(new[] { 0.0, 1, 2, 3 }, chart.SortedDataX);
        // Three segments now join the four points.
        Assert.Equal(3, chart.Children.OfType<Line>().Count(l => l.Stroke == chart.DataLineColor));
        // The redraw kept the selection made at x 2 and reported it again as (2,5).
        Assert.Equal(new Point(2, 5), selected.Last());
        // One inside the range draws only its own segment, and the known x stay sorted.
        chart.AddNewDataList(new Dictionary<double, double> { [4] = 25 }, 0);
        Assert.Equal(4, chart.Children.OfType<Line>().Count(l => l.Stroke == chart.DataLineColor));
        chart.AddNewDataList(new Dictionary<double, double> { [3.5] = 1 }, 0);
        // 3.5 is inserted between 3 and 4 rather than appended at the end.
        Assert.Equal(new[] { 0.0, 1, 2, 3, 3.5, 4 }, chart.SortedDataX);

        // A tap on a cleared chart selects nothing.
        chart.Clear();
        window.MouseDown(new Point(100, 100), MouseButton.Left);
        Assert.Equal(3, selected.Count);
        window.Close();
    }

    [AvaloniaFact]
    public void LineChart_GetNearX_SnapsToTheEndsAndTakesTheLowerOnATie()
    {
        var chart = NewChart();
        // Inputs below or above the data snap to the first and last x.
        Assert.Equal(0, chart.GetNearX(-5));
        Assert.Equal(2, chart.GetNearX(7));
        // 0.5 lies exactly between 0 and 1 and gives the lower value, 0. At 0.6 the value 1 is
        // nearer.
        Assert.Equal(0, chart.GetNearX(0.5));
        Assert.Equal(1, chart.GetNearX(0.6));
        Assert.Equal(2, chart.GetNearX(2));
        chart.Clear();
        // With no data there is no nearest x, so the result is null.
        Assert.Null(chart.GetNearX(1));

        var limited = NewChart();
        limited.XAxis.MaxValueLimit = 1;
        // A MaxValueLimit of 1, below the data's largest x of 2, makes Compute throw exactly
        // Exception.
        Assert.Throws<Exception>(() => limited.Compute());
    }
}
