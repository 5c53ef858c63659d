using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Turns a display control (or a key and display control pair) into the visuals of its interactive
    /// control: a slider for a range, a check box, a list, a text box, a button, or nothing.
    /// </summary>
    [ValueConversion(typeof(DynamicControl), typeof(object))]
    public class DynamicControlVisualsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DynamicControl control = value as DynamicControl;
            if (value is KeyValuePair<string, DynamicControl>)
                control = ((KeyValuePair<string, DynamicControl>)value).Value;
            if (control == null)
                return null;

            CalMAN_Workflow.BaseInteractiveDisplayControl interactive;
            if (control is RangedDisplayControl)
                interactive = new RangeInteractiveDisplayControl((RangedDisplayControl)control);
            else if (control is BoolDisplayControl)
                interactive = new BoolInteractiveDisplayControl((BoolDisplayControl)control);
            else if (control is EnumDisplayControl)
                interactive = new EnumInteractiveDisplayControl((EnumDisplayControl)control);
            else if (control is TextDisplayControl)
                interactive = new TextInteractiveDisplayControl((TextDisplayControl)control);
            else if (control is ButtonDisplayControl)
                interactive = new ButtonInteractiveDisplayControl((ButtonDisplayControl)control);
            else
                interactive = new BlankInteractiveDisplayControl(control);
            return interactive.GetVisuals();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
