/*
 * Kinds of help content, None being zero; IHelpContent.ContentType reports one of these.
 */
using System;

namespace CalMAN_Workflow
{
    public enum HelpContentType
    {
        None,
        String,
        RTF,
        FlowDoc,
        ELEMENT_NAME
    }
}
