/*
 * Declares contracts for change-notifying pattern controls, charts with resettable targets, and
 * single-mode charts filtered by a row string.
 */
using Cal.CalIO;
using System.ComponentModel;

namespace CalUI
{
    public interface IPatternControl:INotifyPropertyChanged
    {
        string PatternTitle { get; }
        ISourcePattern CurrentPattern { get; set; }
    }

    public interface IInteractiveChart
    {
        void ResetTargets();
    }

    public interface ISingleModeChart 
    {
        string RowFilter { get; set; }
    }
}
