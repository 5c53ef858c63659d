using System;
using System.ComponentModel;
using System.Reflection;
using Cal.CalIO;
using SharpGL;

namespace CalUI
{
    /// <summary>
    /// A measured point placed in 3D: its X, Y and Z are the values of three properties of the point, its
    /// colour that of a fourth, and Margin is the half-size of the glyph drawn for it. The values are read
    /// again whenever the point changes.
    /// </summary>
    public abstract class Base3D_DataPoint : IDisposable
    {
        private readonly MeasureDataPoint Item;
        private readonly PropertyInfo XProp, YProp, ZProp, ColorProp;

        protected Base3D_DataPoint(MeasureDataPoint item, PropertyInfo xProp, PropertyInfo yProp, PropertyInfo zProp, PropertyInfo colorProp, double margin)
        {
            Item = item;
            XProp = xProp;
            YProp = yProp;
            ZProp = zProp;
            ColorProp = colorProp;
            Margin = margin;
            Item.PropertyChanged += Item_PropertyChanged;
            ReadValues();
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public float Red { get; private set; }

        public float Green { get; private set; }

        public float Blue { get; private set; }

        public double Margin { get; set; }

        /// <summary>
        /// Draws the point's glyph.
        /// </summary>
        public abstract void Draw(OpenGL gl);

        /// <summary>
        /// A line between two offsets from the point, in the point's colour.
        /// </summary>
        protected void Line(OpenGL gl, double dx1, double dy1, double dz1, double dx2, double dy2, double dz2)
        {
            gl.Color(Red, Green, Blue);
            gl.Vertex(X + dx1, Y + dy1, Z + dz1);
            gl.Vertex(X + dx2, Y + dy2, Z + dz2);
        }

        private void ReadValues()
        {
            X = ToDouble(XProp.GetValue(Item, null));
            Y = ToDouble(YProp.GetValue(Item, null));
            Z = ToDouble(ZProp.GetValue(Item, null));
            object color = ColorProp.GetValue(Item, null);
            if (color is System.Drawing.Color)
            {
                System.Drawing.Color c = (System.Drawing.Color)color;
                Red = c.R / 255F;
                Green = c.G / 255F;
                Blue = c.B / 255F;
            }
            else if (color is System.Windows.Media.Color)
            {
                System.Windows.Media.Color c = (System.Windows.Media.Color)color;
                Red = c.R / 255F;
                Green = c.G / 255F;
                Blue = c.B / 255F;
            }
        }

        private static double ToDouble(object value)
        {
            return value == null ? double.NaN : Convert.ToDouble(value);
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ReadValues();
        }

        public void Dispose()
        {
            Item.PropertyChanged -= Item_PropertyChanged;
        }
    }
}
