  /*
   * Keeps a stack of overlay pages on one root grid and moves the root border up when the
   * on-screen keyboard would cover the focused control. SetMainViewHelper must run first. It
   * stores the three containers, starts an empty overlay list, records the top level, sets CanUse
   * and subscribes to safe-area changes. ShowChildOverlayAsync wraps each child in a tinted border
   * set above every z-index in use. The remove methods reach that border through the child's
   * Parent. OnBackPressed closes the newest overlay, but first asks for confirmation when that
   * overlay implements INeedSaveOrCance.
   */
  using Avalonia.Controls;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using TorteRa;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Platform;
using Avalonia.Layout;
using Avalonia.Threading;

namespace IxreVik.WpfControls
{
    public static class MainViewHelper
    {
        private static LogWrapper _log = MyLogManager.GetLogger("IxreVik.WpfControls.MainViewHelper");
        /// <summary>
        /// Stores the overlay children, not their wrapping borders, in the order they were shown,
        /// so the last entry is the topmost.
        /// </summary>
        static List<Control> overlays;

        private static Border borderTotal;

        private static Grid gridTotal;

        private static Border mainPageBorder;

        public static void SetMainViewHelper(Border borderTotal, Grid gridTotal, Border mainPageBorder)
        {
            _log.Info("SetMainViewHelper");

            overlays = new List<Control>();
            MainViewHelper.borderTotal = borderTotal;
            MainViewHelper.gridTotal = gridTotal;
            MainViewHelper.mainPageBorder = mainPageBorder;
            // The top level is kept for finding focus and for the window height used in the
            // keyboard handling.
            MyAvaloniaHelper.TopLevel = TopLevel.GetTopLevel(gridTotal);
            CanUse = true;
            insetsManager = MyAvaloniaHelper.TopLevel?.InsetsManager;
            if (insetsManager != null)
            {
                insetsManager.SafeAreaChanged += InsetsManager_SafeAreaChanged;
                _log.Info("insetsManager.SafeAreaChanged set");
            }
            else
            {
                _log.Warn("insetsManager is null");
            }
        }

        private static IInsetsManager? insetsManager;

        /// <summary>
        /// The bottom safe-area padding is used as the keyboard height. Exceptions are logged so
        /// they do not escape the event handler.
        /// </summary>
        private static void InsetsManager_SafeAreaChanged(object? sender, SafeAreaChangedArgs e)
        {
            try
            {
                ProcessInputMethodHeightChanged(e.SafeAreaPadding.Bottom);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// A height of zero resets the margin. Otherwise the root is lifted just enough to clear
        /// the focused control. For example, with a window 800 tall, the control's bottom at 600
        /// (offset 200) and a keyboard 300 tall, the shortfall is 100. With a top margin of 0, top
        /// is 100, which gives a top margin of -100 and a bottom margin of +100.
        /// </summary>
        private static void ProcessInputMethodHeightChanged(double inputMethodHeight)
        {
            if (inputMethodHeight == 0)
            {
                borderTotal.Margin = new Avalonia.Thickness(0, 0, 0, 0);
            }
            else
            {
                var focusedElement = MyAvaloniaHelper.TopLevel?.FocusManager?.GetFocusedElement();
                var control = focusedElement as Control;
                if (control != null)
                {
                    var thickness = borderTotal.Margin;
                    // This is the control's bottom-left corner in top-level coordinates.
                    var pos = control.TranslatePoint(new Avalonia.Point(0, control.Bounds.Height), MyAvaloniaHelper.TopLevel);
                    var y = pos!.Value.Y;
                    var offsetInputMethod = MyAvaloniaHelper.TopLevel!.Bounds.Height - y;
                    var top = Math.Max(thickness.Top, inputMethodHeight - offsetInputMethod);
                    var thicknessNew = new Avalonia.Thickness(thickness.Left, thickness.Top - top, thickness.Right, thickness.Bottom + top);
                    borderTotal.Margin = thicknessNew;
                }
            }
        }

        /// <summary>
        /// Becomes true once SetMainViewHelper has run.
        /// </summary>
        public static bool CanUse { get; private set; } = false;
        /// <summary>
        /// 显示自定义界面，注意！调用该函数的界面未来需要手动移除。
        /// </summary>
        public static async Task ShowChildOverlayAsync(Control child, Action action = null,IBrush childBackground = null)
        {
            // 确定当前界面的Z序
            int maxZIndex = mainPageBorder.ZIndex;
            // The new wrapper goes one above the highest z-index. For example, with the main page
            // at 0 and overlays at 1 and 2, the new one gets 3.
            foreach (var overlay in overlays)
            {
                maxZIndex = Math.Max(maxZIndex, (overlay.Parent as Border)!.ZIndex);
            }
            Border border = new Border();
            _log.Trace($"ShowChildOverlay gridTotal.Bounds={gridTotal?.Bounds}");
            var start = DateTime.Now;
            // Polls every 100 ms until the grid is at least 200 by 200 pixels, and stops waiting
            // after 10 seconds even if it never gets there.
            while (gridTotal.Bounds.Width < 200 || gridTotal.Bounds.Height < 200)
            {
                await Task.Delay(100);
                if (DateTime.Now - start > TimeSpan.FromSeconds(10))
                {
                    break;
                }
            }

            child.VerticalAlignment = VerticalAlignment.Stretch;
            child.HorizontalAlignment = HorizontalAlignment.Stretch;
            border.ZIndex = maxZIndex + 1;

            // A TemplatedControl, Panel or Border child gets the given brush or white as its
            // background. Any other type keeps its own background.
            if (child is TemplatedControl templatedControl)
            {
                templatedControl.Background = childBackground ?? Brushes.White;
            }
            else if (child is Panel panel)
            {
                panel.Background = childBackground ?? Brushes.White;
            }
            else if (child is Border childBorder)
            {
                childBorder.Background = childBackground ?? Brushes.White;
            }
            // The wrapper's own background is a translucent dark brush.
            border.Background = Brush.Parse("#30000000");
            border.Margin = new Avalonia.Thickness(0);
            border.Padding = new Avalonia.Thickness(0);
            border.BorderThickness = new Avalonia.Thickness(0);

            border.Child = child;
            border.VerticalAlignment = VerticalAlignment.Stretch;
            border.HorizontalAlignment = HorizontalAlignment.Stretch;

            
            // The child, not the border, is recorded, and the remove methods find the border again
            // through child.Parent.
            overlays.Add(child);
            
            gridTotal.Children.Add(border);
            // The optional action runs after the wrapper has been added to the grid.
            action?.Invoke();

        }


        public static void RemoveChildOverlay(Control child)
        {
            overlays.Remove(child);
            gridTotal.Children.Remove((child.Parent as Border)!);
        }
        /// <summary>
        /// The grid removals happen while the list is still being enumerated, and the list is
        /// cleared only afterwards. The main page border is also made visible again.
        /// </summary>
        public static void RemoveAllChildOverlay()
        {
            foreach (var child in overlays)
            {
                gridTotal.Children.Remove((child.Parent as Border)!);
            }
            mainPageBorder.IsVisible = true;
            overlays.Clear();
        }
        /// <summary>
        /// Returns true whenever an overlay exists, even if it stays open. A confirmable overlay is
        /// removed only when the primary button of the dialog is pressed, and the dialog is shown
        /// without being awaited.
        /// </summary>
        public static bool OnBackPressed()
        {
            if (overlays.Count > 0)
            {
                var overlay = overlays.Last();
                if (overlay is INeedSaveOrCance)
                {
                    ContentDialog contentDialog = new ContentDialog();
                    contentDialog.Content = "不保存直接退出当前页面吗?";
                    contentDialog.PrimaryButtonText = "确定";
                    contentDialog.PrimaryButtonClick += (ob, e) =>
                    {
                        RemoveChildOverlay(overlay);
                    };
                    contentDialog.SecondaryButtonText = "取消";
                    contentDialog.ShowAsync();
                }
                else
                {
                    RemoveChildOverlay(overlay);
                }
                return true;
            }
            return false;
        }
    }
}
