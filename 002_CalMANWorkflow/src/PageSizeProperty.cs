/*
 * Maps each supported report page size to its width and height in inches and converts them to
 * pixels at 96 per inch. CurrentPageSize, which starts as Letter, is the only stored state.
 * PageWidth, PageHeight and IsLandscape are computed from it on each read, which is why its setter
 * raises change notifications for all three. The size is saved as its enum name.
 */
using System;
using System.Collections.Generic;

using Cal.CalIO;
namespace CalMAN_Workflow
{
    /// <summary>
    /// Holds an immutable width and height in inches plus an orientation flag; the flag is carried
    /// as a separate value instead of being derived by comparing width and height.
    /// </summary>
    public struct PageSize
    {
        public readonly decimal WidthIN;
        public readonly decimal HeightIN;
        public readonly bool IsLandscape;

        public PageSize(decimal width, decimal height, bool IsLandscape)
        {
            WidthIN = width;
            HeightIN = height;
            this.IsLandscape = IsLandscape;
        }
    }

    public class PageSizeProperty : PropertiesControlVM
    {
        const string SaveKey = "PAGESIZE";

        ReportPageSizes _CurrentPageSize;
        /// <summary>
        /// The pixel and orientation getters index this dictionary, so CurrentPageSize must be one
        /// of these four keys.
        /// </summary>
        Dictionary<ReportPageSizes, PageSize> AvailablePages = new Dictionary<ReportPageSizes, PageSize>()
        {
            {ReportPageSizes.Letter, new PageSize(8.5M, 11, false)}, // Letter, 8.5x11in
            {ReportPageSizes.Letter_Landscape, new PageSize(11, 8.5M, true)}, // Letter_Landscape, 11x8.5in
            {ReportPageSizes.A4, new PageSize(8.267716535433070866141732279M, 11.692913385826771653543307080M, false)},
            {ReportPageSizes.A4_Landscape, new PageSize(11.692913385826771653543307080M, 8.267716535433070866141732279M, true)}


        };

        /// <summary>
        /// Pixels per inch, used by the width and height getters.
        /// </summary>
        decimal DPI = 96M;

        public PageSizeProperty()
        {
            CurrentPageSize = ReportPageSizes.Letter;
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData == null)
                return; 

            ChildWindowSavedProperty pageSize = restoreData.Properties.FindNode(SaveKey);
            if (pageSize != null)
            {
                try
                {
                    // An unrecognised name makes Enum.Parse throw, and the empty catch leaves the
                    // current size.
                    this.CurrentPageSize = (ReportPageSizes)Enum.Parse(typeof(ReportPageSizes), pageSize.Value);
                }
                catch
                { }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            if (saveData == null)
                return;

            saveData.Properties.Add(new ChildWindowSavedProperty(SaveKey, this.CurrentPageSize.ToString()));
        }

        public ReportPageSizes CurrentPageSize
        {
            get { return this._CurrentPageSize; }
            set
            {
                if (value != this._CurrentPageSize)
                {
                    this._CurrentPageSize = value;
                    this.OnPropertyChanged("CurrentPageSize");
                    this.OnPropertyChanged("PageWidth");
                    this.OnPropertyChanged("PageHeight");
                    this.OnPropertyChanged("IsLandscape");
                }
            }
        }

        public int PageWidth
        {
            get
            {
                // Example: Letter is 8.5 × 96 = 816 pixels wide and 11 × 96 = 1056 pixels high.
                // Math.Round brings a fractional decimal product to a whole number before the cast
                // to int.
                int widthInPixels = (int)Math.Round(AvailablePages[CurrentPageSize].WidthIN * DPI);
                return widthInPixels;
            }
        }
        public int PageHeight
        {
            get
            {
                int widthInPixels = (int)Math.Round(AvailablePages[CurrentPageSize].HeightIN * DPI);
                return widthInPixels;
            }
        }

        public bool IsLandscape
        {
            get { return AvailablePages[CurrentPageSize].IsLandscape; }
        }
    }
}
