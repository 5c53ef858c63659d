using CalMAN_Workflow;
using Cal.CalIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace CalUI
{
    /// <summary>
    /// Maps database column names to the aliases of the selected definition, falling back to a
    /// default definition, and records the selected name in the supplied preferences.
    /// </summary>
    public class DB_Localizer : INotifyPropertyChanged, Cal.CalDB.IDB_Localizer 
    {
        #region local variables
        private ConfigurationManager configManager;
        private string filePath;

        private Cal.CalDB.DB_Definition defaultDefinition;
        public List<Cal.CalDB.DB_Definition> AvailableDefinitions { get; private set; }
        private Preferences selectedDB_StorageLoc;
        public event EventHandler SelectedDefinitionChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region contructors
        /// <summary>
        /// Parameterless form: one empty definition named by the localized "DEFAULT" string,
        /// selected at once; with no preferences nothing is saved on selection.
        /// </summary>
        public DB_Localizer()
        {
            AvailableDefinitions = new List<Cal.CalDB.DB_Definition> { new Cal.CalDB.DB_Definition() { Name = Util.LOC("DEFAULT") } };
            SelectedDefinition = AvailableDefinitions[0];
            defaultDefinition = new Cal.CalDB.DB_Definition();
        }
        public DB_Localizer(String path, ConfigurationManager configManager, Preferences selectedDBStorage)
        {
            this.selectedDB_StorageLoc = selectedDBStorage;
            this.filePath = path;
            this.configManager = configManager;
            // The definitions file is read whole into a string and deserialized as DB_Definitions;
            // a read or parse failure propagates out of the constructor.
            var serializer = new XmlSerializer(typeof(Cal.CalDB.DB_Definitions));

            var xmlString = CalXML_Writer.GetXmlString(path);

            using (var rdr = new System.IO.StringReader(xmlString))
            {
                var theData = (Cal.CalDB.DB_Definitions) serializer.Deserialize(rdr);
                AvailableDefinitions = theData.Definitions;
                // A file without a default definition still gets an empty one, so the fallback
                // lookups in Localize and Delocalize never see a null default.
                if (theData.DefaultDefinition == null)
                {
                    defaultDefinition = new Cal.CalDB.DB_Definition();
                }
                else
                {
                    defaultDefinition = theData.DefaultDefinition;
                }
            }

            // Restores the selection saved by name in the preferences; when no name matches, the
            // first definition is used.
            var selectedDB = AvailableDefinitions.FirstOrDefault(def => def.Name == selectedDB_StorageLoc.SelectedDB_Definition); 
            if (selectedDB != null)
            {
                SelectedDefinition = selectedDB;
                return;
            }
            // default the selected value to something that isn't null.
            else if (AvailableDefinitions.Count > 0)
            {
                SelectedDefinition = AvailableDefinitions[0];
            }
        }
        #endregion

        #region public properties
        private Cal.CalDB.DB_Definition _SelectedDefinition;
        /// <summary>
        /// The currently we are localizing for.
        /// </summary>
        public Cal.CalDB.DB_Definition SelectedDefinition
        {
            get
            {
                return _SelectedDefinition;
            }
            set
            {
                // The setter ignores null, the current value and any definition not in
                // AvailableDefinitions, so events fire and the preference is written only on a
                // real change.
                if (value != null && _SelectedDefinition != value && AvailableDefinitions.Contains(value))
                {
                    _SelectedDefinition = value;
                    OnSelectedDefinitionChanged();
                    OnPropertyChanged("SelectedDefinition");
                    // Saving runs after the change events, so handlers see the new selection
                    // before the preference is updated.
                    SaveCurrentDefinition();
                }
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Gets the alias version of columnName in the currently selected definition.
        /// Call SelectedDefinition first, then this.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public String Localize(String columnName)
        {
            return Localize(columnName, false);// use false when loading db_definitions
        }
        /// <summary>
        /// Lookup order is the selected definition, then the default one; an unchanged name means
        /// "not found" in that definition.
        /// </summary>
        public String Localize(String columnName, bool returnEmptyOnUnknown)
        {
            var theValue = SelectedDefinition.Localize(columnName);
            if (theValue == columnName) // the selected one doesn't contain the columnName so check the default one
            {
                theValue = defaultDefinition.Localize(columnName);
            }
            if (theValue == columnName)// neither definition contains the columnName so return "" 
            {
                // With returnEmptyOnUnknown, a name unknown to both definitions comes back as "";
                // otherwise the name itself is returned.
                if (returnEmptyOnUnknown) { return ""; }
            }
            return theValue;
        }
        /// <summary>
        /// Gets the column name, when passed an alias version for a specific column.
        /// Call SelectedDefinition first, then this.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public String Delocalize( String columnName)
        {
            var theValue = SelectedDefinition.Delocalize(columnName);
            if (theValue == columnName) // the selected one doesn't contain the columnName so check the default one
            {
                theValue = defaultDefinition.Delocalize(columnName);
            }
            return theValue;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Tells the user preferences folder to save the currently selected definition as the default definition when loaded.
        /// </summary>
        private void SaveCurrentDefinition()
        {
            // Null when built by the parameterless constructor, so the selection is then kept in
            // memory only.
            if (selectedDB_StorageLoc != null)
            {
                selectedDB_StorageLoc.SelectedDB_Definition = SelectedDefinition.Name;
            }
        }
        #endregion

        #region event members
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private void OnSelectedDefinitionChanged()
        {
            if (SelectedDefinitionChanged != null)
                SelectedDefinitionChanged(this, new EventArgs());
        }
        #endregion
    }
}
