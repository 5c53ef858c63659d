/*
 * Exposes a live collection of user fields as a named data source. Each field's Key serves as a
 * property name, GetPropertyValue returns a value object bound to that field, and TrySetField
 * writes text into a field after checking it against the field's type. Collection changes hook or
 * unhook each field's PropertyChanged and announce that PropertyNames changed. A change inside a
 * string field is reported as a PropertyChanged named after that field's key. GetSave and
 * ResotoreFields turn the collection into XML_UserFields records and back through
 * UserFieldSaveRestore.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using Cal.CalIO;
using System.Reflection;

namespace CalMAN_Workflow
{
    public class WorkflowUserFields : ICalDataSourceProvider, INotifyPropertyChanged
    {
        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<IUserFields> UserFields { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Reflection handle for IUserFields.Value, used for field types that have no dedicated
        /// binding property.
        /// </summary>
        private static readonly PropertyInfo fieldValInfo = (from prop in typeof(CalMAN_Workflow.IUserFields).GetProperties() where prop.Name == "Value" select prop).First();

        public WorkflowUserFields()
        {
            UserFields = new ObservableCollection<IUserFields>();
            // Subscribing here means that fields added later, including those added by
            // ResotoreFields, are hooked to UserFieldUpdated automatically.
            UserFields.CollectionChanged += UserFieldsAddRemove;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Removed fields are unsubscribed so they stop raising notifications through this object,
        /// and added fields are subscribed.
        /// </summary>
        void UserFieldsAddRemove(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                //Anything removed
                foreach (object removed in e.OldItems)
                {
                    (removed as IUserFields).PropertyChanged -= UserFieldUpdated;
                }
            }
            if (e.NewItems != null)
            {
                //Anything added
                foreach (object added in e.NewItems)
                {
                    (added as IUserFields).PropertyChanged += UserFieldUpdated;
                }
            }
            OnPropertyChanged("PropertyNames");
        }

        void UserFieldUpdated(object sender, PropertyChangedEventArgs e)
        {
            // Only senders that are StringUserField, or derive from it, are relayed. The event
            // name is the field's key, so listeners keyed on property names see that field as
            // changed.
            if (sender is StringUserField)
            {
                OnPropertyChanged((sender as StringUserField).Key);
            }
        }
        #endregion

        #region Data Source Methods

        public string[] PropertyNames
        {
            get
            {
                return (from p in UserFields
                        select p.Key).ToArray();
            }
        }
        /// <summary>
        /// Returns false when no field has the key or when the text does not fit the type. Numeric
        /// keeps the original text once it parses as a double. Boolean stores the parsed value's
        /// ToString, so "true" becomes "True". MultiValued accepts only a value already in
        /// ValueOptions, and String or any other type accepts anything.
        /// </summary>
        public bool TrySetField(string fieldName, string value)
        {
            IUserFields userField = (from IUserFields field in UserFields
                                     where field.Key == fieldName
                                     select field).FirstOrDefault();
            if (userField != null)
            {
                switch (userField.ValueType)
                {
                    case DataFieldTypes.Numeric:
                        double tempDouble;
                        // double.TryParse uses the current culture, so whether "1,5" or "1.5"
                        // parses depends on the machine's number format.
                        if (double.TryParse(value, out tempDouble))
                        {
                            userField.Value = value;
                            return true;
                        }
                        break;
                    case DataFieldTypes.Boolean:
                        bool tempBool;
                        if (bool.TryParse(value, out tempBool))
                        {
                            userField.Value = tempBool.ToString();
                            return true;
                        }
                        break;
                    case DataFieldTypes.MultiValued:
                        MultiValueUserField multiValueUF = userField as MultiValueUserField;
                        if (multiValueUF != null && multiValueUF.ValueOptions.Contains(value))
                        {
                            multiValueUF.Value = value;
                            return true;
                        }
                        break;
                    default:
                        userField.Value = value;
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Starts from an error value whose tooltip names the missing property and replaces it with
        /// a bound value when a field with that key exists. When several fields share a key, the
        /// first one wins.
        /// </summary>
        public IFieldValue GetPropertyValue(string propertyName)
        {
            IFieldValue returnValue = new StringFieldValue(Localizer.LOC("ERR")) { FieldToolTip = string.Format(Localizer.LOC("FIELD_NOT_FOUND"), propertyName) };
            var userField = (from UserField in UserFields
                             where UserField.Key == propertyName
                             select UserField).FirstOrDefault();
            if (userField != null)
            {
                switch (userField.ValueType)
                {
                    case DataFieldTypes.Numeric:
                        returnValue = new BoundDoubleFieldValue(userField, NumericUserField.NumericProp);
                        break;
                    case DataFieldTypes.Boolean:
                        returnValue = new BoundBoolFieldValue(userField, BoolUserField.BoolProp);
                        break;
                    case DataFieldTypes.MultiValued:
                        // Binds both the selected Value and the list of allowed options, both read
                        // from the same field.
                        returnValue = new BoundMultiObjFieldValue(userField, MultiValueUserField.ValueProp, userField, MultiValueUserField.ValueOptionsProp);
                        break;
                    case DataFieldTypes.String:
                        returnValue = new BoundStringFieldValue(userField, StringUserField.ValueProp);
                        break;
                    default:
                        returnValue = new BoundStringFieldValue(userField, fieldValInfo);
                        break;
                }
            }
            return returnValue;
        }
        #endregion

        #region Save/Resore
        /// <summary>
        /// Produces one record per field, in collection order.
        /// </summary>
        public XML_UserFields[] GetSave()
        {
            List<XML_UserFields> savedList = new List<XML_UserFields>();

            foreach (IUserFields userField in UserFields)
            {
                savedList.Add(UserFieldSaveRestore.SaveUserField(userField));
            }

            return savedList.ToArray();
        }
        /// <summary>
        /// A restored field is added only when no current field has its key. Fields already
        /// present, and the first of any duplicate keys in savedFields, are therefore kept.
        /// </summary>
        public void ResotoreFields(XML_UserFields[] savedFields)
        {
            foreach (XML_UserFields savedData in savedFields)
            {
                IUserFields tempField = UserFieldSaveRestore.RestoreUserField(savedData);
                //Don't replace duplicate values.
                if (!UserFields.Any(t => t.Key == tempField.Key))
                {
                    UserFields.Add(tempField);
                }
            }
        }
        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
