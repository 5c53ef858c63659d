/*
 * Holds a text user field as a key/value pair that raises PropertyChanged on every real change. It
 * also converts user fields to and from the XML_UserFields record used for saving. SaveUserField
 * writes the key, the value and the field type's enum name, plus the option list for multi-valued
 * fields. RestoreUserField parses that name back and builds the matching field class, treating a
 * type name it cannot parse as String.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using Cal.CalIO;
using System.Reflection;

namespace CalMAN_Workflow
{
    public class StringUserField : IUserFields, INotifyPropertyChanged
    {
        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;
        public DataFieldTypes ValueType
        {
            get { return DataFieldTypes.String; }
        }

        private string _Key;
        private string _Value;
        #endregion

        /// <summary>
        /// Reflection handle for Value, looked up once, so that bound field values can read and
        /// write the property through its PropertyInfo.
        /// </summary>
        public static readonly PropertyInfo ValueProp = (from prop in typeof(CalMAN_Workflow.StringUserField).GetProperties() where prop.Name == "Value" select prop).First();

        /// <summary>
        /// Value starts as an empty string rather than null.
        /// </summary>
        public StringUserField(string Key)
        {
            this.Key = Key;
            this.Value = "";
        }
        public string Key
        {
            get { return this._Key; }
            set
            {
                // Notifies only on an actual change, so setting the same key twice raises one
                // event.
                if (this._Key != value)
                {
                    this._Key = value;
                    NotifyPropertyChanged("Key");
                }
            }
        }

        public string Value
        {
            get { return this._Value; }
            set
            {
                if (this._Value != value)
                {
                    this._Value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        #region Property Changed

        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }

    #region Saving UserFields
    public static class UserFieldSaveRestore
    {
        /// <summary>
        /// Returns null for null input.
        /// </summary>
        public static IUserFields RestoreUserField(XML_UserFields savedData)
        {
            IUserFields returnField = null;
            if (savedData != null)
            {
                DataFieldTypes fieldType;
                // For example, a FieldType of "Numeric" yields a NumericUserField, while an
                // unrecognized type name falls through to StringUserField.
                if(!Utility.EnumTryParse(savedData.FieldType, out fieldType))
                {
                    fieldType = DataFieldTypes.String;
                }
                switch (fieldType)
                {
                    case DataFieldTypes.Boolean:
                        returnField = new BoolUserField(savedData.Key) { Value = savedData.Value };
                        break;
                    case DataFieldTypes.Numeric:
                        returnField = new NumericUserField(savedData.Key) { Value = savedData.Value };
                        break;
                    case DataFieldTypes.MultiValued:
                        returnField = new MultiValueUserField(savedData.Key) { Value = savedData.Value };
                        if (savedData.ValueOptions != null)
                        {
                            // Options are appended after Value is set, so the restored value is
                            // not checked against them here.
                            Utility.ForEach(savedData.ValueOptions, (tempString) => (returnField as MultiValueUserField).ValueOptions.Add(tempString));
                        }
                        break;
                    case DataFieldTypes.String:
                    default:
                        returnField = new StringUserField(savedData.Key) { Value = savedData.Value };
                        break;
                }
            }
            return returnField;
        }

        public static XML_UserFields SaveUserField(IUserFields fieldInfo)
        {
            XML_UserFields savedData = new XML_UserFields()
            {
                Key = fieldInfo.Key,
                Value = fieldInfo.Value,
                FieldType = fieldInfo.ValueType.ToString()
            };
            if (fieldInfo.ValueType == DataFieldTypes.MultiValued)
            {
                // ToArray builds a new array, so the saved record does not share the field's live
                // option list.
                savedData.ValueOptions = (fieldInfo as MultiValueUserField).ValueOptions.ToArray();
            }
            return savedData;
        }
    }
    #endregion
}
