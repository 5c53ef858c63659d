/*
 * Holds WPF binding converters that turn flags, enums and numbers into display values: a bool into
 * a margin, a label position into a Dock side, a luma value into another unit and back, a byte
 * into a single-channel brush, a bool into a row height, and a nullable gamma formula into a bool
 * and back. Each converter stands alone and shares no state with the others. Most of them answer
 * null or unparseable input with DependencyProperty.UnsetValue, so the binding uses its fallback
 * or default value instead.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;
using CalMAN_Workflow;
using Cal.CalIO;
namespace CalUI
{
	/// <summary>
	/// Convert bool to thickness for margin
	/// </summary>
	[ValueConversion(typeof(bool), typeof(Thickness))]
	public class EnableMarginConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null or non-bool input leaves Val false, which gives a zero margin on every side.
			double Margin = 0;
			bool Val = false;
			if(value != null)
			{
				if(value is bool)
				{
					Val = (bool)value;
				}
				if(value is bool?)
				{
					bool? nVal = value as bool?;
					if(nVal.HasValue)
						Val = (value as bool?).Value;
				}
			}
			if(Val)
			{
				Margin = 3;
				// A numeric parameter replaces the default of 3. For example, an int parameter of
				// 5 gives Thickness(5) instead of Thickness(3).
				if(parameter != null && Cal.CalIO.Utility.IsNumericType(parameter.GetType()))
				{
					Double.TryParse(parameter.ToString(), out Margin);
				}
			}
			return new Thickness(Margin);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Convert labelposition enum to actual dock
	/// </summary>
	[ValueConversion(typeof(CalMAN_Workflow.LabelPosition), typeof(Dock))]
	public class LabelPositionToDockConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			CalMAN_Workflow.LabelPosition pos = LabelPosition.Left;
			// A null value throws inside the try, and an unknown name makes Enum.Parse fail. Both
			// exceptions are swallowed, so pos keeps its Left default.
			try
			{
				pos = (LabelPosition)Enum.Parse(typeof(LabelPosition), value.ToString());
			}
			catch {}

			switch(pos)
			{
				case LabelPosition.Top:
					return Dock.Top;
				case LabelPosition.Right:
					return Dock.Right;
				// Numeric strings outside the named members still parse successfully, and those
				// values fall through to here and give Dock.Left.
				default:
				case LabelPosition.Left:
					return Dock.Left;
				case LabelPosition.Bottom:
					return Dock.Bottom;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}

	[ValueConversion(typeof(double), typeof(double))]
	public class UserLumaUnitConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if(value == null)
			{
				return DependencyProperty.UnsetValue;
			}
			if(parameter == null)
			{
				return DependencyProperty.UnsetValue;
			}
			double val;
			if(!double.TryParse(value.ToString(), out val))
			{
				return DependencyProperty.UnsetValue;
			}
			LumaUnits unit;
			// An unrecognised unit name returns the value unchanged instead of failing the
			// binding. Only units other than cdperm go through Formulas.ftL.
			if (!Utility.EnumTryParse<LumaUnits>(parameter.ToString(), out unit))
			{
				return val;
			}
			if (unit == LumaUnits.cdperm)
			{
				return val;
			}
			return Cal.CalIO.Formulas.ftL(val);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if(value == null)
			{
				return DependencyProperty.UnsetValue;
			}
			if(parameter == null)
			{
				return DependencyProperty.UnsetValue;
			}
			double val;
			if(!double.TryParse(value.ToString(), out val))
			{
				return DependencyProperty.UnsetValue;
			}
			LumaUnits unit;
			if (!Utility.EnumTryParse<LumaUnits>(parameter.ToString(), out unit))
			{
				return val;
			}
			if (unit == LumaUnits.cdperm)
			{
				return val;
			}
			// Mirrors Convert, but passes the value through Formulas.Nits for every parsed unit
			// except cdperm.
			return Cal.CalIO.Formulas.Nits(val);
		}
	}

	[ValueConversion(typeof(int), typeof(SolidColorBrush))]
	public class BitToColorParameterConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if(value == null)
			{
				return DependencyProperty.UnsetValue;
			}
			if(parameter == null)
			{
				return DependencyProperty.UnsetValue;
			}
			byte val;
			// byte.TryParse accepts only 0..255, so a value that is negative, fractional or larger
			// than 255 gives UnsetValue.
			if(!byte.TryParse(value.ToString(), out val))
			{
				return DependencyProperty.UnsetValue;
			}
			Cal.CalIO.GamutColor paramenum = new GamutColor();
			if(!Utility.EnumTryParse<Cal.CalIO.GamutColor>(parameter.ToString(), out paramenum))
			{
				return DependencyProperty.UnsetValue;
			}
			// Example: value 128 with parameter G gives a brush of RGB (0, 128, 0). Any other
			// GamutColor member falls past the switch to UnsetValue.
			switch(paramenum)
			{
				case GamutColor.R:
					return new SolidColorBrush(System.Windows.Media.Color.FromRgb(val, 0, 0));
				case GamutColor.G:
					return new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, val, 0));
				case GamutColor.B:
					return new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, val));
			}
			return DependencyProperty.UnsetValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	[ValueConversion(typeof(bool), typeof(GridLength))]
	public class DisabledRowToHeightConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// The bound flag is inverted, so true collapses the row to 0 and false keeps the
				// height given by the parameter. A null value throws here and is caught below as
				// UnsetValue.
				bool val = System.Convert.ToBoolean(value.ToString());
				val = !val;
				double rowheight = double.NaN;
				if(!val) return 0;
				string param = "";
				if(parameter != null)
				{
					param = parameter.ToString();
				}
				// Example: value false with parameter "24" returns 24.0. A GridLength parameter
				// whose text does not parse as a number is passed back unchanged.
				if(double.TryParse(param, out rowheight))
				{
					return rowheight;
				}
				if(parameter is GridLength)
					return parameter;
				return DependencyProperty.UnsetValue;
			}
			catch
			{
				return System.Windows.DependencyProperty.UnsetValue;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	[ValueConversion(typeof(Nullable<GammaFormulas>), typeof(bool))]
	public class HasGammaFormulaConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if(value == DependencyProperty.UnsetValue)
				return DependencyProperty.UnsetValue;
			// A boxed GammaFormulas value unboxes through 'as' with HasValue true, while null
			// gives false.
			return (value as Nullable<GammaFormulas>).HasValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if(value == DependencyProperty.UnsetValue)
				return DependencyProperty.UnsetValue;
			if(value.GetType() == typeof(bool))
			{
				// True maps to GammaFormulas.Promicron and false to a null formula, which reverses
				// Convert's HasValue test.
				return ((bool)value) ? GammaFormulas.Promicron : (GammaFormulas?)null;
			}
			else if(value.GetType() == typeof(bool?))
			{
				bool? val = value as bool?;
				if(val.HasValue)
				{
					return val.Value ? GammaFormulas.Promicron : (GammaFormulas?)null;
				}
			}
			return DependencyProperty.UnsetValue;
		}
	}
}
