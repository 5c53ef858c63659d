/*
 * Keeps one image in three forms: raw bytes, a System.Drawing image and a UI_Provider native
 * object. Each of the three setters turns its value into bytes, and SetImage rebuilds all three
 * forms from those bytes before raising PropertyChanged for each. Identity is the UniqueID alone,
 * which equality and hashing use. GetSaveData writes the image to an XML_WorkflowImage, and the
 * XML constructor reads one back.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace CalMAN_Workflow
{
    public class WorkflowImage : INotifyPropertyChanged
    {
        public WorkflowImageTypes ImageType { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _Name; 
        private byte[] _CurrentImageData;
        private object _NativeImage;
        private System.Drawing.Image _CurrentFormsImage;
        private bool ImageIsResource;

        public WorkflowImage(string uniqueID)
        {
            this.UniqueID = uniqueID;
            this.ImageType = WorkflowImageTypes.USER_DEFINED;
        }

        /// <summary>
        /// Name goes to the field, not the property, so a system image gets a name even though the
        /// setter refuses to change it. Any type other than USER_DEFINED is marked as a resource,
        /// which keeps its bytes out of saved data.
        /// </summary>
        public WorkflowImage(WorkflowImageTypes imageType, string name, string uniqueID, byte[] imageData)
        {
            _Name = name;
            ImageType = imageType;
            CurrentImageData = imageData;
            UniqueID = uniqueID;

            if (imageType != WorkflowImageTypes.USER_DEFINED)
            {
                ImageIsResource = true;
            }
        }

        public WorkflowImage(XML_WorkflowImage restoreData)
        {
            Name = restoreData.Name;

            try
            {
                // A type name that is missing or does not parse falls back to USER_DEFINED.
                ImageType = (WorkflowImageTypes)Enum.Parse(typeof(WorkflowImageTypes), restoreData.ImageType);
            }
            catch{ImageType = WorkflowImageTypes.USER_DEFINED;}

            // A system image's ID is its type name, so every restored image of one type compares
            // equal. A user image keeps its stored ID or gets a new GUID.
            if (ImageType != WorkflowImageTypes.USER_DEFINED)
            {
                this.UniqueID = ImageType.ToString();
            }
            else if (!string.IsNullOrEmpty(restoreData.UniqueID))
            {
                this.UniqueID = restoreData.UniqueID;
            }
            else
            {
                this.UniqueID = Guid.NewGuid().ToString();
            }

            if (restoreData.IsBase64)
            {
                CurrentImageData = Convert.FromBase64String(restoreData.HexEncodedBinary);
            }
            else
            {
                CurrentImageData = StringToByteArray(restoreData.HexEncodedBinary);
            }
        }

        public XML_WorkflowImage GetSaveData()
        {
            XML_WorkflowImage dataToSave = new XML_WorkflowImage();

            dataToSave.CompressionScheme = ImageCompressionScheme.PNG;
            dataToSave.Name = this.Name;
            
            //Image resources will auto create when needed (IE: the CalMANWorkflow version of this file changed)
            if (!ImageIsResource)
            {
                dataToSave.IsBase64 = true;
                // Encoded from NativeImage, not from the stored bytes; an image without a native
                // form saves an empty string.
                dataToSave.HexEncodedBinary = this.SerializeImage();
            }

            dataToSave.UniqueID = UniqueID;
            dataToSave.ImageIsResource = ImageIsResource;

            dataToSave.ImageType = this.ImageType.ToString();

            return dataToSave;
        }

        private string SerializeImage()
        {
            var currentImage = this.NativeImage;
            if (currentImage != null)
            {
                var convertedImage = UI_Provider.ConvertUI_ImageToBytes(currentImage);
                return Convert.ToBase64String(convertedImage);
            }
            return "";
        }
        
        private static byte[] StringToByteArray(String hex)
        {
            int NumberChars = hex.Length;
            // Reads the text as pairs of hex digits, so "0AFF" gives {0x0A, 0xFF}. With an odd
            // length, the last Substring runs past the end and throws.
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                // A rename of a system image is ignored, and no event fires when the name is
                // unchanged.
                if (!IsSystemImage && _Name != value)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public byte [] CurrentImageData
        {
            get { return _CurrentImageData; }
            set
            {
                // Compares array references, not contents. A new array with the same bytes still
                // rebuilds every form, and an image built with null data never runs SetImage.
                if (_CurrentImageData != value)
                {
                    this.SetImage(value);
                }
            }
        }

        public object NativeImage
        {
            get { return _NativeImage; }
            set
            {
                if (_NativeImage != value)
                {
                    // The stored NativeImage is rebuilt from these bytes by ConvertToUI_Image
                    // rather than assigned directly.
                    var asBytes = UI_Provider.ConvertUI_ImageToBytes(value);
                    this.SetImage(asBytes);
                }
            }
        }

        private void SetImage(byte[] rawData)
        {
            // The bytes are stored first because the other two forms are made from them. Events
            // fire only after every form is set, so a handler sees a consistent image.
            this._CurrentImageData = rawData;
            this._CurrentFormsImage = Cal.CalDB.ImageByteConverter.GetImageEX(rawData);
            this._NativeImage = UI_Provider.ConvertToUI_Image(rawData);

            this.OnPropertyChanged("CurrentImageData");
            this.OnPropertyChanged("CurrentFormsImage");
            this.OnPropertyChanged("NativeImage");
        }

        public System.Drawing.Image CurrentFormsImage
        {
            get
            {
                return _CurrentFormsImage;
            }
            set
            {
                if (value != _CurrentFormsImage)
                {
                    var asBytes = Cal.CalDB.ImageByteConverter.GetBytes(value);
                    this.SetImage(asBytes);
                }
            }
        }

        public string UniqueID { get; private set; }
         
        public bool IsSystemImage { get { return ImageType != WorkflowImageTypes.USER_DEFINED; } }

        private void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so that a handler removed between the check and the call cannot
            // cause a call through null.
            PropertyChangedEventHandler tmpHandler = PropertyChanged;
            if (tmpHandler != null)
            {
                tmpHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region Equals and GetHashCode Overrides
        public static bool operator == (WorkflowImage lhImage, WorkflowImage rhImage)
        {
            if (ReferenceEquals(lhImage, null) || ReferenceEquals(rhImage, null))
            {
                return ReferenceEquals(lhImage, rhImage);
            }
            else
            {
                // Only UniqueID is compared, so two images with different pixels but the same ID
                // are equal.
                return (lhImage.UniqueID == rhImage.UniqueID);
            }
        }
        
        public static bool operator != (WorkflowImage lhImage, WorkflowImage rhImage)
        {
            return !(lhImage == rhImage);
        }
        
        public override bool Equals(object obj)
        {
            WorkflowImage asImage = obj as WorkflowImage;

            return (this == asImage);
        }
        
        public override int GetHashCode()
        {
            // UniqueID is set only in constructors, so the hash stays fixed while the image sits
            // in a hash-based collection.
            return this.UniqueID.GetHashCode();
        }
        #endregion

    }
}
