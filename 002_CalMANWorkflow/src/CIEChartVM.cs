/*
 * Drives a two-dimensional chromaticity chart for the xy, uv and ab subtypes. The window's
 * selected subtype picks the coordinate system and default axis ranges, and the same choice
 * decides which target, measured and interactive series are built and which blackbody and gamut
 * outline tables are published. The coloured background is rendered on a BackgroundWorker into a
 * back buffer, then handed to BackgroundImage when the worker completes. Axis, subtype, toggle,
 * gamut and zoom changes do not redraw here; they raise NewBackgroundRequest, and the redraw is
 * left to whoever handles that event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using CalBinding;
using Cal.CalIO;

namespace CalMAN_Workflow
{
  public class CIEChartVM : BaseInteractiveChartVM
  {
    /// <summary>
    /// Raised whenever the background may be out of date. Within this class only the constructor
    /// calls DrawBackground; none of the code that raises this event does.
    /// </summary>
    public event EventHandler NewBackgroundRequest;


    public CIE_ChartWindow WindowData
    {
      get
      {
        return ChartWindow as CIE_ChartWindow;
      }
    }

    /// <summary>
    /// Written on the worker thread in CIE_ImageWorker_DoWork and copied into BackgroundImage on
    /// completion. It is null for the ab subtype.
    /// </summary>
    public Bitmap _BackgroundImageBackBuffer;
    public int CurrentBackgroundSize { get; set; }
    public BackgroundWorker CIE_ImageWorker;



    /// <summary>
    /// The worker handlers are attached before DrawBackground starts the first render.
    /// ResetChartOutlines runs last, so the overlays match the current checkbox state.
    /// </summary>
    public CIEChartVM(CIE_ChartWindow ownerWindow, ChildWindowBaseVM windowContext)
      : base(ownerWindow, windowContext)
    {
      CIE_ImageWorker = new BackgroundWorker();

      _CurrentCIEInfo = new CIEInfo(CIEtypes_3D.xy);

      this.WindowData.CIEBackground.PropertyChanged += CIEBackground_PropertyChanged;
      this.WindowData.SubTypeProps.PropertyChanged += Gamut_SubTypeProps_PropertyChanged;
      this.WindowData.Outline.PropertyChanged += Outline_PropertyChanged;
      // The blackbody toggle shares the outline handler because ResetChartOutlines rebuilds both
      // the locus and the outline tables.
      this.WindowData.Blackbody.PropertyChanged += Outline_PropertyChanged;

      this.WindowData.AxisProp.X.PropertyChanged += AxisProp_PropertyChanged;
      this.WindowData.AxisProp.Y.PropertyChanged += AxisProp_PropertyChanged;
      SetGamutType();
      SetMeasured();
      SetTargets();

      CIE_ImageWorker.DoWork += new DoWorkEventHandler(CIE_ImageWorker_DoWork);
      CIE_ImageWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CIE_ImageWorker_RunWorkerCompleted);

      // A change of the context's gamut coordinates now reaches CurrentGamutChagned and raises a
      // background request; ClearGamutBinding removes this link.
      this.SetBinding(CurrentGamutProperty, new Binding("ChildCalContext.Options.GamutCoordinates") { Source = windowContext });

      DrawBackground();
      ResetChartOutlines();

    }
    void Outline_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "EffectiveCheck")
      {
        ResetChartOutlines();
      }
    }

    /// <summary>
    /// SetZoom holds this lock while it rewrites the bounds, and the worker holds it while reading
    /// them, so a render never sees a half-applied zoom.
    /// </summary>
    private readonly object AxisDrawLock = new object();

    /// <summary>
    /// Only Min and Max changes made from outside this class count. While IsChangingScale is set,
    /// the method rewriting the bounds raises at most one request itself.
    /// </summary>
    void AxisProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Min" || e.PropertyName == "Max")
      {
        if (!IsChangingScale)
        {
          this.OnNewBackgroundRequest();
        }
      }
    }

    private bool IsChangingScale = false;

    /// <summary>
    /// A change to null is ignored, so clearing the gamut does not request a redraw.
    /// </summary>
    private static void CurrentGamutChagned(SimpleDependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
    {
      if (propertyOwner is CIEChartVM && e.NewValue != null)
      {
        (propertyOwner as CIEChartVM).OnNewBackgroundRequest();        
      }
    }

    static SimpleDependencyProperty CurrentGamutProperty = SimpleDependencyProperty.Register("currentGamut", typeof(CalGamut), typeof(CIEChartVM), new CalBinding.PropertyChangedCallback(CurrentGamutChagned));

    void Gamut_SubTypeProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedSubType")
      {
        SetGamutType();
      }
    }

    public void ClearGamutBinding()
    {
      BindingOperations.ClearBinding(this, CurrentGamutProperty);
    }

    protected override AxisType GetXAxisType()
    {
      return AxisType.Range;
    }

    /// <summary>
    /// The axes are reset only when they are not in manual mode: -ScaleSize..ScaleSize for ab,
    /// 0..ScaleSize otherwise. IsChangingScale mutes the four per-bound events, and one request is
    /// raised at the end in every case, manual mode included.
    /// </summary>
    private void SetGamutType()
    {      
      switch (this.WindowData.SubTypeProps.SelectedSubType)
      {
        case ChartSubType.UV:
          this.CurrentCIEInfo = new CIEInfo(CIEtypes_3D.uv);
          break;
        case ChartSubType.AB:
          this.CurrentCIEInfo = new CIEInfo(CIEtypes_3D.ab);
          break;
        case ChartSubType.XY:
        default:
          this.CurrentCIEInfo = new CIEInfo(CIEtypes_3D.xy);
          break;
      }
      IsChangingScale = true;
      if (WindowData.AxisProp.CurrentMode != AxisMode.Manual)
      {
        if(CurrentCIEInfo.CurrentCIEtype == CIEtypes_3D.ab)
        {
          WindowData.AxisProp.X.Min = -CurrentCIEInfo.ScaleSize;
          WindowData.AxisProp.Y.Min = -CurrentCIEInfo.ScaleSize;
        }
        else
        {
          this.WindowData.AxisProp.X.Min = 0;
          this.WindowData.AxisProp.Y.Min = 0;
        }

        this.WindowData.AxisProp.X.Max = CurrentCIEInfo.ScaleSize;
        this.WindowData.AxisProp.Y.Max = CurrentCIEInfo.ScaleSize;

      }
      IsChangingScale = false;  

     
      this.OnNewBackgroundRequest();      
    }

    void CIEBackground_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "EffectiveCheck")
      {        
        OnNewBackgroundRequest();
      }
    }

    /// <summary>
    /// The path names the property for the horizontal value and the expression selects the vertical
    /// one; for example, UV plots Target_u against Target_v. Any subtype other than UV or XY uses
    /// a/b. The SinglePoint checkbox is passed as the interactive flag.
    /// </summary>
    public override void SetTargets()
    {
      System.Linq.Expressions.Expression<Func<MeasureDataPoint, double>> TargetExpression = null;
      string bindinPath = "";

      bool Is_Interactive = WindowData.SinglePoint.EffectiveCheck;

      if (WindowData.SubTypeProps.SelectedSubType == ChartSubType.UV)
      {
        bindinPath = "Target_u";
        TargetExpression = point => point.Target_v;
      }
      else if (ChartWindow.SubTypeProps.SelectedSubType == ChartSubType.XY)
      {
        bindinPath = "Target_x";
        TargetExpression = point => point.Target_y;
      }
      else
      {
        bindinPath = "Target_a";
        TargetExpression = point => point.Target_b;
      }

      this.TargetBindings = this.GetSeriesByRunType(ChildWindowContext, bindinPath, TargetExpression,Is_Interactive);      
    }        

    public override void SetMeasured()
    {
      System.Linq.Expressions.Expression<Func<MeasureDataPoint, double>> MeasuredExpression = null;

      string bindinPath = "";

      bool Is_Interactive = WindowData.SinglePoint.EffectiveCheck;

      if (ChartWindow.SubTypeProps.SelectedSubType == ChartSubType.UV)
      {
        bindinPath = "u";
        MeasuredExpression = point => point.v;
      }
      else if (ChartWindow.SubTypeProps.SelectedSubType == ChartSubType.XY)
      {
        bindinPath = "x";
        MeasuredExpression = point => point.y;
      }
      else
      {
        bindinPath = "a";
        MeasuredExpression = point => point.b;
      }   

      this.MeasuredBindings = this.GetSeriesByRunType(ChildWindowContext, bindinPath, MeasuredExpression,Is_Interactive);      
    }

    /// <summary>
    /// Measurements are filtered through the interactive controls when Interactive is checked;
    /// otherwise the list is empty. The single series reads this object's FilteredInteractive
    /// property by path, and InteractiveBindings stays empty when FilteredInteractive has no
    /// points.
    /// </summary>
    public override void SetInteractive()
    {            
      string Prop_XPath = "";
      System.Linq.Expressions.Expression<Func<MeasureDataPoint, double>> interactiveXExp = null;      
      string interactiveXPath = "";      
      ChildCalibratorContext calContext = ChildWindowContext.ChildCalContext;

      Prop_XPath = "FilteredInteractive";

      if (this.WindowData.Interactive.EffectiveCheck)
      {
        SetFileterdInteractiveList(this.GetIndependantValsFromCMSControls(InteractiveControls.GamutCoords, calContext.Data.GamutData.Measurements.ToList()));        
        
      }
      else
      {
        SetFileterdInteractiveList(new List<MeasureDataPoint>());
      }


      if (ChartWindow.SubTypeProps.SelectedSubType == ChartSubType.UV)
      {
        interactiveXPath = "u";
        interactiveXExp = point => point.v;
      }
      else if (ChartWindow.SubTypeProps.SelectedSubType == ChartSubType.XY)
      {
        interactiveXPath = "x";
        interactiveXExp = point => point.y;
      }
      else
      {
        interactiveXPath = "a";
        interactiveXExp = point => point.b;
      }
      if (FilteredInteractive.Count > 0)
      {
        InteractiveBindings = new List<SeriesBindingInfo>
          {
            new SeriesBindingInfo(this, Prop_XPath, interactiveXPath, interactiveXExp) { FilteredPoints = FilteredInteractive }            
          };
      }
      else
      {
        InteractiveBindings = new List<SeriesBindingInfo>();
      }
    }

    /// <summary>
    /// Set to null when the locus is hidden or the type is ab; the setter notifies only when a
    /// different list is assigned.
    /// </summary>
    public List<PointF> _BlackBodyData = null;
    public List<PointF> BlackBodyData 
    {
      get 
      {
        return _BlackBodyData;
      }
      private set 
      {
        if (_BlackBodyData != value)
        {
          _BlackBodyData = value;
          OnPropertyChanged("BlackBodyData");
        }
      }
    }

    private List<PointF> _GamutOutline_Top = null;
    public List<PointF> GamutOutline_Top
    {
      get 
      {
        return _GamutOutline_Top; 
      }
      private set 
      {
        if (_GamutOutline_Top != value)
        {
          _GamutOutline_Top = value;
          OnPropertyChanged("GamutOutline_Top");
        }
      }
    }

    private List<PointF> _GamutOutline_Bottom = null;
    public List<PointF> GamutOutline_Bottom
    {
      get 
      {
        return _GamutOutline_Bottom; 
      }
      private set 
      {
        if (_GamutOutline_Bottom != value)
        {
          _GamutOutline_Bottom = value;
          OnPropertyChanged("GamutOutline_Bottom");
        }
      }
    }

    CIEInfo _CurrentCIEInfo = null;
    /// <summary>
    /// IsXY and IsUV are notified too because they are computed from this value. The outlines are
    /// rebuilt before any listener hears of the change.
    /// </summary>
    public CIEInfo CurrentCIEInfo
    {
      get { return _CurrentCIEInfo; }
      set
      {
        if (_CurrentCIEInfo != value)
        {
          _CurrentCIEInfo = value;
          this.ResetChartOutlines();
          OnPropertyChanged("CurrentCIEInfo");
          OnPropertyChanged("IsXY");
          OnPropertyChanged("IsUV");
        }
      }
    }

    /// <summary>
    /// Only xy and uv have a locus and outline tables; ab gets neither, and an unchecked toggle
    /// clears its overlay. Example: uv with Outline checked and Blackbody unchecked yields the uv
    /// top and bottom tables and a null BlackBodyData.
    /// </summary>
    private void ResetChartOutlines()
    {
      if (this.WindowData.Blackbody.EffectiveCheck)
      {
        if (this.IsXY)
        {
          this.BlackBodyData = StaticBlackBody.BlackBodyData_xy;
        }
        else if (this.IsUV)
        {
          this.BlackBodyData = StaticBlackBody.BlackBodyData_uv;
        }
        else
        {
          this.BlackBodyData = null;
        }
      }
      else
      {
        this.BlackBodyData = null;
      }

      if (this.WindowData.Outline.EffectiveCheck)
      {
        if (this.IsXY)
        {
          this.GamutOutline_Top = GamutBounds.Cie_xy_TopTable;
          this.GamutOutline_Bottom = GamutBounds.Cie_xy_BottomTable;

        }
        else if (this.IsUV)
        {
          this.GamutOutline_Top = GamutBounds.Cie_uv_TopTable;
          this.GamutOutline_Bottom = GamutBounds.Cie_uv_BottomTable;
        }
        else
        {
          this.GamutOutline_Top = null;
          this.GamutOutline_Bottom = null;
        }
      }
      else
      {
        this.GamutOutline_Top = null;
        this.GamutOutline_Bottom = null;
      }

    }

    public bool IsXY
    {
      get { return this.CurrentCIEInfo.CurrentCIEtype == CIEtypes_3D.xy; }
    }

    public bool IsUV
    {
      get { return this.CurrentCIEInfo.CurrentCIEtype == CIEtypes_3D.uv; }
    }

    /// <summary>
    /// Centres a square view of half-width zoom on (x, y): x=0.3, y=0.35, zoom=0.05 gives X
    /// 0.25..0.35 and Y 0.30..0.40. The old bounds are read with .Value, so they must already be
    /// set. The request is raised outside the lock, and only when some bound actually moved.
    /// </summary>
    public void SetZoom(double x, double y, double zoom)
    {
      bool bFireBackgroundChanged = false;
      lock (AxisDrawLock)
      {        
        IsChangingScale = true;
        double xMin = this.WindowData.AxisProp.X.Min.Value;
        double xMax = this.WindowData.AxisProp.X.Max.Value;
        double yMin = this.WindowData.AxisProp.Y.Min.Value;
        double yMax = this.WindowData.AxisProp.Y.Max.Value;

        this.WindowData.AxisProp.X.MinMaxPair = new RangeAxisMinMaxPair(x - zoom, x + zoom);
        this.WindowData.AxisProp.Y.MinMaxPair = new RangeAxisMinMaxPair(y - zoom, y + zoom);
        IsChangingScale = false;

        if (xMin != (x - zoom) ||
            xMax != (x + zoom) ||
            yMin != (y - zoom) ||
            yMax != (y + zoom))
        {
          bFireBackgroundChanged = true;
        }
      }
      if (bFireBackgroundChanged)
      {
        OnNewBackgroundRequest();
      }    
    }

    /// <summary>
    /// Unlike SetGamutType, this resets the range regardless of manual axis mode, and it always
    /// raises a request.
    /// </summary>
    public void ResetZoom()
    {
      IsChangingScale = true;      
      if (CurrentCIEInfo.CurrentCIEtype != CIEtypes_3D.ab)
      {
        this.WindowData.AxisProp.X.MinMaxPair = new RangeAxisMinMaxPair(0, CurrentCIEInfo.ScaleSize);
        this.WindowData.AxisProp.Y.MinMaxPair = new RangeAxisMinMaxPair(0, CurrentCIEInfo.ScaleSize);
      }
      else
      {
        this.WindowData.AxisProp.X.MinMaxPair = new RangeAxisMinMaxPair(-CurrentCIEInfo.ScaleSize, CurrentCIEInfo.ScaleSize);
        this.WindowData.AxisProp.Y.MinMaxPair = new RangeAxisMinMaxPair(-CurrentCIEInfo.ScaleSize, CurrentCIEInfo.ScaleSize);
      }
      IsChangingScale = false;      
      OnNewBackgroundRequest();      
    }

    /// <summary>
    /// Does nothing while a render is running; the call is not queued for later.
    /// </summary>
    public void DrawBackground()
    {
      if (!CIE_ImageWorker.IsBusy)
        this.CIE_ImageWorker.RunWorkerAsync();
    }

    /// <summary>
    /// Missing bounds default to 0 for a minimum and 0.8 for a maximum. The measurements are passed
    /// with an 'as' cast, so a collection that is not a GamutCollection arrives as null.
    /// </summary>
    private void CIE_ImageWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      double MinX, MaxX, MinY, MaxY;
      lock (AxisDrawLock)
      {
        MinX = this.WindowData.AxisProp.X.Min == null ? 0 : this.WindowData.AxisProp.X.Min.Value;
        MaxX = this.WindowData.AxisProp.X.Max == null ? .8 : this.WindowData.AxisProp.X.Max.Value;
        MinY = this.WindowData.AxisProp.Y.Min == null ? 0 : this.WindowData.AxisProp.Y.Min.Value;
        MaxY = this.WindowData.AxisProp.Y.Max == null ? .8 : this.WindowData.AxisProp.Y.Max.Value;

        if (WindowData.SubTypeProps.SelectedSubType != ChartSubType.AB)
          _BackgroundImageBackBuffer = (Bitmap)GamutBounds.GetCIEBackground(
                                                (this.WindowData.SubTypeProps.SelectedSubType == ChartSubType.XY) ? CIEtypes_3D.xy : CIEtypes_3D.uv,                                                
                                                CurrentBackgroundSize, (decimal)MinX, (decimal)MaxX, (decimal)MinY, (decimal)MaxY, WindowData.Data.GamutData.Measurements as GamutCollection               
                                              );
        else
        {
          _BackgroundImageBackBuffer = null;
        }
      }

    }

    /// <summary>
    /// Both names are raised explicitly because the BackgroundImage setter stays silent when the
    /// same bitmap reference is assigned again.
    /// </summary>
    private void CIE_ImageWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      BackgroundImage = _BackgroundImageBackBuffer;
      this.OnPropertyChanged("BackgroundImage");
      this.OnPropertyChanged("NativeBackgroundImage");
    }

    private Bitmap FormsBackgroundImage = null;
    /// <summary>
    /// Keeps the System.Drawing bitmap and its UI_Provider-converted native image in step;
    /// NativeBackgroundImage is set only here.
    /// </summary>
    public Bitmap BackgroundImage
    {
      get { return FormsBackgroundImage; }
      set
      {
        if (FormsBackgroundImage != value)
        {
          FormsBackgroundImage = value;
          NativeBackgroundImage = UI_Provider.ConvertBitmapToNativeImage(value);
          OnPropertyChanged("BackgroundImage");

          OnPropertyChanged("NativeBackgroundImage");
        }
      }
    }

    public object NativeBackgroundImage { get; private set; }

    public void OnNewBackgroundRequest()
    {
      if (NewBackgroundRequest != null)
      {
        NewBackgroundRequest(this, new EventArgs());
      }
    }
  }
}
