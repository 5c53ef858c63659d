/*
 * Turns MeasureDataPoint items into 3D plot points. For each item it creates a Measured_3D_Point
 * or a Target_3D_Point, chosen by the glyph type fixed at construction, and passes the X, Y, Z and
 * colour PropertyInfo selectors and the margin. The list is rebuilt when ItemsSource is replaced,
 * when the source raises CollectionChanged, or when a selector changes. While any selector is null
 * the list is only emptied, and every old point is disposed first. Margin changes update the
 * existing points in place without a rebuild.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

using Cal.CalIO;
using System.Reflection;

namespace CalUI
{
  public class _3D_Series : DependencyObject
  {
    #region Private Members
    private _3D_Series_Plot_Glyphs GlyphType;
    #endregion

    /// <summary>
    /// Rebuilds clear and refill this same list instance rather than replacing it.
    /// </summary>
    public List<Base3D_DataPoint> DataPoints
    {
      get
      {
        return _DataPoints;
      }
    }
    #region DataPoints

    private List<Base3D_DataPoint> _DataPoints = new List<Base3D_DataPoint>();

    public _3D_Series(_3D_Series_Plot_Glyphs glyphType)
    {
      this.GlyphType = glyphType;
    }
    #endregion

    #region Item List Property Stuff

    public IEnumerable<MeasureDataPoint> ItemsSource
    {
      get { return (IEnumerable<MeasureDataPoint>)GetValue(ItemsSourceProperty); }
      set { SetValue(ItemsSourceProperty, value); }
    }

    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register("ItemsSource", typeof(IEnumerable<MeasureDataPoint>), typeof(_3D_Series), new PropertyMetadata(new PropertyChangedCallback(UpdateListSource)));

    /// <summary>
    /// The CollectionChanged subscription moves from the old source to the new one, so only the
    /// current source triggers rebuilds. A source that does not notify is re-read only when it is
    /// replaced.
    /// </summary>
    private static void UpdateListSource(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      _3D_Series series = obj as _3D_Series;
      if (series != null)
      {
        // unhook the collection changed event from the old source
        // and hook it to the new source
        IEnumerable<MeasureDataPoint> oldSource = e.OldValue as IEnumerable<MeasureDataPoint>;
        IEnumerable<MeasureDataPoint> newSource = e.NewValue as IEnumerable<MeasureDataPoint>;
        if (oldSource is System.Collections.Specialized.INotifyCollectionChanged)
        {
          (oldSource as INotifyCollectionChanged).CollectionChanged -= series.ItemsSourceCollectionChanged;
        }
        if (newSource is System.Collections.Specialized.INotifyCollectionChanged)
        {
          (newSource as INotifyCollectionChanged).CollectionChanged += series.ItemsSourceCollectionChanged;
        }
      }

      series.BuildList();
    }

    private void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      this.BuildList();
    }

    public PropertyInfo XProp
    {
      get
      {
        return _XProp;
      }
      set
      {
        // A value is kept only if it differs and is reflected from MeasureDataPoint. Any other
        // value is ignored and no rebuild happens.
        if ((_XProp != value) && (value.ReflectedType == typeof(MeasureDataPoint)))
        {
          _XProp = value;
          BuildList();
        }
      }
    }
    private PropertyInfo _XProp;

    public PropertyInfo YProp
    {
      get
      {
        return _YProp;
      }
      set
      {
        if ((_YProp != value) && (value.ReflectedType == typeof(MeasureDataPoint)))
        {
          _YProp = value;
          BuildList();
        }
      }
    }
    private PropertyInfo _YProp;

    public PropertyInfo ZProp
    {
      get
      {
        return _ZProp;
      }
      set
      {
        if ((_ZProp != value) && (value.ReflectedType == typeof(MeasureDataPoint)))
        {
          _ZProp = value;
          BuildList();
        }
      }
    }
    private PropertyInfo _ZProp;

    public PropertyInfo ColorProp
    {
      get
      {
        return _ColorProp;
      }
      set
      {
        if ((_ColorProp != value) && (value.ReflectedType == typeof(MeasureDataPoint)))
        {
          _ColorProp = value;
          BuildList();
        }
      }
    }
    private PropertyInfo _ColorProp;

    private double _Margin;
    /// <summary>
    /// Only existing points are updated, through UpdateMargin. Points created later take the margin
    /// in BuildList.
    /// </summary>
    public double Margin
    {
      get
      {
        return _Margin;
      }
      set
      {
        if (_Margin != value)
        {
          _Margin = value;
          UpdateMargin();
        }
      }
    }
    #endregion

    /// <summary>
    /// Writes the fields directly, so the setters' per-property rebuilds and ReflectedType checks
    /// are bypassed, and one rebuild covers all five values. The margin is set before the build, so
    /// new points receive it.
    /// </summary>
    public void SetNewBindingVals(PropertyInfo xProp, PropertyInfo yProp, PropertyInfo zProp, PropertyInfo colorProp, double margin)
    {
      this._XProp = xProp;
      this._YProp = yProp;
      this._ZProp = zProp;
      this._ColorProp = colorProp;
      this._Margin = margin;

      this.BuildList();
    }

    /// <summary>
    /// With the selectors null, BuildList only clears and disposes the points. The margin goes back
    /// to 1.
    /// </summary>
    public void ClearSeriesBindings()
    {
      this._XProp = null;
      this._YProp = null;
      this._ZProp = null;
      this._ColorProp = null;
      this._Margin = 1;
      this.BuildList();
    }

    #region private Methods

    private void BuildList()
    {
      if ((XProp == null) ||
          (YProp == null) ||
          (ZProp == null) ||
          (ColorProp == null))
      {
        ClearAndDisposeDataPoints();
        return;
      }

      // The old points are disposed before new ones are added, so none outlive a rebuild.
      ClearAndDisposeDataPoints();
      if (this.ItemsSource != null)
      {
        foreach (MeasureDataPoint item in this.ItemsSource)
        {
          // Glyph types other than these two add no points.
          switch (GlyphType)
          {
            case _3D_Series_Plot_Glyphs.MeasuredGlyph:
              DataPoints.Add(new Measured_3D_Point(item, XProp, YProp, ZProp, ColorProp, Margin));
              break;
            case _3D_Series_Plot_Glyphs.TargetGlyph:
              DataPoints.Add(new Target_3D_Point(item, XProp, YProp, ZProp, ColorProp, Margin));
              break;
          }
        }
      }
    }

    /// <summary>
    /// Each point is disposed before the list is emptied, so none are dropped undisposed.
    /// </summary>
    private void ClearAndDisposeDataPoints()
    {
      foreach (Base3D_DataPoint point in DataPoints)
      {
        point.Dispose();
      }
      DataPoints.Clear();
    }

    private void UpdateMargin()
    {
      foreach (Base3D_DataPoint point in DataPoints)
      {
        point.Margin = this.Margin;
      }
    }

    #endregion
  }
}
