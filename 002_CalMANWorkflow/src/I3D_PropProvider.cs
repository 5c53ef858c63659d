/*
 * Gives 3D charts reflection handles to the X, Y and Z properties of measured and target data,
 * plus the current CIE configuration, and raises property-change notifications.
 */
using System.ComponentModel;
using System.Reflection;

namespace CalMAN_Workflow
{
    public interface I3D_PropProvider : INotifyPropertyChanged
    {
        CIE_Type_Config CurrentCIEInfo { get; }
        PropertyInfo Target_X_Prop { get; set; }
        PropertyInfo Target_Y_Prop { get; set; }
        PropertyInfo Target_Z_Prop { get; set; }
        PropertyInfo X_Prop { get; set; }
        PropertyInfo Y_Prop { get; set; }
        PropertyInfo Z_Prop { get; set; }
    }
}
