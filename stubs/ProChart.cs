// Plain stand-in for the ProChart chart library (namespace CP.ProChart): a pie chart keeps the
// values and colours it is given; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace CP.ProChart
{
    public class ChartData1D
    {
        List<float> values = new List<float>();

        public int length { get { return values.Count; } }

        public float this[int index]
        {
            get { return values[index]; }
            set
            {
                while (values.Count <= index) values.Add(0);
                values[index] = value;
            }
        }
    }

    public class PieChart : MonoBehaviour
    {
        public float[] values = new float[0];
        public Dictionary<int, Color> colors = new Dictionary<int, Color>();
        public Dictionary<int, Color> selectedColors = new Dictionary<int, Color>();

        public void SetValues(ref ChartData1D data)
        {
            values = new float[data.length];
            for (int i = 0; i < values.Length; i++) values[i] = data[i];
        }

        public void SetColor(int index, Color color, Color gradientColor) { colors[index] = color; }

        public void SetSelectedColor(int index, Color color, Color gradientColor) { selectedColors[index] = color; }
    }
}
