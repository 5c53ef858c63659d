/*
 * Supplies a pass/fail boolean-logic property that differs from its base only by a localized
 * default title and a fixed save key, so every instance stores its state under the same key. The
 * second constructor replaces the title after the base constructor has run.
 */
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class GenericBoolLogicProperty : BoolLogicProperty
    {
        static readonly string genericKey = "PassFailStatement_Key";

        public GenericBoolLogicProperty(ChildWindowBaseVM parentContext, ChildWindowSaved restoreData) 
            : base(parentContext, restoreData)
        {

        }

        public GenericBoolLogicProperty(ChildWindowBaseVM parentContext, ChildWindowSaved restoreData, string title)
            : base(parentContext, restoreData)
        {
            this.PropertyTitle = title;
        }

        protected override string GetDefaultTitle()
        {
            return Localizer.LOC("PASSFAIL_HEADER");
        }
        protected override string GetPropSaveKey()
        {
            return genericKey;
        }

    }
}
