/*
 * Supplies the chart's colour brushes and a path prefix constant. Each brush property builds a new
 * fully opaque SolidColorBrush on every read, so no two callers share a brush instance and
 * changing a returned brush affects only that caller.
 */
using Avalonia.Controls;
using Avalonia.Controls.Shapes;

using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Data;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Styling;

using Avalonia.Markup.Xaml;

namespace IxreVik.WpfControls.MyChart
{
    public static class Helper
    {
        private readonly static TorteRa.LogWrapper _log = TorteRa.MyLogManager.GetLogger("IxreVik.WpfControls.MyChart.Helper", true);


        /// <summary>
        /// A fresh brush per access; Axis.Color takes its default from the gray one, so each axis
        /// gets its own instance.
        /// </summary>
        public static SolidColorBrush SolidColorBrush_Black { get { return new SolidColorBrush(Colors.Black, 1); } }
        public static SolidColorBrush SolidColorBrush_White { get { return new SolidColorBrush(Colors.White, 1); } }
        public static SolidColorBrush SolidColorBrush_Blue { get { return new SolidColorBrush(Colors.Blue, 1); } }
        public static SolidColorBrush SolidColorBrush_Red { get { return new SolidColorBrush(Colors.Red, 1); } }
        public static SolidColorBrush SolidColorBrush_Gray { get { return new SolidColorBrush(Colors.Gray, 1); } }
        public static SolidColorBrush SolidColorBrush_LightGray { get { return new SolidColorBrush(Colors.LightGray, 1); } }
        public static SolidColorBrush SolidColorBrush_Transparent { get { return new SolidColorBrush(Colors.Transparent, 1); } }

        // 文件存放的相对路径
        public static readonly string AppBasePath = "ms-appx:///";
    }
}
