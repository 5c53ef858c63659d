/*
 * Supplies the axes for a three-dimensional colour chart. The selected subtype picks a shared
 * CIE_Type_Config, and Reset_XYZ_Bindings turns that config into six PropertyInfo values: three
 * read from the target point and three from the measured point. SetTargets and SetMeasured build
 * the series bindings for the base chart directly from the subtype. Subtype changes flow through
 * Gamut_SubTypeProps_PropertyChanged to SetGamutType, which must assign CurrentCIEInfo before
 * Reset_XYZ_Bindings reads it.
 */
using System;
using System.ComponentModel;
using CalBinding;
using Cal.CalIO;
using System.Reflection;

namespace CalMAN_Workflow
{
  public class CIE_3D_ChartVM : BaseChartVM, I3D_PropProvider
  {    
    public CIE_3D_ChartWindow WindowData
    {
      get
      {
        return ChartWindow as CIE_3D_ChartWindow;
      }
    }

    /// <summary>
    /// Starts as the xy config, so the value is non-null before the constructor's SetGamutType
    /// runs.
    /// </summary>
    private CIE_Type_Config _CurrentCIEInfo = CIE_Type_Config.xy_Config;

    /// <summary>
    /// Subscribes first so later subtype changes keep the axis properties in step. SetMeasured and
    /// SetTargets read the subtype directly, not the config.
    /// </summary>
    public CIE_3D_ChartVM(CIE_3D_ChartWindow ownerWindow, ChildWindowBaseVM windowContext)
      : base(ownerWindow, windowContext)
    {      
      this.WindowData.SubTypeProps.PropertyChanged += Gamut_SubTypeProps_PropertyChanged;
      
      this.SetGamutType();
      SetMeasured();
      SetTargets();
    }    

    /// <summary>
    /// Only SelectedSubType matters; it reassigns the config and the six axis properties, but does
    /// not rebuild the series bindings.
    /// </summary>
    void Gamut_SubTypeProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedSubType")
      {
        SetGamutType();
      }
    }


    protected override AxisType GetXAxisType()
    {
      return AxisType.Range;
    }

    /// <summary>
    /// XY and any unlisted subtype fall back to the xy config. Reset_XYZ_Bindings must come after
    /// the assignment because it switches on CurrentCIEInfo.ConfigType.
    /// </summary>
    private void SetGamutType()
    {
      switch (this.WindowData.SubTypeProps.SelectedSubType)
      {
        case ChartSubType.UV:
          this.CurrentCIEInfo = CIE_Type_Config.uv_Config;
          break;
        case ChartSubType.AB:
          this.CurrentCIEInfo = CIE_Type_Config.Lab_Config;
          break;
        case ChartSubType.LUV:
          this.CurrentCIEInfo = CIE_Type_Config.LUV_Config;
          break;
        case ChartSubType.XYZ:
          this.CurrentCIEInfo = CIE_Type_Config.XYZ_Config;
          break;
        case ChartSubType.RGB_Linear:
          this.CurrentCIEInfo = CIE_Type_Config.RGB_Linear_Config;
          break;
        case ChartSubType.RGB_Stimulus:
          this.CurrentCIEInfo = CIE_Type_Config.RGB_Stimulus_Config;
          break;
        case ChartSubType.XY:
        default:
          this.CurrentCIEInfo = CIE_Type_Config.xy_Config;
          break;
      }
      this.Reset_XYZ_Bindings();
    }

    /// <summary>
    /// The path names the horizontal value and the expression the vertical one; for example, LUV
    /// pairs Target_U with Target_V. Subtypes without a case, such as XYZ or the RGB types, use the
    /// x/y pair.
    /// </summary>
    public override void SetTargets()
    {
      System.Linq.Expressions.Expression<Func<MeasureDataPoint, double>> TargetExpression = null;
      string bindinPath = "";

      bool Is_Interactive = WindowData.SinglePoint.EffectiveCheck;
      GetRunTypeDataPath(Is_Interactive);
      switch (WindowData.SubTypeProps.SelectedSubType)
      {
        case ChartSubType.UV:
          bindinPath = "Target_u";
          TargetExpression = point => point.Target_v;
          break;
        case ChartSubType.LUV:
          bindinPath = "Target_U";
          TargetExpression = point => point.Target_V;
          break;
        case ChartSubType.AB:
          bindinPath = "Target_a";
          TargetExpression = point => point.Target_b;
          break;
        default:
          bindinPath = "Target_x";
          TargetExpression = point => point.Target_y;
          break;
      }      
      this.TargetBindings = this.GetSeriesByRunType(ChildWindowContext, bindinPath, TargetExpression, Is_Interactive);
    }

    /// <summary>
    /// The measured counterpart, written as an if-chain; any subtype other than UV, XY or LUV takes
    /// the a/b pair.
    /// </summary>
    public override void SetMeasured()
    {
      System.Linq.Expressions.Expression<Func<MeasureDataPoint, double>> MeasuredExpression = null;

      string bindinPath = "";

      bool Is_Interactive = WindowData.SinglePoint.EffectiveCheck;
      GetRunTypeDataPath(Is_Interactive);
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
      else if (ChartWindow.SubTypeProps.SelectedSubType == ChartSubType.LUV)
      {
        bindinPath = "U";
        MeasuredExpression = point => point.V;
      }
      else
      {
        bindinPath = "a";
        MeasuredExpression = point => point.b;
      }

      this.MeasuredBindings = this.GetSeriesByRunType(ChildWindowContext, bindinPath, MeasuredExpression, Is_Interactive);
    }    

    /// <summary>
    /// Assigning this directly only notifies listeners; the six axis properties follow only when
    /// SetGamutType calls Reset_XYZ_Bindings afterwards.
    /// </summary>
    public CIE_Type_Config CurrentCIEInfo
    {
      get { return _CurrentCIEInfo; }
      set
      {
        if (_CurrentCIEInfo != value)
        {
          _CurrentCIEInfo = value;          
          OnPropertyChanged("CurrentCIEInfo");
        }
      }
    }

    #region XYZ Values
    /// <summary>
    /// Each of the six properties below holds a MeasureDataPoint property descriptor for one 3D
    /// axis, with the Target_ prefix for the target point and no prefix for the measured point.
    /// Each notifies under its own name only when a different PropertyInfo is assigned.
    /// </summary>
    private PropertyInfo _Target_X_Prop = null;
    public PropertyInfo Target_X_Prop 
    {
      get
      {
        return _Target_X_Prop;
      }
      set
      {
        if(value != _Target_X_Prop)
        {
          _Target_X_Prop = value;
          OnPropertyChanged("Target_X_Prop");
        }
      }
    }

    private PropertyInfo _Target_Y_Prop = null;
    public PropertyInfo Target_Y_Prop 
    {
      get
      {
        return _Target_Y_Prop;
      }
      set
      {
        if(value != _Target_Y_Prop)
        {
          _Target_Y_Prop = value;
          OnPropertyChanged("Target_Y_Prop");
        }
      }
    }

    private PropertyInfo _Target_Z_Prop = null;
    public PropertyInfo Target_Z_Prop 
    {
      get
      {
        return _Target_Z_Prop;
      }
      set
      {
        if(value != _Target_Z_Prop)
        {
          _Target_Z_Prop = value;
          OnPropertyChanged("Target_Z_Prop");
        }
      }
    }

    private PropertyInfo _X_Prop = null;
    public PropertyInfo X_Prop 
    {
      get
      {
        return _X_Prop;
      }
      set
      {
        if(value != _X_Prop)
        {
          _X_Prop = value;
          OnPropertyChanged("X_Prop");
        }
      }
    }

    private PropertyInfo _Y_Prop = null;
    public PropertyInfo Y_Prop 
    {
      get
      {
        return _Y_Prop;
      }
      set
      {
        if(value != _Y_Prop)
        {
          _Y_Prop = value;
          OnPropertyChanged("Y_Prop");
        }
      }
    }

    private PropertyInfo _Z_Prop = null;
    public PropertyInfo Z_Prop 
    {
      get
      {
        return _Z_Prop;
      }
      set
      {
        if(value != _Z_Prop)
        {
          _Z_Prop = value;
          OnPropertyChanged("Z_Prop");
        }
      }
    }

    /// <summary>
    /// For the colour spaces, the third slot carries lightness or luminance: L for ab and LUV, and
    /// Yn for uv, xy and XYZ, so for XYZ the second slot takes Zn. For both RGB types the slot
    /// order is red, blue, green. RGB_Stimulus pairs the stimulus percentages as targets with the
    /// measured stimulus values. Any other type falls back to x, y and Yn.
    /// </summary>
    public void Reset_XYZ_Bindings()
    {      
      switch(this.CurrentCIEInfo.ConfigType)
      {
        case CIEtypes_3D.ab:
          this.Target_X_Prop = MeasureDataPoint.Target_a_Prop;
          this.Target_Y_Prop = MeasureDataPoint.Target_b_Prop;
          this.Target_Z_Prop = MeasureDataPoint.Target_L_Prop;
          this.X_Prop = MeasureDataPoint.a_Prop;
          this.Y_Prop = MeasureDataPoint.b_Prop;
          this.Z_Prop = MeasureDataPoint.L_Prop;    
          break;
        case CIEtypes_3D.LUV:
          this.Target_X_Prop = MeasureDataPoint.Target_U_Prop;
          this.Target_Y_Prop = MeasureDataPoint.Target_V_Prop;
          this.Target_Z_Prop = MeasureDataPoint.Target_L_Prop;
          this.X_Prop = MeasureDataPoint.U_Prop;
          this.Y_Prop = MeasureDataPoint.V_Prop;
          this.Z_Prop = MeasureDataPoint.L_Prop;  
          break;
        case CIEtypes_3D.uv:
          this.Target_X_Prop = MeasureDataPoint.Target_u_Prop;
          this.Target_Y_Prop = MeasureDataPoint.Target_v_Prop;
          this.Target_Z_Prop = MeasureDataPoint.Target_Yn_Prop;
          this.X_Prop = MeasureDataPoint.u_Prop;
          this.Y_Prop = MeasureDataPoint.v_Prop;
          this.Z_Prop = MeasureDataPoint.Yn_Prop;  
          break;
        case CIEtypes_3D.XYZ:
          this.Target_X_Prop = MeasureDataPoint.Target_Xn_Prop;
          this.Target_Y_Prop = MeasureDataPoint.Target_Zn_Prop;
          this.Target_Z_Prop = MeasureDataPoint.Target_Yn_Prop;
          this.X_Prop = MeasureDataPoint.Xn_Prop;
          this.Y_Prop = MeasureDataPoint.Zn_Prop;
          this.Z_Prop = MeasureDataPoint.Yn_Prop;
          break;
        case CIEtypes_3D.RGB_Linear:
          this.Target_X_Prop = MeasureDataPoint.Target_Linear_Red_Prop;
          this.Target_Y_Prop = MeasureDataPoint.Target_Linear_Blue_Prop;
          this.Target_Z_Prop = MeasureDataPoint.Target_Linear_Green_Prop;
          this.X_Prop = MeasureDataPoint.Linear_Red_Prop;
          this.Y_Prop = MeasureDataPoint.Linear_Blue_Prop;
          this.Z_Prop = MeasureDataPoint.Linear_Green_Prop;  
          break;
        case CIEtypes_3D.RGB_Stimulus:
          this.Target_X_Prop = MeasureDataPoint.Red_StimulusPercent_Prop;
          this.Target_Y_Prop = MeasureDataPoint.Blue_StimulusPercent_Prop;
          this.Target_Z_Prop = MeasureDataPoint.Green_StimulusPercent_Prop;
          this.X_Prop = MeasureDataPoint.Measured_Red_Stimulus_Prop;
          this.Y_Prop = MeasureDataPoint.Measured_Blue_Stimulus_Prop;
          this.Z_Prop = MeasureDataPoint.Measured_Green_Stimulus_Prop;
          break;
        case CIEtypes_3D.xy:
        default:          
          this.Target_X_Prop = MeasureDataPoint.Target_x_Prop;
          this.Target_Y_Prop = MeasureDataPoint.Target_y_Prop;
          this.Target_Z_Prop = MeasureDataPoint.Target_Yn_Prop;
          this.X_Prop = MeasureDataPoint.x_Prop;
          this.Y_Prop = MeasureDataPoint.y_Prop;
          this.Z_Prop = MeasureDataPoint.Yn_Prop;
          break;
      }

      
    }
    #endregion XYZ Values
  }
}
