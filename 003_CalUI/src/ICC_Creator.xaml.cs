/*
 * Connects ICC creation buttons to an ICC_CreatorVM that is reached only through the control's
 * DataContext. Setting TheAppContext builds a new view model, wraps it in a small private
 * IiccCreatorDataContext adapter and installs that as DataContext, while null clears it. The start
 * and cancel handlers read the view model back from the DataContext on each click and do nothing
 * when none is present.
 */
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;
using System.CodeDom.Compiler;
using System.Windows.Markup;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ICC_Creator.xaml
    /// </summary>
    public partial class ICC_Creator : UserControl
    {
        public ICC_Creator()
        {
            this.InitializeComponent();
        }

        public AppContext TheAppContext
        {
            // Write-only: each non-null set creates a fresh ICC_CreatorVM, so earlier view model
            // state is not carried over.
            set
            {
                if (value != null)
                {
                    ICC_CreatorVM iccVM = new ICC_CreatorVM(value);
                    this.DataContext = new SimpleICC_DataContext(iccVM);
                }
                else
                {
                    this.DataContext = null;
                }

            }
        }
        /// <summary>
        /// Given that the ViewModel will only play the role of a DataContext then,
        /// we can safely cast from IiccCreatorDataContext to ICC_CreatorVM.
        /// </summary>
        /// <returns>The DataContext as a ICC_CreatorVM</returns>
        private ICC_CreatorVM iccVM
        {
            get
            {
                // Read back on each access instead of being cached, so if the DataContext is
                // replaced by any non-adapter value this returns null.
                var dataContext = this.DataContext as IiccCreatorDataContext;
                if (dataContext != null)
                {
                    return dataContext.ICC_VM;
                }  
           
                return null;
            }
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Without a view model the click is ignored rather than failing.
            if (this.iccVM != null)
            {
                iccVM.StartICC_Measurements();
            }


        }
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (this.iccVM != null)
            {
                iccVM.CancelMeasurements();
            }

        }

        /// <summary>
        /// Carries the view model as the DataContext, so XAML bindings presumably address it
        /// through the ICC_VM property.
        /// </summary>
        private class SimpleICC_DataContext : IiccCreatorDataContext
        {
            public SimpleICC_DataContext(ICC_CreatorVM vm)
            {
                this.ICC_VM = vm;
            }
            public ICC_CreatorVM ICC_VM { get; private set; }
        }


    }
}
