/*
 * Holds one WorkflowImage per named slot and hands them all back as an array. Every slot has a
 * protected setter, so only this class or a derived one can fill it. A slot that is never assigned
 * stays null and shows up as null in the array. Nothing here checks for duplicates, so the same
 * image may sit in more than one slot.
 */
namespace CalMAN_Workflow
{
    public class NamedWorkflowImages
    {
        public WorkflowImage BUTTON_DEFAULT { get; protected set; }
        public WorkflowImage EMPTY_LEFT { get; protected set; }
        public WorkflowImage EMPTY_RIGHT { get; protected set; }
        public WorkflowImage METER_READALL { get; protected set; }
        public WorkflowImage METER_READGAMUT { get; protected set; }
        public WorkflowImage METER_READGRAYSCALE { get; protected set; }
        public WorkflowImage METER_READSPECTRUM { get; protected set; }
        public WorkflowImage METER_READCONTINUOUS { get; protected set; }
        public WorkflowImage METER_READSINGLE { get; protected set; }
        public WorkflowImage METER_READSINGLEGRAYSCALE { get; protected set; }
        public WorkflowImage METER_READSINGLEGAMUT { get; protected set; }
        public WorkflowImage METER_READSINGLESPECTRUM { get; protected set; }
        public WorkflowImage METER_STOP { get; protected set; }
        public WorkflowImage HELP { get; protected set; }
        public WorkflowImage DISPLAY_COMMIT { get; protected set; }
        public WorkflowImage DISPLAY_AUTOCAL { get; protected set; }
        public WorkflowImage WORKFLOW_NEXT { get; protected set; }
        public WorkflowImage WORKFLOW_PREVIOUS { get; protected set; }
        public WorkflowImage COMPANY_LOGO { get; protected set; }
        public WorkflowImage MISSING_IMAGE { get; protected set; }
        public WorkflowImage NO_IMAGE { get; protected set; }

        /// <summary>
        /// Builds a new 21-element array on every call, so a caller can change the array without
        /// touching the slots. The order is fixed but differs from the declaration order:
        /// DISPLAY_AUTOCAL comes before DISPLAY_COMMIT here.
        /// </summary>
        public WorkflowImage[] GetCurrentImages()
        {
            return new[] 
            { 
                BUTTON_DEFAULT, EMPTY_LEFT, EMPTY_RIGHT, METER_READALL, METER_READGAMUT,
                METER_READGRAYSCALE, METER_READSPECTRUM, METER_READCONTINUOUS, METER_READSINGLE,
                METER_READSINGLEGRAYSCALE, METER_READSINGLEGAMUT, METER_READSINGLESPECTRUM, 
                METER_STOP, HELP, DISPLAY_AUTOCAL, DISPLAY_COMMIT, WORKFLOW_NEXT, WORKFLOW_PREVIOUS, COMPANY_LOGO,
                MISSING_IMAGE, NO_IMAGE
            };
        }
    }
}
