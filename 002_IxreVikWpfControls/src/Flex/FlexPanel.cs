/*
 * Lays its children out in one row or column (Orientation, Vertical by default). Children whose
 * attached Flex value is 0 keep their desired length along that axis, and the others split the
 * length left over in proportion to their Flex values. MeasureOverride and ArrangeOverride both
 * pick a Measure or Arrange helper by Orientation, and each helper calls ComputeHorizontal or
 * ComputeVertical to get one Rect per child, index-aligned with Children. The measure path
 * measures every child before computing the rects, while the arrange path reuses the DesiredSize
 * values left by the last measure, so arrange relies on a prior measure pass. Flexed children that
 * cannot use their share are taken out of the proportional split over repeated passes until a pass
 * takes out none.
 */
using TorteRa;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Presenters;
using Avalonia.Layout;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IxreVik.WpfControls.Flex
{
    public class FlexPanel : Panel
    {
        /// <summary>
        /// Shared by all panels; Debug logs each measure and arrange entry and exit, and Trace logs
        /// the vertical rect list.
        /// </summary>
        private static readonly LogWrapper _log = MyLogManager.GetLogger(typeof(FlexPanel).FullName!, true);
        // 注册自定义属性  
        public static readonly AttachedProperty<double> FlexProperty =
            AvaloniaProperty.RegisterAttached<FlexPanel, Control, double>("Flex", 0);

        /// <summary>
        /// Registered as attached but read through the instance Orientation property below; any
        /// value other than Horizontal takes the vertical path.
        /// </summary>
        public static readonly AttachedProperty<Orientation> OrientationProperty =
            AvaloniaProperty.RegisterAttached<FlexPanel, Control, Orientation>("Orientation", Orientation.Vertical);


        // 添加一个静态访问器方法  
        public static double GetFlex(Control obj)
        {
            // Items generated from a template come wrapped in a ContentPresenter. The Flex value
            // is read from the presenter's child, and a hidden presenter or one with no control child
            // counts as fixed size.
            if (obj is ContentPresenter contentPresenter)
            {
                if (contentPresenter.IsVisible && contentPresenter.Child is Control childControl)
                {
                    return GetFlex(childControl);
                }
                else
                {
                    return 0;
                }
            }
            // A hidden control counts as fixed size, so it adds only its DesiredSize to the fixed
            // total and never claims a share of the leftover length.
            if (obj is Visual visual && !visual.IsVisible)
            {
                return 0;
            }
            // An unset value returns the registered default 0, which also marks the child as fixed
            // size.
            return obj.GetValue(FlexProperty);
        }

        public static void SetFlex(Control obj, double value)
        {
            obj.SetValue(FlexProperty, value);
        }

        // 添加一个非静态属性，用于在XAML中使用  
        public Orientation Orientation
        {
            get { return GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Changes to Flex or Orientation on the panel itself invalidate its own measure, arrange
        /// and render, and the AffectsParent registrations make a Flex change on a child invalidate
        /// its FlexPanel parent's layout.
        /// </summary>
        static FlexPanel()
        {
            Layoutable.AffectsArrange<FlexPanel>(FlexProperty);
            Layoutable.AffectsMeasure<FlexPanel>(FlexProperty);
            AffectsRender<FlexPanel>(FlexProperty);
            AffectsParentArrange<FlexPanel>(FlexProperty);
            AffectsParentMeasure<FlexPanel>(FlexProperty);
            Layoutable.AffectsArrange<FlexPanel>(OrientationProperty);
            Layoutable.AffectsMeasure<FlexPanel>(OrientationProperty);
            AffectsRender<FlexPanel>(OrientationProperty);
        }

        /// <summary>
        /// The result width is the sum of the children's desired widths and the height is that of
        /// the tallest child, each capped at availableSize so an overflowing row never reports more
        /// than it was offered.
        /// </summary>
        private Size MeasureHorizontal(Size availableSize)
        {
            double totalwidth = 0;
            double height = 0;
            // With needMeasureChild true, every child is first measured at the full available
            // size, so its DesiredSize is current before the split is computed.
            var rectArray = ComputeHorizontal(availableSize, true);
            for (int i = 0; i < Children.Count; i++)
            {
                Control child = Children[i];
                // A child whose desired size differs from its slot is measured again at the slot
                // size, so flexed children end up measured at their share; for example, a Flex
                // child wanting 40 wide in a 150-wide slot is re-measured with width 150.
                if (child.DesiredSize != rectArray[i].Size)
                {
                    child.Measure(rectArray[i].Size);
                }
                totalwidth += child.DesiredSize.Width;
                height = Math.Max(height, child.DesiredSize.Height);
            }
            return new Size(Math.Min(totalwidth, availableSize.Width), Math.Min(height, availableSize.Height));
        }

        /// <summary>
        /// Mirrors MeasureHorizontal with the axes swapped: heights are summed and the widest child
        /// sets the width, both capped at availableSize.
        /// </summary>
        private Size MeasureVertical(Size availableSize)
        {
            var rectArray = ComputeVertical(availableSize, true);

            double height = 0;
            double width = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                Control child = Children[i];
                if (child.DesiredSize != rectArray[i].Size)
                {
                    child.Measure(rectArray[i].Size);
                }
                height += child.DesiredSize.Height;
                width = Math.Max(width, child.DesiredSize.Width);
            }

            return new Size(Math.Min(width, availableSize.Width), Math.Min(height, availableSize.Height));
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            _log.Debug($"Begin FlexPanel MeasureOverride, name={this.Name}, availableSize={availableSize}");
            Size size;
            if (Orientation == Orientation.Horizontal)
            {
                size = MeasureHorizontal(availableSize);
            }
            else
            {
                size = MeasureVertical(availableSize);
            }
            _log.Debug($"End FlexPanel MeasureOverride, return size={size}");
            return size;
        }

        /// <summary>
        /// Passes needMeasureChild false, so the rects come from the DesiredSize values of the last
        /// measure laid into finalSize; finalSize is returned unchanged.
        /// </summary>
        protected Size ArrangeHorizontal(Size finalSize)
        {
            var rectArray = ComputeHorizontal(finalSize, false);
            for (int i = 0; i < Children.Count; i++)
            {
                // Each rect includes the child's margin, which Arrange takes off inside the slot.
                Children[i].Arrange(rectArray[i]);
            }

            return finalSize;
        }

        /// <summary>
        /// 计算每个子控件的坐标
        /// </summary>
        /// <returns></returns>
        private Rect[] ComputeHorizontal(Size allowedSize, bool needMeasureChild)
        {
            double totalflex = 0; // 总比例
            double totalwidth = 0; // 非Flex 控件总像素数
            // This first pass sums the desired widths of fixed children and the Flex values of
            // flexed children.
            foreach (Control child in Children)
            {
                if (needMeasureChild)
                {
                    child.Measure(allowedSize);
                }
                double flex = GetFlex(child);
                if (flex == 0)
                {
                    totalwidth += child.DesiredSize.Width;
                }
                else
                {
                    totalflex += flex;
                }
            }

            // The leftover width for flexed children is floored at 0 when the fixed children
            // already fill or overflow the space.
            double remainwidth = Math.Max(allowedSize.Width - totalwidth, 0); // 剩余分配的宽度
            // Both dictionaries serve as index sets, and a child in either one has left the
            // proportional split and keeps its own width.
            Dictionary<int, bool> usedControlIndex = new(); // 已经计算完毕的控件索引
            Dictionary<int, bool> controlWithFixedSize = new(); // 大小固定的控件

            // Each pass offers every remaining flexed child flex / totalflex of remainwidth, using
            // the values from the start of the pass, and takes out the children that cannot use
            // that share; their widths and Flex are subtracted before the next pass. Each pass
            // that continues adds at least one new index, so the loop runs at most one pass more
            // than there are flexed children.
            while (true)
            {
                int takenOutCount = 0; // 标记，当前圈操作了控件的数量
                double remainingWidthInPass = remainwidth;  // 剩余未分配的宽度
                double remainingFlexInPass = totalflex; // 剩余未分配的flex
                for (int i = 0; i < Children.Count; i++)
                {
                    Control child = Children[i];
                    double flex = GetFlex(child);
                    if (flex == 0)
                    {
                        continue;
                    }
                    if (usedControlIndex.ContainsKey(i) || controlWithFixedSize.ContainsKey(i))
                    {
                        continue;
                    }
                    // Example: width 300, a fixed child of desired width 50, B with Flex 1 and
                    // MinWidth 100, C with Flex 2; remainwidth is 250, and B is offered 83.3 <
                    // 100, so it is taken out. The next pass has remainwidth 150 and totalflex 2,
                    // so C gets 150, nothing is taken out, and the loop ends.
                    double allocated = flex / totalflex * remainwidth;
                    // Margins are added because the slot built later includes the child's margin,
                    // so the minimum has to cover it too.
                    double minwidth = child.MinWidth + child.Margin.Left + child.Margin.Right;
                    if (minwidth > allocated)
                    {
                        // 控件分配的宽度超过了他的限制，则不参与分配，退出计算
                        remainingWidthInPass -= minwidth;
                        remainingFlexInPass -= flex;
                        usedControlIndex[i] = true;
                        takenOutCount++;
                    }
                    // A child that is not stretched and wants less than its share keeps its
                    // desired width, and the rest of its share goes back to the other flexed
                    // children.
                    if (child.HorizontalAlignment != HorizontalAlignment.Stretch)
                    {
                        if (child.DesiredSize.Width < allocated)
                        {
                            // 控件分配的宽度超过了他的限制，则不参与分配，退出计算
                            remainingWidthInPass -= child.DesiredSize.Width;
                            remainingFlexInPass -= flex;
                            controlWithFixedSize[i] = true;
                            takenOutCount++;
                        }
                    }
                }

                remainwidth = remainingWidthInPass;
                totalflex = remainingFlexInPass;
                remainwidth = Math.Max(remainwidth, 0); // 宽度为负数不易排查问题
                if (takenOutCount == 0)
                {
                    break;
                }
            }
            // xywh carries the running X from child to child, so each slot starts where the
            // previous one ended, while Y and height are set again for every child.
            Rect xywh = new();

            Rect[] retArray = new Rect[Children.Count];

            for (int i = 0; i < Children.Count; i++)
            {
                Control child = Children[i];
                double flex = GetFlex(child);
                if (flex == 0)
                {
                    xywh = xywh.WithWidth(child.DesiredSize.Width);
                }
                else if (usedControlIndex.ContainsKey(i))
                {
                    double mindesiredwidth = child.MinWidth + child.Margin.Left + child.Margin.Right;
                    xywh = xywh.WithWidth(mindesiredwidth);
                }
                else if (controlWithFixedSize.ContainsKey(i))
                {
                    double fixedwidth = child.DesiredSize.Width;
                    xywh = xywh.WithWidth(fixedwidth);
                }
                else
                {
                    // Children still in the split share the final remainwidth in the ratio of
                    // their Flex to the final totalflex.
                    xywh = xywh.WithWidth(flex / totalflex * remainwidth);
                }
                xywh = xywh.WithY(0);
                // Across the row, a stretched child gets the full allowed height and any other
                // child its desired height; Y is then set by its vertical alignment.
                xywh = xywh.WithHeight(allowedSize.Height);
                if (child.VerticalAlignment != VerticalAlignment.Stretch)
                {
                    xywh = xywh.WithHeight(child.DesiredSize.Height);
                }
                switch (child.VerticalAlignment)
                {
                    case VerticalAlignment.Stretch:
                    case VerticalAlignment.Top:
                        xywh = xywh.WithY(0);
                        break;
                    case VerticalAlignment.Bottom:
                        // Bottom-aligned: a 20-high child in a 100-high row gets Y 80; centred it
                        // would get Y 40.
                        xywh = xywh.WithY(allowedSize.Height - xywh.Height);
                        break;
                    case VerticalAlignment.Center:
                        xywh = xywh.WithY((allowedSize.Height - xywh.Height) / 2);
                        break;
                }
                retArray[i] = xywh;
                // Advance X past this slot for the next child.
                xywh = xywh.WithX(xywh.X + xywh.Width);
            }
            return retArray;
        }

        /// <summary>
        /// Like ArrangeHorizontal: it uses the last measured DesiredSize values and returns
        /// finalSize unchanged.
        /// </summary>
        protected Size ArrangeVertical(Size finalSize)
        {
            var rectArray = ComputeVertical(finalSize, false);
            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].Arrange(rectArray[i]);
            }

            return finalSize;
        }

        /// <summary>
        /// 计算每个子控件的坐标
        /// </summary>
        /// <returns></returns>
        private Rect[] ComputeVertical(Size allowedSize, bool needMeasureChild)
        {
            // Mirrors ComputeHorizontal on the vertical axis: DesiredSize heights, MinHeight plus
            // top and bottom margins, and VerticalAlignment decide the split, and
            // HorizontalAlignment places each child across the width.
            double totalflex = 0; // 总比例
            double totalheight = 0; // 非Flex 控件总像素数
            foreach (Control child in Children)
            {
                if (needMeasureChild)
                {
                    child.Measure(allowedSize);
                }
                double flex = GetFlex(child);
                if (flex == 0)
                {
                    totalheight += child.DesiredSize.Height;
                }
                else
                {
                    totalflex += flex;
                }
            }

            // The leftover height is floored at 0 when the fixed children already fill or overflow
            // the space.
            double remainheight = Math.Max(allowedSize.Height - totalheight, 0); // 剩余分配的高度
            Dictionary<int, bool> usedControlIndex = new(); // 已经计算完毕的控件索引
            Dictionary<int, bool> controlWithFixedSize = new(); // 大小固定的控件

            // Same pass loop as the horizontal version; it ends after a pass in which no child is
            // taken out.
            while (true)
            {
                int takenOutCount = 0; // 标记，当前圈操作了控件的数量
                double remainingHeightInPass = remainheight;  // 剩余未分配的高度
                double remainingFlexInPass = totalflex; // 剩余未分配的flex
                for (int i = 0; i < Children.Count; i++)
                {
                    Control child = Children[i];
                    double flex = GetFlex(child);
                    if (flex == 0)
                    {
                        continue;
                    }
                    if (usedControlIndex.ContainsKey(i) || controlWithFixedSize.ContainsKey(i))
                    {
                        continue;
                    }
                    // The share uses the start-of-pass remainheight and totalflex, so every child
                    // in one pass is measured against the same figures.
                    double allocated = flex / totalflex * remainheight;
                    double minHeight = child.MinHeight + child.Margin.Top + child.Margin.Bottom;
                    if (minHeight > allocated)
                    {
                        // 控件分配的宽度超过了他的限制，则不参与分配，退出计算
                        remainingHeightInPass -= minHeight;
                        remainingFlexInPass -= flex;
                        usedControlIndex[i] = true;
                        takenOutCount++;
                    }
                    if (child.VerticalAlignment != VerticalAlignment.Stretch)
                    {
                        if (child.DesiredSize.Height < allocated)
                        {
                            // 控件分配的宽度超过了他的限制，则不参与分配，退出计算
                            remainingHeightInPass -= child.DesiredSize.Height;
                            remainingFlexInPass -= flex;
                            controlWithFixedSize[i] = true;
                            takenOutCount++;
                        }
                    }
                }

                remainheight = remainingHeightInPass;
                totalflex = remainingFlexInPass;
                // Flooring keeps the final shares from going negative when taken-out minimum
                // heights add up to more than was left.
                remainheight = Math.Max(remainheight, 0);

                if (takenOutCount == 0)
                {
                    break;
                }
            }
            // xywh carries the running Y from child to child, so the slots stack top to bottom,
            // while X and width are set again for every child.
            Rect xywh = new();
            Rect[] retArray = new Rect[Children.Count];
            for (int i = 0; i < Children.Count; i++)
            {
                Control child = Children[i];
                double flex = GetFlex(child);
                if (flex == 0)
                {
                    xywh = xywh.WithHeight(child.DesiredSize.Height);
                }
                else if (usedControlIndex.ContainsKey(i))
                {
                    double minHeight = child.MinHeight + child.Margin.Top + child.Margin.Bottom;
                    xywh = xywh.WithHeight(minHeight);
                }
                else if (controlWithFixedSize.ContainsKey(i))
                {
                    double fixedheight = child.DesiredSize.Height;
                    xywh = xywh.WithHeight(fixedheight);
                }
                else
                {
                    // Children still in the split share the final remainheight in the ratio of
                    // their Flex to the final totalflex.
                    xywh = xywh.WithHeight(flex / totalflex * remainheight);
                }
                xywh = xywh.WithX(0);
                // Across the column, a stretched child gets the full allowed width and any other
                // child its desired width; X is then set by its horizontal alignment.
                xywh = xywh.WithWidth(allowedSize.Width);
                if (child.HorizontalAlignment != HorizontalAlignment.Stretch)
                {
                    xywh = xywh.WithWidth(child.DesiredSize.Width);
                }
                switch (child.HorizontalAlignment)
                {
                    case HorizontalAlignment.Stretch:
                    case HorizontalAlignment.Left:
                        xywh = xywh.WithX(0);
                        break;
                    case HorizontalAlignment.Right:
                        xywh = xywh.WithX(allowedSize.Width - xywh.Width);
                        break;
                    case HorizontalAlignment.Center:
                        xywh = xywh.WithX((allowedSize.Width - xywh.Width) / 2);
                        break;
                }
                retArray[i] = xywh;
                // Advance Y past this slot for the next child.
                xywh = xywh.WithY(xywh.Y + xywh.Height);
            }

            // The rect list is only built into a string when Trace logging is on.
            if (_log.IsTraceEnabled)
            {
                StringBuilder sb = new();
                sb.Append("rectArray: ");
                foreach (Rect rect in retArray)
                {
                    sb.Append(rect.ToString());
                    sb.Append("; ");
                }
                _log.Trace(sb.ToString());
            }
            return retArray;
        }

        /// <summary>
        /// Uses the same Orientation test as MeasureOverride, so both layout passes take the same
        /// axis.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            _log.Debug($"Begin FlexPanel ArrangeOverride, name={this.Name}, finalSize={finalSize}");
            Size size;
            if (Orientation == Orientation.Horizontal)
            {
                size = ArrangeHorizontal(finalSize);
            }
            else
            {
                size = ArrangeVertical(finalSize);
            }
            _log.Debug($"End FlexPanel ArrangeOverride, return size={size}");
            return size;
        }
    }
}
