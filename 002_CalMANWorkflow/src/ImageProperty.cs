/*
 * Lets a workflow child window pick one of the workflow's shared images, starting from the
 * workflow's default button image. The constructor subscribes to the workflow image collection so
 * that, if the chosen image is removed, the selection falls back to the default; DisposeManaged
 * removes that subscription. Saving writes only the image's unique ID, while restoring also
 * accepts a positional index key when no ID key is present.
 */
using System;
using System.Linq;
using Cal.CalIO;
using System.Collections.Specialized;

namespace CalMAN_Workflow
{
    public class ImageProperty : PropertiesControlVM
    {
        const string IMAGE_INDEX_KEY = "ImageIndex";
        const string IMAGE_ID_KEY = "ImageUniqueIndex";
        ChildWindowBaseVM TheChildContext;

        public ImageProperty(ChildWindowBaseVM childContext)
        {
            DisplayOrder = 8;

            TheChildContext = childContext;

            WF_Image = TheChildContext.ParentWorkflow.NamedImages.BUTTON_DEFAULT;

            TheChildContext.ParentWorkflow.WorkflowImages.CollectionChanged += new NotifyCollectionChangedEventHandler(WorkflowImages_CollectionChanged);
        }

        void WorkflowImages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This runs on any add, remove or reset of the collection, but only a selection that
            // is no longer in the collection gets replaced.
            if (!TheChildContext.ParentWorkflow.WorkflowImages.Contains(WF_Image))
            {
                WF_Image = TheChildContext.ParentWorkflow.NamedImages.BUTTON_DEFAULT;
            }

        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                // first try to get the image from the unique ID key
                ChildWindowSavedProperty imageUniqueID = restoreData.Properties.FindNode(IMAGE_ID_KEY);
                // An ID that matches no image makes FirstOrDefault return null, and the WF_Image
                // setter then keeps the current image; the return still skips the index lookup in
                // that case.
                if (imageUniqueID != null)
                {
                    this.WF_Image = TheChildContext.ParentWorkflow.WorkflowImages.FirstOrDefault(image => image.UniqueID == imageUniqueID.Value);
                    return;
                }

                // if that didn't work, try from index
                ChildWindowSavedProperty imgPathProp = restoreData.Properties.FindNode(IMAGE_INDEX_KEY);
                if (imgPathProp != null)
                {
                    int index;
                    // Example: a stored "2" with three images selects the third one, while "5",
                    // "-1" or non-numeric text leaves the current image in place.
                    if (int.TryParse(imgPathProp.Value, out index)
                        && index >= 0
                        && index < TheChildContext.ParentWorkflow.WorkflowImages.Count)
                    {
                        WF_Image = TheChildContext.ParentWorkflow.WorkflowImages[index];
                    }
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // Only the ID key is written, so data saved here is always restored through the ID
            // branch above.
            saveData.Properties.Add(new ChildWindowSavedProperty(IMAGE_ID_KEY, WF_Image.UniqueID));
        }

        public void PromptNewImage()
        {
            IWorkflowImageEditor imgEditor = UI_Provider.NewWorkflowImageEditor(TheChildContext.ParentWorkflow);
            imgEditor.ShowDialog();
        }

        public System.Collections.ObjectModel.ObservableCollection<WorkflowImage> AllImages
        {
            get
            {
                return TheChildContext.ParentWorkflow.WorkflowImages;
            }
        }

        WorkflowImage _wfImage;
        public WorkflowImage WF_Image
        {
            get
            {
                return _wfImage;
            }
            set
            {
                // A null value is not stored, but the change notification is still raised.
                if (_wfImage != value)
                {
                    if (value != null)
                    {
                        _wfImage = value;
                    }

                    OnPropertyChanged("WF_Image");
                }
            }
        }

        protected override void DisposeManaged()
        {
            this._wfImage = null;
            base.DisposeManaged();

            // Each link is checked for null before unsubscribing, so disposal does not throw when
            // the context, workflow or collection is missing.
            if(this.TheChildContext != null && this.TheChildContext.ParentWorkflow != null && this.TheChildContext.ParentWorkflow.WorkflowImages != null)
                this.TheChildContext.ParentWorkflow.WorkflowImages.CollectionChanged -= WorkflowImages_CollectionChanged;
        }
    }
}
