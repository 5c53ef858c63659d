/*
 * Saved form of a workflow component: its title, saved property list and help content.
 */
using System;
using System.Collections.Generic;

namespace CalMAN_Workflow
{
    public interface IWorklfowComponent_XML
    {
        String Title { get; set; }

        List<ChildWindowSavedProperty> Properties { get; set; }

        HelpContent_ElementBase_XML Help { get; set; }
    }
}
