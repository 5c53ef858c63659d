/*
 * Gathers shared UI types: enums for plot glyphs, CSV delimiters, database control state and
 * result messages, loader files, edit scales and levels saving, plus event delegates and a
 * point-with-colour struct.
 */
using System.Windows;
using System.Windows.Media;

namespace CalUI
{
    public enum _3D_Series_Plot_Glyphs
    {
        TargetGlyph,
        MeasuredGlyph,

    }
    public enum CSV_DelimeterOptions
    {
        Comma,
        Tab,
        SemiColon,
        Other
    }
    public enum CalibrationDB_Control_State
    {
        New,
        Edit
    }
    public enum CalibrationDB_Result_Message
    {
        DB_NoMessage,
        DB_Saved,
        DB_Cancled,
        DB_Created
    }
    public delegate void SliderValueChangedEvent(object sender, SliderValueChangedEventArgs e);
    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);
    public enum LoaderFiles
    {
        BRANDINFO,
        PRINTINFO,
        CONNECTIONS
    }
    public enum ViewEditType
    {
        Percentage,
        _8Bit_Video,
        _8Bit_PC
    }
    /// <summary>
    /// Pairs a 3D point with a colour; as a struct it is copied on assignment, so changing a copy
    /// leaves the original untouched.
    /// </summary>
    public struct PointWithColor
    {
        public Cal.CalIO.Point3D Point;
        public System.Windows.Media.Color Color;
    }
    public delegate void CalibrationModeChangeHandler(object sender, CalibrationModeChangeEventArgs e);
    public enum LevelsSaveType
    {
        Both,
        Video,
        PC
    }

}
