/*
 * Removes images a workflow no longer uses. GetLayoutBaseImages walks every history item of a
 * layout and collects the image of each action button, including the ten numbered buttons of
 * DataHistory items, plus the image of each image property. The two TrimUnusedImages overloads
 * gather these images and drop every other image from the workflow's collection. System images are
 * kept even when unused. Matching goes through WorkflowImage equality, so images are compared by
 * UniqueID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalMAN_Workflow
{
    public static class WorkflowImageHelper
    {
        public static void TrimUnusedImages(Workflow workflow)
        {
            var allUsedImages = new List<WorkflowImage>();
            foreach (var layoutCategory in workflow.LayoutCategories)
            {
                foreach (var layout in layoutCategory.Layouts)
                {
                    allUsedImages.AddRange(GetLayoutBaseImages(layout));
                }
            }

            RemoveUnusedImages(workflow.WorkflowImages, allUsedImages);
        }

        public static void TrimUnusedImages(ReportWorkflow workflow)
        {
            // ReportPages is passed as a single layout, so only its history is scanned.
            var allUsedImages = GetLayoutBaseImages(workflow.ReportPages);

            RemoveUnusedImages(workflow.WorkflowImages, allUsedImages);
        }

        public static List<WorkflowImage> GetLayoutBaseImages(LayoutReportBase layout)
        {
            var usedImages = new List<WorkflowImage>();

            foreach (var layoutItem in layout.History)
            {
                if (layoutItem is DataHistory)
                {
                    var tmpAsDataHistoryChild = (layoutItem as DataHistory);
                    var dataHistoryChildren = new[]
                    {   
                        tmpAsDataHistoryChild.Button1, tmpAsDataHistoryChild.Button2, tmpAsDataHistoryChild.Button3, tmpAsDataHistoryChild.Button4, 
                        tmpAsDataHistoryChild.Button5, tmpAsDataHistoryChild.Button6, tmpAsDataHistoryChild.Button7, tmpAsDataHistoryChild.Button8,
                        tmpAsDataHistoryChild.Button9, tmpAsDataHistoryChild.Button10
                    };
                    // The numbered buttons are checked only for a button property; the loop below
                    // checks every child window for both kinds.
                    foreach (var button in dataHistoryChildren)
                    {
                        CheckButtonProp(usedImages, button);
                    }
                }

                foreach (var window in layoutItem.ChildWindows)
                {
                    CheckButtonProp(usedImages, window);
                    CheckImageProp(usedImages, window);
                }
            }

            return usedImages;
        }

        private static void RemoveUnusedImages(System.Collections.ObjectModel.ObservableCollection<WorkflowImage> workflowImages, List<WorkflowImage> usedImages)
        {
            var unusedImages = new List<WorkflowImage>();

            // Removals are collected first and applied after the loop, because changing an
            // ObservableCollection while enumerating it throws.
            foreach (var image in workflowImages)
            {
                if (!usedImages.Contains(image) && !image.IsSystemImage)
                {
                    unusedImages.Add(image);
                }
            }

           unusedImages.ForEach((unusedImage) => { workflowImages.Remove(unusedImage); });

        }

        private static void CheckButtonProp(List<WorkflowImage> usedImages, ChildWindow window)
        {
            // FirstOrDefault uses an exact type check, so only the first ButtonProperty of a
            // window counts and a derived property type is not matched. A button of any type other
            // than ACTION adds nothing.
            var buttonProp = (ButtonProperty)window.Properties.FirstOrDefault(prop => prop.GetType() == typeof(ButtonProperty));
            if ((buttonProp != null) && (buttonProp.StaticButtonDescription.ButtonType == ButtonTypes.ACTION))
            {
                CheckAddImage(usedImages, buttonProp.StaticButtonDescription.WF_Image);
            }
        }

        private static void CheckImageProp(List<WorkflowImage> usedImages, ChildWindow window)
        {
            var builtImageProp = (ImageProperty)window.Properties.FirstOrDefault(prop => prop.GetType() == typeof(ImageProperty));
            if (builtImageProp != null)
            {
                CheckAddImage(usedImages, builtImageProp.WF_Image);
            }
        }

        private static void CheckAddImage(List<WorkflowImage> usedImages, WorkflowImage imageToCheck)
        {
            // Keeps the list free of duplicates by UniqueID, and a null image is added at most
            // once.
            if (!usedImages.Contains(imageToCheck))
            {
                usedImages.Add(imageToCheck);
            }
        }
    }
}
