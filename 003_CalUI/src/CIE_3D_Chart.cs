using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Cal.CalIO;
using CalMAN_Workflow;
using SharpGL;

namespace CalUI
{
    /// <summary>
    /// The 3D CIE chart: the scene (floor and axes), the measured points as crosses and the targets as
    /// squares, placed by the chart view model's X, Y and Z properties and seen from the camera of the
    /// window's camera property. The scene is drawn through OpenGL calls and shown in perspective.
    /// </summary>
    public class CIE_3D_Chart : UserControl
    {
        /// <summary>
        /// Looked up once by name. It is null if MeasureDataPoint has no public PC_Color, and it is
        /// passed to every series as the colour property.
        /// </summary>
        private static readonly PropertyInfo ColorProp = typeof(MeasureDataPoint).GetProperty("PC_Color");

        private readonly List<_3D_Series> MeasuredSeries = new List<_3D_Series>();
        private readonly List<_3D_Series> TargetSeries = new List<_3D_Series>();
        private CIE_3D_ChartWindow ChartWindow;

        public CIE_3D_Chart()
        {
            Background = Brushes.White;
            ClipToBounds = true;
            DataContextChanged += CIE_3D_Chart_DataContextChanged;
        }

        private CIE_3D_ChartVM ChartVM
        {
            get { return ChartWindow == null ? null : ChartWindow.CurrentChartVM as CIE_3D_ChartVM; }
        }

        /// <summary>
        /// ChartVM is read through ChartWindow, so the handlers must come off the old view model
        /// and camera before ChartWindow is replaced. Otherwise the old ones keep redrawing this
        /// chart. Removing a handler that is not attached does nothing.
        /// </summary>
        private void CIE_3D_Chart_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ChartVM != null)
                ChartVM.PropertyChanged -= Chart_PropertyChanged;
            if (ChartWindow != null && ChartWindow.CameraProp != null)
            {
                ChartWindow.CameraProp.PropertyChanged -= Chart_PropertyChanged;
                ChartWindow.CameraProp.Orientation.PropertyChanged -= Chart_PropertyChanged;
            }

            ChartWindow = e.NewValue as CIE_3D_ChartWindow;

            if (ChartVM != null)
                ChartVM.PropertyChanged += Chart_PropertyChanged;
            if (ChartWindow != null && ChartWindow.CameraProp != null)
            {
                ChartWindow.CameraProp.PropertyChanged += Chart_PropertyChanged;
                ChartWindow.CameraProp.Orientation.PropertyChanged += Chart_PropertyChanged;
            }
            ResetSeries();
        }

        private void Chart_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null name is treated as empty, so it only redraws.
            string name = e.PropertyName ?? "";
            // Binding lists, any "_Prop" property or the CIE info rebuild the series. Every other
            // change, camera moves included, only redraws.
            if (name == "MeasuredBindings" || name == "TargetBindings" || name.EndsWith("_Prop") || name == "CurrentCIEInfo")
                ResetSeries();
            else
                InvalidateVisual();
        }

        private void ResetSeries()
        {
            // With no view model every argument is null, so both lists are emptied.
            SetSeries(MeasuredSeries, _3D_Series_Plot_Glyphs.MeasuredGlyph, ChartVM == null ? null : ChartVM.MeasuredBindings,
                ChartVM == null ? null : ChartVM.X_Prop, ChartVM == null ? null : ChartVM.Y_Prop, ChartVM == null ? null : ChartVM.Z_Prop);
            SetSeries(TargetSeries, _3D_Series_Plot_Glyphs.TargetGlyph, ChartVM == null ? null : ChartVM.TargetBindings,
                ChartVM == null ? null : ChartVM.Target_X_Prop, ChartVM == null ? null : ChartVM.Target_Y_Prop, ChartVM == null ? null : ChartVM.Target_Z_Prop);
            InvalidateVisual();
        }

        private void SetSeries(List<_3D_Series> seriesList, _3D_Series_Plot_Glyphs glyph, List<SeriesBindingInfo> bindings, PropertyInfo x, PropertyInfo y, PropertyInfo z)
        {
            // Old series are unbound first so they stop following their collections. Null
            // bindings, or a null X, Y or Z property, leave the list empty.
            foreach (_3D_Series old in seriesList)
            {
                BindingOperations.ClearBinding(old, _3D_Series.ItemsSourceProperty);
                old.ClearSeriesBindings();
            }
            seriesList.Clear();
            if (bindings == null || x == null || y == null || z == null)
                return;

            // ChartVM is not null here, since the bindings are null without it. The margin is a
            // hundredth of the XY range: a range of 0.8 gives 0.008.
            double margin = ChartVM.CurrentCIEInfo.XY_Axis_Range / 100.0;
            foreach (SeriesBindingInfo info in bindings)
            {
                Binding binding = Util.GetBinding(info);
                // A binding the helper cannot build is skipped rather than shown as an empty
                // series.
                if (binding == null)
                    continue;
                _3D_Series series = new _3D_Series(glyph);
                BindingOperations.SetBinding(series, _3D_Series.ItemsSourceProperty, binding);
                series.SetNewBindingVals(x, y, z, ColorProp, margin);
                seriesList.Add(series);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            double width = ActualWidth, height = ActualHeight;
            // The background is painted before the early return, so an empty or unsized chart
            // still fills its area.
            drawingContext.DrawRectangle(Background, null, new Rect(0, 0, width, height));
            if (ChartVM == null || ChartWindow.CameraProp == null || width <= 0 || height <= 0)
                return;

            // A new object each render gathers the primitives read back from gl.Primitives below;
            // nothing is kept between renders. Later primitives paint over earlier ones, so the
            // points land over the floor and axes.
            OpenGL gl = new OpenGL();
            CIE_Type_Config info = ChartVM.CurrentCIEInfo;
            _3D_Chart_Scene.DrawScene(gl, info);
            _3D_Chart_Scene.DrawAxis(gl, info);
            foreach (_3D_Series series in MeasuredSeries)
                foreach (Base3D_DataPoint point in series.DataPoints)
                    point.Draw(gl);
            foreach (_3D_Series series in TargetSeries)
                foreach (Base3D_DataPoint point in series.DataPoints)
                    point.Draw(gl);

            Point3D center = ChartWindow.CameraProp.CameraPoint;
            Vector3 upDir;
            Point3D eye = CameraFromPoint.UpdateCameraFromScrollers(center, ChartWindow.CameraProp.Orientation, out upDir);
            Projection view = new Projection(eye, center, upDir, width, height);

            foreach (GLPrimitive primitive in gl.Primitives)
            {
                // Quads take four vertices, and every other mode is read as line pairs. A trailing
                // incomplete group is dropped: 7 quad vertices draw one quad.
                int step = primitive.Mode == OpenGL.GL_QUADS ? 4 : 2;
                for (int i = 0; i + step <= primitive.Vertices.Count; i += step)
                {
                    GLVertex first = primitive.Vertices[i];
                    // The first vertex's colour fills the whole quad or line. Components are 0..1
                    // scaled to bytes and truncated: 0.5 gives 127.
                    Brush brush = new SolidColorBrush(Color.FromRgb((byte)(first.Red * 255), (byte)(first.Green * 255), (byte)(first.Blue * 255)));
                    if (primitive.Mode == OpenGL.GL_QUADS)
                    {
                        StreamGeometry quad = new StreamGeometry();
                        using (StreamGeometryContext ctx = quad.Open())
                        {
                            // A quad whose first corner is behind the eye is not drawn at all.
                            // Later corners behind the eye are left out, so the quad is drawn with
                            // fewer points.
                            Point? start = view.Project(first);
                            if (start == null)
                                continue;
                            ctx.BeginFigure(start.Value, true, true);
                            for (int k = 1; k < 4; k++)
                            {
                                Point? corner = view.Project(primitive.Vertices[i + k]);
                                if (corner != null)
                                    ctx.LineTo(corner.Value, true, false);
                            }
                        }
                        drawingContext.DrawGeometry(brush, null, quad);
                    }
                    else
                    {
                        Point? a = view.Project(first), b = view.Project(primitive.Vertices[i + 1]);
                        // A line is drawn only when both ends are in front of the eye; it is not
                        // clipped.
                        if (a != null && b != null)
                            drawingContext.DrawLine(new Pen(brush, 1), a.Value, b.Value);
                    }
                }
            }

            Typeface face = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            // Each axis label sits at the far end of its axis, for example X at (XY range, 0, 0).
            Label(drawingContext, view, info.X_AxisLabel, new GLVertex(info.XY_Axis_Range, 0, 0, 0, 0, 0), face, pixelsPerDip);
            Label(drawingContext, view, info.Y_AxisLabel, new GLVertex(0, info.XY_Axis_Range, 0, 0, 0, 0), face, pixelsPerDip);
            Label(drawingContext, view, info.Z_AxisLabel, new GLVertex(0, 0, info.Z_Axis_Range, 0, 0, 0), face, pixelsPerDip);
        }

        private void Label(DrawingContext drawingContext, Projection view, string text, GLVertex at, Typeface face, double pixelsPerDip)
        {
            Point? point = view.Project(at);
            if (point != null && !string.IsNullOrEmpty(text))
                drawingContext.DrawText(new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, face, 11, Brushes.Black, pixelsPerDip), point.Value);
        }

        /// <summary>
        /// A perspective view from the eye towards the centre, with the given up direction.
        /// </summary>
        private class Projection
        {
            /// <summary>
            /// The camera basis vectors are held as three-element arrays.
            /// </summary>
            private readonly double[] Eye, Right, Up, Forward;
            private readonly double Width, Height, Focal;

            public Projection(Point3D eye, Point3D center, Vector3 up, double width, double height)
            {
                Eye = new[] { eye.X, eye.Y, eye.Z };
                Forward = Normalize(new[] { center.X - eye.X, center.Y - eye.Y, center.Z - eye.Z });
                // Right is forward × up, then Up is right × forward, so the basis stays orthogonal
                // even when the given up is not perpendicular to the view. If up is parallel to
                // forward, Right and Up are zero and every point projects to the centre.
                Right = Normalize(Cross(Forward, new[] { up.X, up.Y, up.Z }));
                Up = Cross(Right, Forward);
                Width = width;
                Height = height;
                // The focal length is the shorter side, so a point whose sideways offset is half
                // its depth lands at that side's edge: at 800×600 the focal length is 600, and 0.5
                // × 600 is 300 px from the centre.
                Focal = Math.Min(width, height);
            }

            public Point? Project(GLVertex v)
            {
                double[] d = { v.X - Eye[0], v.Y - Eye[1], v.Z - Eye[2] };
                double depth = Dot(d, Forward);
                // Points on or behind the eye plane have no projection; this also keeps depth off
                // zero in the division.
                if (depth <= 1e-9)
                    return null;
                // Screen y grows downward, hence the minus for the up component.
                return new Point(Width / 2 + Focal * Dot(d, Right) / depth, Height / 2 - Focal * Dot(d, Up) / depth);
            }

            private static double Dot(double[] a, double[] b)
            {
                return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
            }

            private static double[] Cross(double[] a, double[] b)
            {
                return new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
            }

            private static double[] Normalize(double[] a)
            {
                double length = Math.Sqrt(Dot(a, a));
                // A zero vector is returned as is instead of dividing by zero.
                return length == 0 ? a : new[] { a[0] / length, a[1] / length, a[2] / length };
            }
        }
    }
}
