/*
 * Code-behind for a WPF tree control that shows a workflow's layout categories and their children,
 * and lets the user select, reorder, add, delete, rename, copy and paste, import, export and clear
 * them. Three dependency properties feed it: the app context becomes the DataContext, the selected
 * workflow becomes the tree's ItemsSource, and the selected layout pushes a selection into the
 * tree. Selection also flows the other way: WorkflowTree_Selected and TextBlock_MouseDown store
 * the clicked component in WorkflowTree.Tag and call its _Select method. Menu handlers then act on
 * that Tag, on WorkflowTree.SelectedItem or on CurrentSelectedLayout. Most handlers return early
 * when the app context or its current workflow is null.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using Cal.CalIO;
using CalUI.Helpers;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Linq;
namespace CalUI
{
	public partial class WorkflowTreeControl
	{
		#region Dependency properties declaration

		/// <summary>
		/// Declare app context
		/// </summary>
		public static readonly DependencyProperty CurrentAppContextProperty
			= DependencyProperty.Register("CurrentAppContext", typeof(AppContext), typeof(WorkflowTreeControl));

		/// <summary>
		/// Selected object from Cwandt control, affect workflow treeview object
		/// </summary>
		public static readonly DependencyProperty CurrentSelectedLayoutProperty
			= DependencyProperty.Register("CurrentSelectedLayout", typeof(WorkflowComponent), typeof(WorkflowTreeControl),
										  new PropertyMetadata(UpdateSelectedItemCallback));

		/// <summary>
		/// Selected workflow, pass from appcontext
		/// </summary>
		public static readonly DependencyProperty CurrentSelectedWorkflowProperty
			= DependencyProperty.Register("CurrentSelectedWorkflow", typeof(Workflow), typeof(WorkflowTreeControl),
										  new PropertyMetadata(UpdateWorkflowCallback));
		#endregion
		#region Public Events

		/// <summary>
		/// Call when workflow selected to print
		/// </summary>
		public event RoutedEventHandler PrintRequest;

        #endregion
        #region Public constructor
        public WorkflowTreeControl( )
		{
			InitializeComponent();
			// Binds the control's own DataContext to its CurrentAppContext property, so bindings
			// in the XAML resolve against the app context and follow it when it is replaced.
			Binding binding = new Binding("CurrentAppContext");
			binding.Source = this;
			this.SetBinding(DataContextProperty, binding);
			// Does nothing unless CurrentAppContext and its current workflow are already set at
			// this point.
			ExpandAll();
		}

        #endregion
        #region Dependency properties wrapper

        public AppContext CurrentAppContext
		{
			get
			{
				return (AppContext) GetValue(CurrentAppContextProperty);
			}
			set
			{
				SetValue(CurrentAppContextProperty, value);
			}
		}


		/// <summary>
		/// Object that is selected from Cwandt control(either layout or category)
		/// </summary>
		public WorkflowComponent CurrentSelectedLayout
		{
			get
			{
				return (WorkflowComponent) GetValue(CurrentSelectedLayoutProperty);
			}
			set
			{
				SetValue(CurrentSelectedLayoutProperty, value);
			}
		}

		/// <summary>
		/// Call when cwandt senlected another tab, chnage the tree object focus
		/// </summary>
		private static void UpdateSelectedItemCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			WorkflowTreeControl control = d as WorkflowTreeControl;
			control.UpdateSeletedItem(e);
		}

        private void UpdateSeletedItem(DependencyPropertyChangedEventArgs e)
        {
            // Skips the helper when the tree already has this value selected, so a selection that
            // came from the tree itself is not pushed back into it.
            if (e.NewValue != WorkflowTree.SelectedItem)
            {
                TreeViewHelper.SetSelectedItem(WorkflowTree, e.NewValue);
            }
        }

        public Workflow CurrentSelectedWorkflow
		{
			get
			{
				return (Workflow) GetValue(CurrentSelectedWorkflowProperty);
			}
			set
			{
				SetValue(CurrentSelectedWorkflowProperty, value);
			}
		}

		/// <summary>
		/// Call when change workflow, chnage the tree object accordingly
		/// </summary>
		private static void UpdateWorkflowCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			WorkflowTreeControl control = d as WorkflowTreeControl;
			control.UpdateWorkflow(e);
		}

        private void UpdateWorkflow(DependencyPropertyChangedEventArgs e)
        {
            Workflow wf = (Workflow) e.NewValue;
            // Removes any binding or local value on ItemsSource before the direct assignment below
            // takes over.
            WorkflowTree.ClearValue(ItemsControl.ItemsSourceProperty); //clear current bind
            if (wf != null)
            {
                WorkflowTree.ItemsSource = wf.LayoutCategories;
            }
            else
            {
                WorkflowTree.ItemsSource = null;
            }
            // ExpandAll reads CurrentAppContext.CurrentWorkflow, not wf, so expansion matches the
            // new tree only when both refer to the same workflow.
            ExpandAll();
            // Runs after ExpandAll has selected the first tree item, so the workflow's remembered
            // layout, if it has one, is selected again on top of that default.
            if (wf != null && wf.SelectedCategory != null && wf.SelectedCategory.SelectedLayout != null)
                wf.SelectedCategory.SelectedLayout._Select();
        }
		
        private void ExpandAll()
        {
			if (CurrentAppContext == null || CurrentAppContext.CurrentWorkflow == null)
				return;
			// Dispatcher.Invoke runs the delegate synchronously on the control's UI thread, and
			// inline when the caller is already on that thread, so the expansion is complete when
			// ExpandAll returns.
			Dispatcher.Invoke(new Action(() =>
				{
					for (int i = 0; i < CurrentAppContext.CurrentWorkflow.LayoutCategories.Count; i++)
					{
						TreeViewHelper.ExpandItem(WorkflowTree, CurrentAppContext.CurrentWorkflow.LayoutCategories[i]);
					}
					// Guards the empty case: a workflow with no categories leaves the tree with
					// nothing selected.
					if (WorkflowTree.Items.Count > 0)
						TreeViewHelper.SetSelectedItem(WorkflowTree, WorkflowTree.Items[0]);
				}
				));
		}

		#endregion
		#region Event raized to Main Panel

		/// <summary>
		/// Raises PrintRequest with this control as sender; the null check covers the case where no
		/// handler is attached.
		/// </summary>
		private void OnPrintRequested(RoutedEventArgs clickArgs)
		{
			if (PrintRequest != null)
				PrintRequest(this, clickArgs);
		}

		#endregion

		#region Event handler

		/// <summary>
		/// Move up menu
		/// </summary>
		private void MoveUpLayout_Click(object sender, RoutedEventArgs e)
		{
			if (CurrentAppContext == null)
				return;
			// Tag holds the component last picked by click or tree selection, which need not be
			// the same object as WorkflowTree.SelectedItem.
			WorkflowComponent selectedLayout = WorkflowTree.Tag as WorkflowComponent;
			if (selectedLayout != null)
			{
				// Exact type comparison, so an object of a subclass of Layout or LayoutCategory
				// matches neither branch and nothing moves. A layout moves within the workflow's
				// SelectedCategory, and a category moves within the workflow.
				if (selectedLayout.GetType() == typeof (Layout))
				{
					CurrentSelectedWorkflow.SelectedCategory.MoveUp(selectedLayout as Layout);
				}
				else if (selectedLayout.GetType() == typeof (LayoutCategory))
				{
					CurrentSelectedWorkflow.MoveUp(selectedLayout as LayoutCategory);
				}
			}
		}

		/// <summary>
		/// Move down menu
		/// </summary>
		private void MoveDownLayout_Click(object sender, RoutedEventArgs e)
		{
			if (CurrentAppContext == null)
				return;
			WorkflowComponent selectedLayout = WorkflowTree.Tag as WorkflowComponent;
			if (selectedLayout != null)
			{
				// Same dispatch as the move-up handler: a layout moves within SelectedCategory and
				// a category within the workflow, and only exact types match.
				if (selectedLayout.GetType() == typeof (Layout))
				{
					CurrentSelectedWorkflow.SelectedCategory.MoveDown(selectedLayout as Layout);
				}
				else if (selectedLayout.GetType() == typeof (LayoutCategory))
				{
					CurrentSelectedWorkflow.MoveDown(selectedLayout as LayoutCategory);
				}
			}
		}

		/// <summary>
		/// Event raise when item selected in treeview control
		/// </summary>
		private void WorkflowTree_Selected(object sender, RoutedEventArgs e)
		{
			// OriginalSource is the TreeViewItem whose Selected event bubbled to the tree; items
			// whose data is not a WorkflowComponent leave Tag unchanged.
			TreeViewItem source = e.OriginalSource as TreeViewItem;
			if (source != null)
			{
				if (source.DataContext is WorkflowComponent)
				{
					WorkflowTree.Tag = source.DataContext;
					(source.DataContext as WorkflowComponent)._Select();
				}
			}

		}

		/// <summary>
		/// New category button
		/// </summary>
		private void NewCategory_Click(object sender, RoutedEventArgs e)
		{
			if (CurrentAppContext == null)
				return;
			if (CurrentAppContext.CurrentWorkflow == null)
				return;
			// A category can be added whenever a workflow is loaded, whatever is selected.
			CurrentAppContext.CurrentWorkflow.AddNewLayoutCategory();
		}

		/// <summary>
		/// New layout But
		/// </summary>
		private void NewLayout_Click(object sender, RoutedEventArgs e)
		{
			if (CurrentAppContext == null)
				return;
			if (CurrentAppContext.CurrentWorkflow == null)
				return;
			if (CurrentAppContext.CurrentWorkflow.SelectedCategory == null)
				return;
			// A new layout needs a selected category to go into; without one the click is ignored.
			CurrentAppContext.CurrentWorkflow.SelectedCategory.AddNewLayout();
		}

		/// <summary>
		/// Delete layout or category
		/// </summary>
		private void DeleteLayout_Click(object sender, RoutedEventArgs e)
		{
			if (CurrentAppContext == null)
				return;
			if (CurrentAppContext.CurrentWorkflow == null)
				return;
			WorkflowComponent item = WorkflowTree.SelectedItem as WorkflowComponent;
			if (item == null)
				return;

			// The layout test uses is and accepts subclasses, while the category test below
			// compares exact types. The two checks are independent, and each asks for its own OK
			// or Cancel confirmation; only OK removes the item.
			if (item is Layout)
			{
				System.Windows.Forms.DialogResult result =
					UI_IUserInteraction.GetUserResponse(Util.LOC("CONFIRM_REMOVE_LAYOUT"), Util.LOC("CONFIRM_DELETE"),
						System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);

				if (result == System.Windows.Forms.DialogResult.OK)
				{
					CurrentSelectedWorkflow.SelectedCategory.RemoveLayout(item as Layout);
				}
			}
			if (item.GetType() == typeof (LayoutCategory))
			{

				System.Windows.Forms.DialogResult result =
					UI_IUserInteraction.GetUserResponse(Util.LOC("CONFIRM_REMOVE_CATEGORY"), Util.LOC("CONFIRM_DELETE"),
						System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);

				if (result == System.Windows.Forms.DialogResult.OK)
				{
					CurrentSelectedWorkflow.RemoveLayoutCategory(item as LayoutCategory);
				}
			}
		}

		/// <summary>
		/// Rename layout menu
		/// </summary>
		private void RenameLayout_Click(object sender, RoutedEventArgs e)
		{
			if (CurrentAppContext == null)
				return;
			if (CurrentAppContext.CurrentWorkflow == null || CurrentAppContext.CurrentWorkflow.SelectedCategory == null)
				return;
			if (CurrentAppContext.CurrentWorkflow.SelectedCategory.SelectedLayout == null)
				return;
			// The dialog is created before the Tag check, so it is built even when there is
			// nothing to rename.
			PromptDialog prompt = new PromptDialog(Util.LOC("RENAME_LAYOUT"), Util.LOC("RENAME_PROMPT"));
			WorkflowComponent item = WorkflowTree.Tag as WorkflowComponent;
			if (item != null)
			{
				// Pre-fills the prompt with the current title so the user edits it rather than
				// retyping it.
				prompt.TextBox1.Text = item.TitleProp.Title;
                prompt.ShowDialog();
				// DialogResult is a nullable bool: null when the dialog closed without a result,
				// false on cancel. Only true writes the new title.
				if (prompt.DialogResult != null)
				{
					if (prompt.DialogResult.Value)
					{
						item.TitleProp.Title = prompt.TextBox1.Text;
					}
				}
			}
		}

		/// <summary>
		/// Category Name on click
		/// </summary>
		private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Clicking a category's text selects it the same way tree selection does: it updates
			// Tag and calls _Select.
			TextBlock source = e.OriginalSource as TextBlock;
			if (source != null)
			{
				if (source.DataContext is WorkflowComponent)
				{
					WorkflowTree.Tag = source.DataContext;
					(source.DataContext as WorkflowComponent)._Select();
				}
			}

		}

        private void PropertiesMenuClick( object sender, RoutedEventArgs e )
		{
			if ( CurrentAppContext == null )
				return;
			// Passes no payload; the request type alone tells the app context which child window
			// to open.
			CurrentAppContext.MakeChildWindowRequest( null, ChildWindowRequestType.PropertiesRequest );
		}

        private void HelpMenuClick( object sender, RoutedEventArgs e )
		{
			if ( CurrentAppContext == null )
				return;
			CurrentAppContext.MakeChildWindowRequest( null, ChildWindowRequestType.HelpRequest );
		}

        private void PasteFromPointer_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentAppContext == null)
                return;
            if (CurrentAppContext.CurrentWorkflow == null)
                return;
            var selectedItem = WorkflowTree.SelectedItem as WorkflowComponent;
            if (selectedItem == null)
                return;
			// A copied category is appended to the workflow wherever the selection is. Each paste
			// builds the new item from save data taken from the copy source under
			// WorkflowCopyPate.
			if (CurrentAppContext.WorkflowCopyItem is LayoutCategory)
			{
				CurrentAppContext.CurrentWorkflow.AddNewLayoutCategory(
					(CurrentAppContext.WorkflowCopyItem as LayoutCategory).GetSaveData(WorkflowSaveRestoreTypes.WorkflowCopyPate));
			}
			if (CurrentAppContext.WorkflowCopyItem is LayoutReportBase)
			{
				LayoutCategory selectedCategory = null;
				// The target category is the selected category itself, or the parent of a selected
				// layout or report item.
				if (selectedItem is LayoutCategory)
					selectedCategory = selectedItem as LayoutCategory;
				if (selectedItem is LayoutReportBase)
					selectedCategory = (selectedItem as LayoutReportBase).Parent as LayoutCategory;
				// Only a Layout is pasted here; any other LayoutReportBase copy source does
				// nothing.
				if (selectedCategory != null)
					if (CurrentAppContext.WorkflowCopyItem is Layout)
					{
						selectedCategory.AddNewLayout(
							(CurrentAppContext.WorkflowCopyItem as Layout).GetSaveData(WorkflowSaveRestoreTypes.WorkflowCopyPate));
					}
			}
			if (CurrentAppContext.WorkflowCopyItem is ReportPage)
			{
				// A copied report page is pasted only when a Report is selected; any other
				// selection ignores it.
				if (selectedItem is Report)
				{
					(selectedItem as Report).AddNewReportPage(
						(CurrentAppContext.WorkflowCopyItem as ReportPage).GetSaveData(WorkflowSaveRestoreTypes.WorkflowCopyPate));
				}
			}
        }

        private void SetCopyPointer_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentAppContext == null)
                return;
            if (CurrentAppContext.CurrentWorkflow == null)
                return;
            var selectedItem = WorkflowTree.SelectedItem as WorkflowComponent;
            if (selectedItem == null)
                return;
            // Stores only a reference. Save data is read at paste time, so changes made to the
            // item between copy and paste appear in the pasted item.
            CurrentAppContext.WorkflowCopyItem = selectedItem;
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
			// Export works from CurrentSelectedLayout, not Tag, and only when it is a Layout;
			// categories are not exported.
			Layout selectedLayout = CurrentSelectedLayout as Layout;
			if (selectedLayout != null)
			{
				CurrentAppContext.WFLoadSave.SaveLayout(selectedLayout);
			}
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
          
			Layout selectedLayout = CurrentSelectedLayout as Layout;
			if (selectedLayout != null )
			{
				// The imported layout goes into the parent category of the selected layout; if
				// that parent is not a LayoutCategory, nothing happens.
				LayoutCategory category = selectedLayout.Parent as LayoutCategory;
				if (category != null)
				{
					CurrentAppContext.WFLoadSave.AddLayout(category);
				}
			}
        }

		private void ClearData_Click(object sender, RoutedEventArgs e)
		{
			if (CurrentAppContext == null)
				return;
			WorkflowComponent selectedItem = WorkflowTree.Tag as WorkflowComponent;
			if (selectedItem != null)
			{
				// Exact type checks: a Layout is cleared through its LayoutReportBase base and a
				// LayoutCategory directly, each after an OK or Cancel confirmation with an empty
				// caption.
				if (selectedItem.GetType() == typeof(Layout))
				{

					System.Windows.Forms.DialogResult result =
						UI_IUserInteraction.GetUserResponse(Util.LOC("CONFIRM_LAYOUT_CLEAR"), "",
							System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);

					if (result == System.Windows.Forms.DialogResult.OK)
					{
						(selectedItem as LayoutReportBase).ClearData();
					}
				}
				else if (selectedItem.GetType() == typeof(LayoutCategory))
				{

					System.Windows.Forms.DialogResult result =
						UI_IUserInteraction.GetUserResponse(Util.LOC("CONFIRM_CATEGORY_CLEAR"), "",
							System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);

					if (result == System.Windows.Forms.DialogResult.OK)
					{
						(selectedItem as LayoutCategory).ClearData();
					}
				}
			}
		}

		#endregion
	}
}
