using System;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Named images filled from the defaults the UI provider holds. Saved built-in images resolve
    /// to the named image with the same ID, so each built-in image exists once per workflow.
    /// </summary>
    public class NamedWorkflowImagesWithLoader : NamedWorkflowImages
    {
        /// <summary>
        /// Loads the named images once; later calls keep the images already handed out.
        /// </summary>
        public void InitializeImages()
        {
            if (BUTTON_DEFAULT != null)
            {
                return;
            }
            BUTTON_DEFAULT = LoadImage(WorkflowImageTypes.BUTTON_DEFAULT);
            EMPTY_LEFT = LoadImage(WorkflowImageTypes.EMPTY_LEFT);
            EMPTY_RIGHT = LoadImage(WorkflowImageTypes.EMPTY_RIGHT);
            METER_READALL = LoadImage(WorkflowImageTypes.METER_READALL);
            METER_READGAMUT = LoadImage(WorkflowImageTypes.METER_READGAMUT);
            METER_READGRAYSCALE = LoadImage(WorkflowImageTypes.METER_READGRAYSCALE);
            METER_READSPECTRUM = LoadImage(WorkflowImageTypes.METER_READSPECTRUM);
            METER_READCONTINUOUS = LoadImage(WorkflowImageTypes.METER_READCONTINUOUS);
            METER_READSINGLE = LoadImage(WorkflowImageTypes.METER_READSINGLE);
            METER_READSINGLEGRAYSCALE = LoadImage(WorkflowImageTypes.METER_READSINGLEGRAYSCALE);
            METER_READSINGLEGAMUT = LoadImage(WorkflowImageTypes.METER_READSINGLEGAMUT);
            METER_READSINGLESPECTRUM = LoadImage(WorkflowImageTypes.METER_READSINGLESPECTRUM);
            METER_STOP = LoadImage(WorkflowImageTypes.METER_STOP);
            HELP = LoadImage(WorkflowImageTypes.HELP);
            DISPLAY_COMMIT = LoadImage(WorkflowImageTypes.DISPLAY_COMMIT);
            DISPLAY_AUTOCAL = LoadImage(WorkflowImageTypes.DISPLAY_AUTOCAL);
            WORKFLOW_NEXT = LoadImage(WorkflowImageTypes.WORKFLOW_NEXT);
            WORKFLOW_PREVIOUS = LoadImage(WorkflowImageTypes.WORKFLOW_PREVIOUS);
            COMPANY_LOGO = LoadImage(WorkflowImageTypes.COMPANY_LOGO);
            MISSING_IMAGE = LoadImage(WorkflowImageTypes.MISSING_IMAGE);
            NO_IMAGE = LoadImage(WorkflowImageTypes.NO_IMAGE);
        }

        /// <summary>
        /// A default the provider does not hold gives an image with no data under the type's name.
        /// </summary>
        private static WorkflowImage LoadImage(WorkflowImageTypes imageType)
        {
            byte[] imageData;
            string name;
            if (!UI_Provider.Provider.GetDefaultImage(imageType, out imageData, out name))
            {
                imageData = null;
                name = imageType.ToString();
            }
            return new WorkflowImage(imageType, name, imageType.ToString(), imageData);
        }

        /// <summary>
        /// Built-in images are saved without their pixels, so they are matched to the named image
        /// of their type; user images are built from the saved data.
        /// </summary>
        public WorkflowImage CreateWorkflowImage(XML_WorkflowImage savedImage)
        {
            InitializeImages();
            foreach (WorkflowImage named in GetCurrentImages())
            {
                if (named != null && named.ImageType.ToString() == savedImage.ImageType)
                {
                    return named;
                }
            }
            return new WorkflowImage(savedImage);
        }
    }
}
