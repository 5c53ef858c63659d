using System;
using System.IO;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Defines a property for a child window that displayes a file.<para/>
    /// Capable of find a file, but doesn't allow editing the path explicity.
    /// </summary>
		public class FileSelectorProperty : PropertiesControlVM
    {
        /// <summary>
        /// The path to a file.
        /// </summary>
        public String FilePath
        {
            get { return _Path; }
            set 
            {
                // A path that does not exist is rejected. Change notification is raised anyway so
                // the bound text goes back to the current path.
                if (File.Exists(value))
                {
                    if (_Path != value)
                    {
                        _Path = value;
                        OnPropertyChanged("FilePath");

                    }
                }
                else
                {
                   OnPropertyChanged("FilePath");
                }
            }
        }

        private AppContext MainAppContext;
        private string _Path;
        private string FileFilter;

        public FileSelectorProperty(AppContext mainAppContext,String fileFilter)
        {
            this.DisplayOrder = 10;
            MainAppContext = mainAppContext;
            FileFilter = fileFilter;
        }


        public override void RestoreData(ChildWindowSaved restoreData)
        {
           
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
         
        }


        /// <summary>
        /// Prompt a runtime window to find a file.
        /// </summary>
        public void PromptNewFile()
        {
            OpenFileDialog saveDialog = new OpenFileDialog();


            saveDialog.InitialDirectory = MainAppContext.WFLoadSave.WorkflowPath;
            // This adds the Documents subfolder onto the workflow path as plain text. The workflow
            // path must end with a separator.
            saveDialog.InitialDirectory = saveDialog.InitialDirectory + "Documents\\";
            saveDialog.Filter = FileFilter;

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                if(File.Exists(saveDialog.FileName))
                    this.FilePath = saveDialog.FileName;
            }
        }
    }
}
