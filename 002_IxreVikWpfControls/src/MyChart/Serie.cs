/*
 * Holds one named series, its Y values keyed by X in a Dictionary.
 */
using System.Collections.Generic;

using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Media;

namespace IxreVik.WpfControls.MyChart
{
    public class Serie
    {
        public string? Name { get; set; }
        public Dictionary<double, double>? Data { get; set; }
    }
}
