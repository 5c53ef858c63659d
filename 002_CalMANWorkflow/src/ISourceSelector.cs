using System.Windows.Forms;
using System.Collections.ObjectModel;
using Cal.CalIO;


namespace CalMAN_Workflow
{
    /// <summary>
    /// Provides mathods and properties to aquire a set of <see cref="DataProvider"/>(s), associated with an existing <see cref="Layout"/> or <see cref="DataHistory"/> - which are the containers of the <see cref="DataProvider"/>.
    /// </summary>
    public interface ISourceSelector
    {
        /// <summary>
        /// Shows the selector modally. Read the selected layout, history and contexts after it
        /// returns.
        /// </summary>
        DialogResult ShowDialog();

        /// <summary>
        /// A layout or a history is selected, depending on the DataSourceMode passed in.
        /// </summary>
        Layout SelectedLayout { get; set; }

        DataHistory SelectedHistory { get; set; }

        /// <summary>
        /// Gets a collection of <see cref="ContextWithLocation"/>(s) created from the <see cref="DataProvider"/>(s) within the corresponding <see cref="Layout"/> or <see cref="DataHistory"/>
        /// </summary>
        ObservableCollection<ContextWithLocation> SelectedContexts { get; }
    }
}
