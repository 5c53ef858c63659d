namespace CalMAN_Workflow
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Documents;
    using Cal.CalIO;
    using System.Xml.Serialization;
    using System.Windows.Controls;
    using CalBinding;

    /// <summary>
    /// This class is used as a pass through container for all help content
    /// from a single child window type - each sub design contains ChildWindowHelpContentElement
    /// objects in a list which allows for character content (IE - Details_sRGB) to differ from 
    /// (Details_P3 for instance)
    /// </summary>
    public class ChildWindowHelpContent : IHelpContent
    {

        /// <summary>
        /// Internal Property which contains the currently selected element from the list of elements
        /// </summary>
        private ChildWindowHelpElement ActiveHelpElement;

        private Int32 DefaultIndex;

        private ChartSubType chartSubType;

        /// <summary>
        /// Global locker object to handle thread contention during loading
        /// </summary>
        private static Object locker = new Object();

        /// <summary>
        /// Loading repository object to keep track of which items we have already loaded and
        /// stored for future use
        /// </summary>
        private static Dictionary<String, ChildWindowHelpContent> LoadedHelpFiles = new Dictionary<String, ChildWindowHelpContent>();

        /// <summary>
        /// publically accessible static function to create new help content for this specific 
        /// child window based upon the data within the passed in Xml Data Node
        /// </summary>
        public static ChildWindowHelpContent GetChildHelp(ChildWindowHelpContent_XML xmlData, ChartSubType subType)
        {
            // Cache key example: an item type of A with subtype B gives "A_B", so each window type
            // and subtype pair is built once.
            String HelpKey = xmlData.ItemType.ToString() + "_" + subType.ToString();
            // The unlocked check is a fast path; the second check under the lock stops two threads
            // from adding the same key.
            if (!LoadedHelpFiles.ContainsKey(HelpKey))
            {
            
                lock(locker)
                {
                    if (!LoadedHelpFiles.ContainsKey(HelpKey))
                        LoadedHelpFiles.Add(HelpKey, new ChildWindowHelpContent(xmlData, subType));
                }
                
            }

            // This read happens outside the lock while another thread may be adding to the
            // dictionary.
            return LoadedHelpFiles[HelpKey];
        }

        /// <summary>
        /// List of possible help elements below this node
        /// </summary>
        private List<ChildWindowHelpElement> AvailableHelpElements = new List<ChildWindowHelpElement>();

        #region Constructors

        /// <summary>
        /// internal constructor for this object type
        /// </summary>
        /// <param name="xmlData">the xml data describing the help for this window</param>
        /// <param name="subType">the chart subtype to select help for</param>
        private ChildWindowHelpContent(ChildWindowHelpContent_XML xmlData, ChartSubType subType)
        {
            this.chartSubType = subType;
            this.DefaultIndex = xmlData.DefaultIndex;
            if (xmlData.SubTypeHelp != null)
            {
                foreach (ChildWindowHelpElement_XML item in xmlData.SubTypeHelp)
                {
                    this.AvailableHelpElements.Add(new ChildWindowHelpElement(item));
                }
            }

            if (this.AvailableHelpElements.Count == 0)
            {
                // A blank element is added whenever the list is empty, so ActiveHelpElement is
                // never null and the indexer below is always in range.
                this.AvailableHelpElements.Add(new ChildWindowHelpElement());
            }

            // An out-of-range default falls back to 0, but a negative DefaultIndex is not caught
            // and throws in ResetActiveElement.
            if (this.DefaultIndex >= this.AvailableHelpElements.Count)
            {
                this.DefaultIndex = 0;
            }

            this.ResetActiveElement();
        }

        

        /// <summary>
        /// Handler for a property changed event to watch for changes of the selected subtype
        /// </summary>
        /// <param name="sender">the object that sent this event</param>
        /// <param name="e">the arguments for this event</param>
        private void subTypeProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedSubType")
            {
                this.ResetActiveElement();
            }
        }

        /// <summary>
        /// A method to reset the activeHelpElement to a candidate that is specific for
        /// this window subtype
        /// </summary>
        private void ResetActiveElement()
        {
            ChildWindowHelpElement current = this.ActiveHelpElement;
            // An element whose subtype matches exactly wins over DefaultIndex; when several match,
            // the first in XML order is used.
            ChildWindowHelpElement candidate = this.AvailableHelpElements.FirstOrDefault(ChildWindowHelpElement => ChildWindowHelpElement.SubType == this.chartSubType);

            if (candidate != null)
            {
                this.ActiveHelpElement = candidate;
            }
            else
            {
                this.ActiveHelpElement = this.AvailableHelpElements[this.DefaultIndex];
            }

            // Events are raised only when the active element is a different object;
            // "Stringcontent" uses this casing and there is no property by that name here.
            if (current != this.ActiveHelpElement)
            {
                this.OnPropertyChanged("ContentType");
                this.OnPropertyChanged("Stringcontent");
                this.OnPropertyChanged("RTF_File");
                this.OnPropertyChanged("FlowDoc_File");
            }
        }

        #endregion Constructors

        #region IHelpContent Interface

        public HelpContentType ContentType 
        { 
            get
            {
                return this.ActiveHelpElement.ContentType;
            }
        }


        public Byte[] RTF_File 
        {
            get
            {
                return this.ActiveHelpElement.RTF_File;
                
            }
            // Assignments are ignored, so this content cannot be changed through the setter.
            set
            {
                //This has to do with the editting of help content -- we don't do this for
                //the calman help program
            }
        }

        #endregion IHelpContent Interface

        #region INotifyPropertyChanged Handling
        /// <summary>
        /// Our property changed event handler for IHelpContent Properties
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A private method to notify any listeners that a property has been updated - this will fire the event handlers
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public HelpContent_ElementBase_XML GetHelpSaveData()
        {
            return null;
        }
        
        public FlowDocument FlowDoc_File 
        {
            get
            {
                return null;
            }
        }
    }
}
