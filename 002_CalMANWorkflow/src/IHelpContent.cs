using System;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Expose members that model optional help content for a parent. This interface is used specificaly in <see cref="IActivate.Help"/>. 
    /// </summary>
    public interface IHelpContent: INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the content type for the underlying help attached to this object.
        /// </summary>
        HelpContentType ContentType { get; }

        /// <summary>
        /// Gets or sets the binary content for this help. The ContentType is typically required to know what type of content is present
        /// </summary>
        Byte[] RTF_File { get; set; }

        /// <summary>
        /// Gets the XML type for this help
        /// </summary>

        HelpContent_ElementBase_XML GetHelpSaveData();
    }
}
