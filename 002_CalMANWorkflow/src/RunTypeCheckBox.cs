/*
 * Pairs a run type with its display name and a checked flag for a selectable list.
 */
namespace CalMAN_Workflow
{
    using Cal.CalIO;

    public class RunTypeCheckBox
    {
        public bool IsChecked { get; set; }
        public RunType RunType { get; set; }
        public string Name { get; set; }
    }
}
