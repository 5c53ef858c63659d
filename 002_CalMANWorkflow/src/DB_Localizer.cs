/*
 * Translates database column names between the names of a selected DB_Definition and a fallback
 * default definition, and keeps that selection in step with a Preferences object. The path
 * constructor deserializes a DB_Definitions document from an XML file and takes its definition
 * list and default definition. It then picks the definition whose name matches the stored
 * preference, or else the first one. Each accepted change of SelectedDefinition raises
 * SelectedDefinitionChanged and PropertyChanged, then writes the new name back into the
 * preferences. Localize and Delocalize ask the selected definition first and fall back to the
 * default definition when the name comes back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Cal.CalIO;
using Cal.CalDB;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class DB_Localizer : IDB_Localizer, INotifyPropertyChanged
    {
        private ConfigurationManager configManager;
        public List<DB_Definition> AvailableDefinitions { get; private set; }
        #region Selected Definition Properties and Routed Events
        public event EventHandler SelectedDefinitionChanged;
        private string filePath;

        private DB_Definition defaultDefinition;

        private Preferences selectedDB_StorageLoc;
        #endregion
        /// <summary>
        /// Builds a localizer with one definition, named by the localized "DEFAULT" text, and an
        /// empty fallback definition; with no preferences object, the selection is never stored.
        /// </summary>
        public DB_Localizer()
        {

            AvailableDefinitions = new List<DB_Definition>();
            AvailableDefinitions.Add(new DB_Definition() { Name = Localizer.LOC("DEFAULT") });
            SelectedDefinition = AvailableDefinitions[0];
            defaultDefinition = new DB_Definition();

        }
        public DB_Localizer(string path, ConfigurationManager configManager, Preferences selectedDBStorage)
        {
            selectedDB_StorageLoc = selectedDBStorage;
            filePath = path;
            this.configManager = configManager;

            System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(DB_Definitions));
            string s = CalXML_Writer.GetXmlString(path);
            System.IO.StringReader stringReader = new System.IO.StringReader(s);
            // Deserialize throws on malformed XML, so a bad file stops construction before any
            // definition is selected.
            DB_Definitions deJ = (DB_Definitions)mySerializer.Deserialize(stringReader);
            AvailableDefinitions = deJ.Definitions;
            if (deJ.DefaultDefinition == null)
            {
                //Force empty?
                defaultDefinition = new DB_Definition();
            }
            else
            {
                defaultDefinition = deJ.DefaultDefinition;
            }
            //There should be a globally default one.
            DB_Definition possibleMatch = AvailableDefinitions.FirstOrDefault(def => def.Name == selectedDB_StorageLoc.SelectedDB_Definition);
            // If no name matches and the list is empty, neither branch runs and SelectedDefinition
            // stays null.
            if (possibleMatch != null)
            {
                // The backing field starts as null, so this assignment passes the setter's checks:
                // it raises both events and writes the name back to the preferences.
                SelectedDefinition = possibleMatch;
            }
            else if (AvailableDefinitions.Count > 0)
            {
                SelectedDefinition = AvailableDefinitions[0];
            }
        }
        #region Property Methods
        public DB_Definition SelectedDefinition
        {
            get { return _SelectedDefinition; }
            // Values that are null, equal to the current definition, or not in
            // AvailableDefinitions are dropped without notice; only an accepted value raises
            // events and is saved.
            set
            {
                //Definition can not be set to null
                if (value != null && _SelectedDefinition != value && AvailableDefinitions.Contains(value))
                {
                    _SelectedDefinition = value;
                    OnSelectedDefinitionChanged();
                    OnPropertyChanged("SelectedDefinition");

                    SaveCurrentDefinition();
                }
            }
        }
        private DB_Definition _SelectedDefinition;
        public string Localize(string columnName)
        {
            return Localize(columnName, false);
        }
        /// <summary>
        /// A name counts as unknown when a definition returns it unchanged. For example, if the
        /// selected definition returns "X" for "X", the default definition is tried; if it also
        /// returns "X", the result is "X", or "" when returnEmptyOnUnknown is true.
        /// </summary>
        public string Localize(string columnName, bool returnEmptyOnUnknown)
        {
            string localizedName = SelectedDefinition.Localize(columnName);
            //Special case of writing special column like Signal Value to DB. 
            //This trys to localize to database name and fails. We want the default name.
            if (localizedName == columnName)
            {
                localizedName = defaultDefinition.Localize(columnName);
            }
            //Old Behave with special case from above should no longer be required.
            if (localizedName == columnName)
            {
                if (returnEmptyOnUnknown) return "";
            }
            return localizedName;
        }
        /// <summary>
        /// Uses the same fallback as Localize in the other direction, but has no empty-string
        /// option, so an unknown name comes back as given.
        /// </summary>
        public string Delocalize(string columnName)
        {
            string delocalizedName = SelectedDefinition.Delocalize(columnName);
            if (delocalizedName == columnName)
            {
                delocalizedName = defaultDefinition.Delocalize(columnName);
            }
            return delocalizedName;
        }
        /// <summary>
        /// Records only the definition's name. Under the parameterless constructor there is no
        /// preferences object, so nothing is stored.
        /// </summary>
        private void SaveCurrentDefinition()
        {
            if (selectedDB_StorageLoc != null)
                selectedDB_StorageLoc.SelectedDB_Definition = SelectedDefinition.Name;
        }
        #endregion

        #region Property Notifiers
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot lead to a call on null.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        private void OnSelectedDefinitionChanged()
        {
            var handler = SelectedDefinitionChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }
        #endregion
    }
}
