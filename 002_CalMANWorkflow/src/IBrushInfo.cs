using System.ComponentModel;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Brush description with change notification for chart series.
    /// </summary>
    public interface IBrushInfo : INotifyPropertyChanged
    {
        BrushTypes BrushType { get; }
    }
}
