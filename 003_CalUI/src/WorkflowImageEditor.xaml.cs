using System;
using System.IO;
using System.Windows;
using CalMAN_Workflow;
using Microsoft.Win32;

namespace CalUI
{
    /// <summary>
    /// Edits the images of a workflow: add an image from a file, replace the picture of one, rename or
    /// remove the user's own images (the system images stay).
    /// </summary>
    public partial class WorkflowImageEditor : Window, IWorkflowImageEditor
    {
        private readonly WorkflowBase ParentWorkflow;

        public WorkflowImageEditor(WorkflowBase workflowParent)
        {
            ParentWorkflow = workflowParent;
            InitializeComponent();
            // The main window owns this dialog, so the dialog stays above it.
            Owner = Application.Current.MainWindow;
            DataContext = workflowParent;
        }

        /// <summary>
        /// This hides Window.ShowDialog so callers get a Windows Forms DialogResult. A call made
        /// through a Window reference still runs the WPF method.
        /// </summary>
        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            return Util.Convert_WPF_ShowDiaglog(base.ShowDialog());
        }

        private static string PromptImageFile()
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif" };
            // Returns null both when the dialog is cancelled and when the chosen file no longer
            // exists.
            if (dialog.ShowDialog() == true && File.Exists(dialog.FileName))
                return dialog.FileName;
            return null;
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            string file = PromptImageFile();
            if (file != null)
            {
                // Each add gets a new Guid, so adding the same file twice gives two separate
                // images.
                WorkflowImage image = new WorkflowImage(WorkflowImageTypes.USER_DEFINED, Path.GetFileNameWithoutExtension(file), Guid.NewGuid().ToString(), File.ReadAllBytes(file));
                ParentWorkflow.WorkflowImages.Add(image);
                ImageList.SelectedItem = image;
            }
        }

        private void Replace_Click(object sender, RoutedEventArgs e)
        {
            WorkflowImage image = ImageList.SelectedItem as WorkflowImage;
            // The file dialog opens only when an image is selected.
            string file = image == null ? null : PromptImageFile();
            if (file != null)
                image.CurrentImageData = File.ReadAllBytes(file);
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            WorkflowImage image = ImageList.SelectedItem as WorkflowImage;
            // System images are never removed.
            if (image != null && !image.IsSystemImage)
                ParentWorkflow.WorkflowImages.Remove(image);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window, and ShowDialog then returns true.
            DialogResult = true;
        }
    }
}
