// Stand-in for the chart part (Advantech.Charts) of the outside user-control library: a line chart
// of sampled values, one curve per pen, drawn by the ZedGraph package. Advantech.Graph.AdamTrend
// shows one of these.
using System.Collections.Generic;
using System.Drawing;
using ZedGraph;

namespace Advantech.Charts
{
    public class TrendChart : ZedGraphControl
    {
        private readonly List<PointPairList> m_series = new List<PointPairList>();
        private int m_sampleCount;

        public TrendChart()
        {
            GraphPane pane = GraphPane;
            pane.Title.IsVisible = false;
            pane.Legend.IsVisible = false;
            pane.XAxis.Title.IsVisible = false;
            pane.XAxis.MajorGrid.IsVisible = true;
            pane.YAxis.MajorGrid.IsVisible = true;
            IsShowContextMenu = false;
        }

        /// <summary>Appends one sample to each series; value i goes to series i in the given pen color.</summary>
        public void AddSamples(float[] values, IList<Color> penColors)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (i >= m_series.Count)
                {
                    PointPairList list = new PointPairList();
                    m_series.Add(list);
                    LineItem curve = GraphPane.AddCurve("", list, penColors[i % penColors.Count], SymbolType.None);
                    curve.Line.Width = 1.5F;
                }
                m_series[i].Add(m_sampleCount, values[i]);
            }
            m_sampleCount++;
            GraphPane.XAxis.Scale.Max = System.Math.Max(1, m_sampleCount - 1);
            AxisChange();
            Invalidate();
        }

        /// <summary>Sets the colors of the curves already drawn.</summary>
        public void SetPenColors(IList<Color> penColors)
        {
            for (int i = 0; i < GraphPane.CurveList.Count; i++)
                GraphPane.CurveList[i].Color = penColors[i % penColors.Count];
            Invalidate();
        }

        /// <summary>Removes all samples.</summary>
        public void ClearSamples()
        {
            foreach (PointPairList list in m_series)
                list.Clear();
            m_sampleCount = 0;
            GraphPane.XAxis.Scale.Max = 1;
            AxisChange();
            Invalidate();
        }
    }
}
