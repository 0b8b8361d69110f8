// Stand-in for Advantech.Graph.AdamTrend of the outside user-control library: a trend chart of up to
// eight pens. UpdateGraph appends one sample per pen, ClearGraph empties it. The drawing is handed to
// Advantech.Charts.TrendChart (ZedGraph).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Charts;

namespace Advantech.Graph
{
    /// <summary>How the time axis spans the samples: Total shows every sample since the last clear.</summary>
    public enum DrawType
    {
        Total
    }

    /// <summary>Time-axis labels are written horizontally.</summary>
    public enum enumHorLabOrientation
    {
        hloHorizontal
    }

    public enum enumHorLabType
    {
        /// <summary>The time axis is labelled with sample numbers.</summary>
        hltValue
    }

    public enum enumVerLabOrientation
    {
        vloVertical
    }

    public class AdamTrend : UserControl
    {
        private readonly TrendChart m_chart;
        private readonly Color[] m_penColors = new Color[]
        {
            Color.Blue, Color.Yellow, Color.Red, Color.Green, Color.Blue, Color.Plum, Color.Gray, Color.White
        };
        private float m_minY;
        private float m_maxY = 100F;
        private string m_verLabUnit = "";

        public AdamTrend()
        {
            m_chart = new TrendChart();
            m_chart.Dock = DockStyle.Fill;
            Controls.Add(m_chart);
            ApplyScale();
        }

        public DrawType DrawType { get; set; }

        public enumHorLabOrientation HorLabOrientation { get; set; }

        public enumHorLabType HorLabType { get; set; }

        public Color GridBackColor
        {
            get { return m_chart.GraphPane.Chart.Fill.Color; }
            set { m_chart.GraphPane.Chart.Fill = new ZedGraph.Fill(value); m_chart.Invalidate(); }
        }

        public Color GridColor
        {
            get { return m_chart.GraphPane.XAxis.MajorGrid.Color; }
            set
            {
                m_chart.GraphPane.XAxis.MajorGrid.Color = value;
                m_chart.GraphPane.YAxis.MajorGrid.Color = value;
                m_chart.Invalidate();
            }
        }

        public float MaximumY
        {
            get { return m_maxY; }
            set { m_maxY = value; ApplyScale(); }
        }

        public float MinimumY
        {
            get { return m_minY; }
            set { m_minY = value; ApplyScale(); }
        }

        /// <summary>Value-axis labels are stacked vertically beside the axis.</summary>
        public enumVerLabOrientation VerLabOrientation { get; set; }

        /// <summary>Unit written beside the value axis.</summary>
        public string VerLabUnit
        {
            get { return m_verLabUnit; }
            set { m_verLabUnit = value ?? ""; ApplyScale(); }
        }

        /// <summary>Registration text the designer stores with the control; kept, not checked.</summary>
        [DefaultValue("")]
        public string Registration { get; set; } = "";

        public Color Pen0Color { get { return m_penColors[0]; } set { SetPen(0, value); } }
        public Color Pen1Color { get { return m_penColors[1]; } set { SetPen(1, value); } }
        public Color Pen2Color { get { return m_penColors[2]; } set { SetPen(2, value); } }
        public Color Pen3Color { get { return m_penColors[3]; } set { SetPen(3, value); } }
        public Color Pen4Color { get { return m_penColors[4]; } set { SetPen(4, value); } }
        public Color Pen5Color { get { return m_penColors[5]; } set { SetPen(5, value); } }
        public Color Pen6Color { get { return m_penColors[6]; } set { SetPen(6, value); } }
        public Color Pen7Color { get { return m_penColors[7]; } set { SetPen(7, value); } }

        /// <summary>Appends one sample per pen: values[i] is drawn with pen i (at most eight pens).</summary>
        public void UpdateGraph(float[] values)
        {
            if (values == null) return;
            int n = System.Math.Min(values.Length, m_penColors.Length);
            float[] samples = new float[n];
            System.Array.Copy(values, samples, n);
            m_chart.AddSamples(samples, m_penColors);
        }

        /// <summary>Removes every sample drawn so far.</summary>
        public void ClearGraph()
        {
            m_chart.ClearSamples();
        }

        private void SetPen(int index, Color color)
        {
            m_penColors[index] = color;
            m_chart.SetPenColors(m_penColors);
        }

        private void ApplyScale()
        {
            ZedGraph.GraphPane pane = m_chart.GraphPane;
            pane.YAxis.Scale.Min = m_minY;
            pane.YAxis.Scale.Max = m_maxY;
            pane.YAxis.Title.Text = m_verLabUnit;
            pane.YAxis.Title.IsVisible = m_verLabUnit.Length > 0;
            pane.XAxis.Scale.Min = 0;
            m_chart.AxisChange();
            m_chart.Invalidate();
        }
    }
}
