// Stand-in for Microcharts: charts keep their entries and settings; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts
{
    public class ChartEntry
    {
        public ChartEntry(float value) { Value = value; }

        public float Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; } = SKColors.Black;
    }

    public abstract class Chart
    {
        IEnumerable<ChartEntry> entries = Enumerable.Empty<ChartEntry>();

        public IEnumerable<ChartEntry> Entries
        {
            get => entries;
            set => entries = value ?? Enumerable.Empty<ChartEntry>();
        }

        public float LabelTextSize { get; set; } = 16;
    }

    public enum LineMode { None, Spline, Straight }

    public enum PointMode { None, Circle, Square }

    public class LineChart : Chart
    {
        public float LineSize { get; set; } = 3;
        public LineMode LineMode { get; set; } = LineMode.Spline;
        public PointMode PointMode { get; set; } = PointMode.Circle;
    }
}
