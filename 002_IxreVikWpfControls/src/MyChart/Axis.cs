/*
 * Maps one chart axis between data values and pixel offsets along it. SetMinMaxValue widens the
 * MinValue–MaxValue range to cover each value fed to it, clamped by the optional limits.
 * ComputeRate then derives Rate, the pixels per data unit, from that range, the total pixel length
 * and both paddings. GetPixel and GetData read Rate, so they give usable results only after
 * ComputeRate has run. GetLableSmallLen picks a tick spacing from the same range.
 */
using System;

using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Layout;
using Avalonia.Media;

namespace IxreVik.WpfControls.MyChart
{
    public class Axis
    {
        public double MinValue { get; set; }

        public double? MinValueLimit { get; set; }

        public double MaxValue { get; set; }
        public double? MaxValueLimit { get; set; }
        public Brush Color { get; set; } = Helper.SolidColorBrush_Gray;
        public double PaddingSmallSide { get; set; }
        public double PaddingBigSide { get; set; }

        public bool NeedDraw { get; set; } = true;

        /// <summary>
        /// 返回值为真时，标示Rate发生改变
        /// </summary>
        public bool ComputeRate()
        {
            var lastRate = Rate;
            // Pixels per data unit over the length left after both paddings: length 500, paddings
            // 20 and 30, range 0 to 90 gives 450 / 90 = 5.
            Rate = (TotalPixelLengh - PaddingSmallSide - PaddingBigSide) / (MaxValue - MinValue);

            // 判断浮点数等于
            if (Rate != lastRate)
                return true;

            return false;
        }

        public double TotalPixelLengh { get; set; }


        public double Rate { get; set; }
        public double GetPixel(double value)
        {
            // With that example, value 10 maps to 10 * 5 + 20 = 70; GetData inverts it, (70 - 20)
            // / 5 + 0 = 10.
            return (value - MinValue) * Rate + PaddingSmallSide;
        }

        public double GetData(double pixel)
        {
            return (pixel - PaddingSmallSide) / Rate + MinValue;
        }

        private int GetNumberRank(double num)
        {
            // Power-of-ten exponent of the magnitude, e.g. 350 gives 2 and 0.05 gives -2.
            return (int)Math.Floor(Math.Log10(Math.Abs(num)));
        }
        public double GetLableSmallLen()
        {
            var span = this.MaxValue - this.MinValue;
            var rank = GetNumberRank(span);

            var step1 = Math.Pow(10, rank);
            var ratio = span / step1;
            // Span 350: step 100, ratio 3.5, spacing 100; span 900 gives 400; span 50 gives 20.
            if (ratio > 8)
            {
                return 4 * step1;
            }
            else if (ratio > 4)
            {
                return 2 * step1;
            }
            else if (ratio > 2)
            {
                return 1 * step1;
            }
            else
            {
                return 0.5 * step1;
            }
        }

        internal void SetMinMaxValue(double x)
        {
            // The range only grows from its current values, so bounds set beforehand (0 by
            // default) stay inside it; the limits then cap it.
            MinValue = Math.Min(MinValue, x);
            MaxValue = Math.Max(MaxValue, x);

            if (this.MinValueLimit != null)
            {
                MinValue = Math.Max(MinValue, this.MinValueLimit.Value);
            }
            if (this.MaxValueLimit != null)
            {
                MaxValue = Math.Min(MaxValue, this.MaxValueLimit.Value);
            }
        }
    }
}
