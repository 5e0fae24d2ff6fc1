/*
 * Draws one or more data series as line segments on a Canvas, with axes, tick labels and a
 * click-driven selection marker. Callers set XAxis, YAxis and Series, then call Compute, which
 * gathers every X into SortedDataX, widens both axis ranges and fixes their rates. Draw then sizes
 * the canvas and rebuilds all children. AddNewDataList appends points and either draws only the
 * new segments or, when a range bound moves, pads it and recomputes and redraws everything. Clicks
 * snap to the nearest known X, mark the first series' point there and raise SelectionChanged;
 * _selectedPoint keeps that choice across redraws.
 */
using System;
using System.Collections.Generic;

using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia;

using Avalonia.Layout;
using System.Linq;
using Avalonia.Media;
using Avalonia.Data;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;

using Avalonia.Input;

using Brush = Avalonia.Media.IBrush;

namespace IxreVik.WpfControls.MyChart
{
    /// <summary>
    /// Data coordinates become canvas pixels through the two axes, with Y flipped so larger values
    /// sit higher.
    /// </summary>
    public class LineChart : Canvas
    {
        public Axis XAxis { get; set; }
        public Axis YAxis { get; set; }
        public List<Serie> Series { get; set; }

        public bool ShowBorder { get; set; } = false;
        /// <summary>
        /// All series lines share this brush.
        /// </summary>
        public Avalonia.Media.IBrush DataLineColor { get; set; } = new SolidColorBrush(Color.FromArgb(255, 80, 80, 240));
        /// <summary>
        /// Every X key of every series, duplicates included, sorted after Compute; GetNearX
        /// searches it to snap clicks.
        /// </summary>
        public List<double> SortedDataX = new List<double>();

        public LineChart()
        {
            // Children falling outside the control's area, such as padded axis lines, are clipped.
            this.ClipToBounds = true;
            // A non-null background lets pointer presses register on empty areas of the canvas,
            // not only on drawn shapes.
            this.Background = Helper.SolidColorBrush_Transparent;
            this.PointerPressed += LineChart_PointerPressed;
        }

        public bool IsComputed { get; private set; } = false;


        /// <summary>
        /// Drops the axes, series and selection; the pointer handler checks for null axes, so
        /// clicks after this do nothing.
        /// </summary>
        public void Clear()
        {
            this.XAxis = null;
            this.YAxis = null;
            this.Series = null;
            this.SortedDataX = new List<double>();
            this._selectedPoint = null;
        }

        public void Compute()
        {
            // Only the Y axis honours limits; a limit on the X axis is rejected before any state
            // changes.
            if (this.XAxis.MinValueLimit != null || this.XAxis.MaxValueLimit != null)
            {
                throw new Exception("X轴不支持 MinMaxValueLimit.");
            }

            // SortedDataX is rebuilt from scratch, but axis ranges are only widened, never reset,
            // so earlier bounds and padding persist.
            SortedDataX.Clear();
            foreach (var serie in Series)
            {
                var xs = serie.Data.Keys.ToArray();
                for (int i = 0; i < serie.Data.Keys.Count; i++)
                {
                    var x = xs[i];

                    SortedDataX.Add(x);


                    XAxis.SetMinMaxValue(x);
                    YAxis.SetMinMaxValue(serie.Data[x]);
                }
            }
            SortedDataX.Sort();

            // Rates must follow the range update, since GetPixel and GetData read Rate.
            XAxis.ComputeRate();
            YAxis.ComputeRate();

            this.IsComputed = true;
        }

        public void Draw()
        {
            // Size is set first because GetActualYPixel flips Y using Height.
            this.Width = XAxis.TotalPixelLengh;
            this.Height = YAxis.TotalPixelLengh;

            // Everything is rebuilt, which also discards the selection elements, so the selection
            // is redrawn last from the stored point.
            this.Children.Clear();

            DrawBorder();
            DrawAxises();
            DrawSeries();

            if(this._selectedPoint!=null)
            {
                this.DrawSelectionLine(this._selectedPoint.Value);
            }
        }
        public void DrawBorder()
        {
            if(this.ShowBorder)
            {
                var rect = new Rectangle();
                rect.Stroke = Helper.SolidColorBrush_Black;
                rect.Width = this.Width;
                rect.Height = this.Height;
                this.Children.Add(rect);
            }
        }

        public void DrawAxises()
        {
            TextBlock textBlock = null;

            // The X axis runs along YAxis.MinValue, extended 5 pixels past each end.
            if (XAxis.NeedDraw)
            {
                // 横轴，X 轴
                var bgpoint1 = GetPointPixel(new Avalonia.Point(XAxis.MinValue, YAxis.MinValue)); // 这是主要的数据区域
                bgpoint1 = new Avalonia.Point(bgpoint1.X - 5, bgpoint1.Y); // 加一点背景空间，好看点
                var bgpoint2 = GetPointPixel(new Avalonia.Point(XAxis.MaxValue, YAxis.MinValue)); // 这是主要的数据区域
                bgpoint2 = new Avalonia.Point(bgpoint2.X + 5, bgpoint2.Y); // 加一点背景空间，好看点

                CreateLine(bgpoint1, bgpoint2, XAxis.Color);

                double len = XAxis.GetLableSmallLen();
                // Starts one spacing above the floored multiple: min 0 with spacing 20 gives 20,
                // so the tick at the minimum is skipped; min 13 also gives 20.
                var x1 = Math.Floor(XAxis.MinValue / len) * len + len; // 获取第一个刻度

                // Each tick gets a label just below the axis and a 10-pixel vertical mark.
                for (var x = x1; x <= XAxis.MaxValue; x += len)
                {
                    textBlock = new TextBlock()
                    {
                        Text = x.ToString(),
                        Foreground = XAxis.Color,
                    };
                    Canvas.SetLeft(textBlock, GetActualXPixel(x));
                    Canvas.SetTop(textBlock, GetActualYPixel(YAxis.MinValue) + 2);
                    this.Children.Add(textBlock);


                    var a = GetActualXPixel(x);
                    var b = GetActualYPixel(YAxis.MinValue);
                    CreateLine(new Avalonia.Point(a, b - 5), new Avalonia.Point(a, b + 5), XAxis.Color);
                }
            }

            // 纵轴，Y 轴
            if (YAxis.NeedDraw)
            {
                var bgpoint1 = GetPointPixel(new Avalonia.Point(XAxis.MinValue, YAxis.MinValue)); // 这是主要的数据区域
                bgpoint1 = new Avalonia.Point(bgpoint1.X, bgpoint1.Y + 5); // 加一点背景空间，好看点
                var bgpoint2 = GetPointPixel(new Avalonia.Point(XAxis.MinValue, YAxis.MaxValue)); // 这是主要的数据区域
                bgpoint2 = new Avalonia.Point(bgpoint2.X, bgpoint2.Y - 5); // 加一点背景空间，好看点

                CreateLine(bgpoint1, bgpoint2, YAxis.Color);

                double len = YAxis.GetLableSmallLen();
                // Unlike X, no step is added, so the first tick can sit at or below the minimum:
                // min 13 with spacing 20 gives 0.
                var y1 = Math.Floor(YAxis.MinValue / len) * len; // 获取第一个刻度
                for (var y = y1; y <= YAxis.MaxValue; y += len)
                {
                    textBlock = new TextBlock()
                    {
                        Text = y.ToString(),
                        Foreground = YAxis.Color,
                    };
                    Canvas.SetLeft(textBlock, GetActualXPixel(XAxis.MinValue) + 6);
                    // Labels are raised 10 pixels to sit above their tick, except the zero label,
                    // placed at its own pixel.
                    if (y == 0)
                    {
                        Canvas.SetTop(textBlock, GetActualYPixel(y));
                    }
                    else
                    {
                        Canvas.SetTop(textBlock, GetActualYPixel(y) - 10);
                    }
                    this.Children.Add(textBlock);


                    var a = GetActualYPixel(y);
                    var b = GetActualXPixel(XAxis.MinValue);
                    // A 10-pixel horizontal mark across the Y axis at this value.
                    CreateLine(new Avalonia.Point(b - 5, a), new Avalonia.Point(b + 5, a), YAxis.Color);
                }
            }

            {
                // 实际的正中间
                var ip1 = GetPointPixel(new Avalonia.Point(XAxis.MinValue, 0)); // 这是主要的数据区域
                ip1 = new Avalonia.Point(ip1.X - 5, ip1.Y); // 加一点背景空间，好看点
                var ip2 = GetPointPixel(new Avalonia.Point(XAxis.MaxValue, 0)); // 这是主要的数据区域
                ip2 = new Avalonia.Point(ip2.X + 5, ip2.Y); // 加一点背景空间，好看点

                // Horizontal line through data Y = 0 across the full X range, drawn whatever
                // NeedDraw says; if 0 lies outside the Y range it lands off the plot and is
                // clipped.
                CreateLine(ip1, ip2, XAxis.Color);

                // 实际的正中间
                var ip3 = GetPointPixel(new Avalonia.Point(0, YAxis.MinValue)); // 这是主要的数据区域
                ip3 = new Avalonia.Point(ip3.X, ip3.Y + 5); // 加一点背景空间，好看点
                var ip4 = GetPointPixel(new Avalonia.Point(0, YAxis.MaxValue)); // 这是主要的数据区域
                ip4 = new Avalonia.Point(ip4.X, ip4.Y - 5); // 加一点背景空间，好看点

                // Vertical line through data X = 0 across the full Y range, under the same rule.
                CreateLine(ip3, ip4, YAxis.Color);
            }
        }
        public void DrawSeries()
        {
            foreach (var serie in Series)
            {
                var xs = serie.Data.Keys.ToArray();
                // Segments join consecutive keys in the Dictionary's enumeration order, not sorted
                // X order; a series with n points yields n - 1 lines.
                for (int i = 0; i < serie.Data.Count - 1; i++)
                {
                    DrawSerieLine(serie, xs, i);
                }
            }
        }

        public void AddNewDataList(Dictionary<double, double> list, int serieIndex)
        {
            var serie = Series[serieIndex];
            int oldLength = serie.Data.Count;

            foreach (var a in list)
            {
                // Dictionary.Add throws on an X already in the series, leaving the points added
                // before it in place.
                serie.Data.Add(a.Key, a.Value);
            }



            // Snapshot of the bounds before the new points, to detect whether any of them moved.
            var xRate = this.XAxis.Rate;
            var xMin = this.XAxis.MinValue;
            var xMax = this.XAxis.MaxValue;

            var yRate = this.YAxis.Rate;
            var yMin = this.YAxis.MinValue;
            var yMax = this.YAxis.MaxValue;

            var xs = serie.Data.Keys.ToArray();
            // Keys from position oldLength onward are treated as the new ones; each widens the
            // axes and joins SortedDataX.
            for (int i = oldLength; i < serie.Data.Keys.Count; i++)
            {
                var x = xs[i];

                SortedDataX.Add(x);


                XAxis.SetMinMaxValue(x);
                YAxis.SetMinMaxValue(serie.Data[x]);
            }

            var rangeChanged = false; // 最小或最大值随着新值而改变
            if (xMin != this.XAxis.MinValue)
            {
                // A moved bound is padded by half its magnitude: new max 120 becomes 180, new min
                // -40 becomes -60, new min 10 becomes 5.
                this.XAxis.MinValue = this.XAxis.MinValue - Math.Abs(0.5 * this.XAxis.MinValue);
                rangeChanged = true;
            }
            if (xMax != this.XAxis.MaxValue)
            {
                this.XAxis.MaxValue = this.XAxis.MaxValue + Math.Abs(0.5 * this.XAxis.MaxValue);
                rangeChanged = true;
            }
            if (yMin != this.YAxis.MinValue)
            {
                this.YAxis.MinValue = this.YAxis.MinValue - Math.Abs(0.5 * this.YAxis.MinValue);
                rangeChanged = true;
            }
            if (yMax != this.YAxis.MaxValue)
            {
                this.YAxis.MaxValue = this.YAxis.MaxValue + Math.Abs(0.5 * this.YAxis.MaxValue);
                rangeChanged = true;
            }


            // Compute re-gathers all keys, so those appended above are cleared and re-added rather
            // than duplicated; Draw then rebuilds the whole picture.
            if (rangeChanged)
            {
                // 如果最小最大值变了，需要重新计算 XY 的 rate 参数
                Compute();

                Draw();

                return;
            }
            // Reached only when no bound moved, so the pixels already drawn still match the rates.
            SortedDataX.Sort();


            if (oldLength > 0)
            {
                // Starts at oldLength - 1 to join the previous last point to the first new one;
                // with no earlier points nothing is drawn here.
                for (int i = oldLength - 1; i < serie.Data.Count - 1; i++)
                {
                    DrawSerieLine(serie, xs, i);
                }
            }
        }

        private void DrawSerieLine(Serie serie, double[] keys, int i)
        {
            // Segment i joins keys[i] and keys[i + 1]; indices with no following key are ignored.
            if (i >= 0 &&
                i < keys.Length)
            {
                if (serie.Data.ContainsKey(keys[i]) &&
                    i + 1 < keys.Length &&
                    serie.Data.ContainsKey(keys[i + 1]))
                {
                    var point1 = new Avalonia.Point(keys[i], serie.Data[keys[i]]);
                    var point2 = new Avalonia.Point(keys[i + 1], serie.Data[keys[i + 1]]);

                    // Y values beyond the limits are drawn at the limit: a max limit of 100 turns
                    // 150 into 100.
                    if (YAxis.MinValueLimit != null)
                    {
                        var y = Math.Max(point1.Y, YAxis.MinValueLimit.Value);
                        point1 = new Avalonia.Point(point1.X, y);

                        var y2 = Math.Max(point2.Y, YAxis.MinValueLimit.Value);
                        point2 = new Avalonia.Point(point2.X, y2);
                    }
                    if (YAxis.MaxValueLimit != null)
                    {
                        var y = Math.Min(point1.Y, YAxis.MaxValueLimit.Value);
                        point1 = new Avalonia.Point(point1.X, y);

                        var y2 = Math.Min(point2.Y, YAxis.MaxValueLimit.Value);
                        point2 = new Avalonia.Point(point2.X, y2);
                    }

                    CreateDataLine(point1, point2, DataLineColor);
                }
            }
        }

        /// <summary>
        /// 获取实际的坐标点
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private double GetActualXPixel(double x)
        {
            return XAxis.GetPixel(x);
        }

        /// <summary>
        /// 获取Y轴方向 点坐标与Child Item中实际像素点的偏移
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        private double GetActualYPixel(double y)
        {
            // Canvas Y grows downward, so the axis offset is measured up from the bottom: height
            // 300 and offset 70 give 230.
            return this.Height - YAxis.GetPixel(y);
        }

        private double GetDataX(double pixelX)
        {
            return XAxis.GetData(pixelX);
        }
        private double GetDataY(double pixelY)
        {
            // Undoes the flip before the axis conversion.
            return YAxis.GetData(this.Height - pixelY);
        }

        private Point GetPointPixel(Point pointValue)
        {
            double x = GetActualXPixel(pointValue.X);
            double y = GetActualYPixel(pointValue.Y);
            return new Point(x, y);
        }

        /// <summary>
        /// Shapes are added to Children directly and returned so callers can remove them later.
        /// </summary>
        private Avalonia.Controls.Shapes.Line CreateLine(Point p1, Point p2, Avalonia.Media.IBrush brush, bool bold = false)
        {
            var line = new Avalonia.Controls.Shapes.Line();
            line.ZIndex = 0;
            line.Stroke = brush;
            if (bold)
            {
                line.StrokeThickness = 1.5;
            }
            else
            {
                line.StrokeThickness = 1;
            }
            line.StartPoint = p1;
            line.EndPoint = p2;
            this.Children.Add(line);
            return line;
        }

        /// <summary>
        /// Takes data coordinates and converts both ends to pixels.
        /// </summary>
        private Avalonia.Controls.Shapes.Line CreateDataLine(Point p1, Point p2, Avalonia.Media.IBrush brush, bool bold = false)
        {
            var actualp1 = GetPointPixel(p1);
            var actualp2 = GetPointPixel(p2);
            return CreateLine(actualp1, actualp2, brush, bold);
        }

        /// <summary>
        /// Kept in data coordinates so Draw can rebuild the marker after a rescale.
        /// </summary>
        Point? _selectedPoint;
        Line? selectionLineX;
        Line? selectionLineY;
        TextBlock? selectionText;


        /// <summary>
        /// Optional formatter for the selection label; when null, the Y value's ToString is shown.
        /// </summary>
        public Func<Point, string> CreateSelectionPonitText;

        private void LineChart_PointerPressed(object? sender, PointerPressedEventArgs e)
        {
            // Nothing to select before the axes are set, or after Clear.
            if (XAxis == null || YAxis == null)
            {
                return;
            }

            // 确定控件
            Point clickpoint = e.GetCurrentPoint(this).Position;
            // The click is converted to data coordinates, then X snaps to the nearest known value.
            var x = GetDataX(clickpoint.X);
            var y = GetDataY(clickpoint.Y);

            var nearx = GetNearX(x);
            if (nearx != null)
            {
                // Selection uses only the first series; a snapped X that the first series lacks
                // leaves the current selection as it was.
                if (Series[0].Data.ContainsKey(nearx.Value))
                {
                    var y0 = Series[0].Data[nearx.Value];
                    this._selectedPoint = new Point(nearx.Value, y0);
                    DrawSelectionLine(this._selectedPoint.Value);
                }
            }
        }

        public void DrawSelectionLine(double x)
        {
            // Selects by X in the first series, or clears the selection when that X is absent.
            if (Series[0].Data.ContainsKey(x))
            {
                var point = new Point(x, Series[0].Data[x]);
                this._selectedPoint = point;
                DrawSelectionLine(point);
                return;
            }

            // The stored point is dropped too, so later redraws show no marker.
            this._selectedPoint = null;
            this.ClearSelection();
        }

        // 这是个回掉，会暴露出选择的点
        public event Action<Point> SelectionChanged;
        

        public void DrawSelectionLine(Point p)
        {
            var x = p.X;
            var selectedY = p.Y;

            // The previous marker elements are removed first, so only one selection is on screen.
            this.ClearSelection();

            // Light-gray vertical line spanning the full Y range at the selected X.
            selectionLineX = CreateDataLine(new Point(x, YAxis.MinValue), new Point(x, YAxis.MaxValue), Helper.SolidColorBrush_LightGray, false);

            var str = selectedY.ToString();
            if (CreateSelectionPonitText != null)
            {
                str = CreateSelectionPonitText(p);
            }

            selectionText = new TextBlock()
            {
                Text = str,
                Foreground = Helper.SolidColorBrush_Black,
            };
            Canvas.SetLeft(selectionText, GetActualXPixel(x));
            // The label sits at the top of the data range, just right of the line.
            Canvas.SetTop(selectionText, GetActualYPixel(YAxis.MaxValue));
            this.Children.Add(selectionText);

            // Raised on every draw of the marker, including the redraw done by Draw.
            SelectionChanged?.Invoke(p);
        }

        private void ClearSelection()
        {
            // Each element is removed only if present and its field reset, so a repeated call
            // finds nothing to remove.
            if (selectionLineX != null)
            {
                this.Children.Remove(selectionLineX);
                selectionLineX = null;
            }
            if (selectionLineY != null)
            {
                this.Children.Remove(selectionLineY);
                selectionLineY = null;
            }
            if (selectionText != null)
            {
                this.Children.Remove(selectionText);
                selectionText = null;
            }
        }

        /// <summary>
        /// 返回与给定数据横坐标相近的值
        /// </summary>
        /// <param name="dataX"></param>
        /// <returns></returns>
        public double? GetNearX(double dataX)
        {
            double? value = null;

            // With at least two values, inputs outside the range snap to the nearest end.
            if (SortedDataX.Count > 1)
            {
                if (dataX < SortedDataX[0])
                {
                    value = SortedDataX[0];
                    return value;
                }
                else if (dataX > SortedDataX[SortedDataX.Count - 1])
                {
                    value = SortedDataX[SortedDataX.Count - 1];
                    return value;
                }
                else
                {
                    for (int i = 0; i < SortedDataX.Count - 1; i++)
                    {
                        // Finds the first pair bracketing dataX and picks the closer one, ties
                        // going to the lower: with 0, 10, 20, inputs 14 and 15 both give 10.
                        if (dataX >= SortedDataX[i] && dataX <= SortedDataX[i + 1])
                        {
                            if (Math.Abs(SortedDataX[i + 1] - dataX) < Math.Abs(SortedDataX[i] - dataX))
                            {
                                value = SortedDataX[i + 1];
                            }
                            else
                            {
                                value = SortedDataX[i];
                            }

                            return value;
                        }
                    }
                }
            }

            // 即使没有匹配 上面的算法 ，这儿也给出值
            if (value == null)
            {
                // Reached with a single value, or when nothing brackets the input, such as NaN,
                // giving the first value; an empty list returns null.
                if (SortedDataX.Count > 0)
                {
                    value = SortedDataX[0];
                }
            }

            return value;
        }
    }
}
