/*
 * Turns the help content described by one XML node into RTF bytes and serves them through
 * IHelpContent with change notification. The constructor picks a loader by the node's declared
 * type: plain text wrapped in minimal RTF, RTF read from a file or from base64, or a FlowDocument
 * read from a XAML file or base64 XamlPackage and converted on the UI thread. Whatever the source,
 * the object then reports its content type as RTF, and GetHelpSaveData relies on that to write the
 * bytes back as base64. BasicHelpContent is a concrete form of the base with nothing added.
 */
namespace CalMAN_Workflow
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Documents;
    using Cal.CalIO;
    using System.Xml;
    using System.Windows.Media.TextFormatting;
    using System.Xml.Serialization;
    using System.Xml.Schema;

    /// <summary>
    /// Base class so that all objects which contain help can be treated the same
    /// </summary>
    public abstract class HelpContentBase : IHelpContent
    {
        #region Constructors

        public HelpContentBase(HelpContent_ElementBase_XML xmlData)
        {
            // Only these three types load anything; for any other type, or for empty string
            // content, RTF_File stays null. Nobody can be subscribed to PropertyChanged yet, so
            // the setter's notification here reaches no one.
            switch (xmlData.ContentType)
            {
                case HelpContentType.String:
                    // String content is wrapped in minimal RTF markup so it matches the RTF label.
                    if (!String.IsNullOrEmpty(xmlData.StringContent))
                        this.RTF_File = HelpContentBase.LoadFromString(xmlData.StringContent);
                    break;
                case HelpContentType.FlowDoc:
                    RTF_File = HelpContentBase.LoadFromFlowDoc(xmlData);
                    break;
                case HelpContentType.RTF:
                    RTF_File = HelpContentBase.LoadFromRTF(xmlData);
                    break;
            }

            // Set after loading, whatever the source, because every loader above yields RTF bytes;
            // GetHelpSaveData accepts only this type.
            this.ContentType = HelpContentType.RTF;
        }

        #endregion Constructors

        #region Creation Loaders

        private static Byte[] LoadFromRTF(HelpContent_ElementBase_XML data)
        {
            Byte[] returnBytes = new Byte[0];
            // A non-empty file path wins over inline data: if the path is set but the file is
            // missing, the result is an empty array and RTF_Data is not consulted.
            if (!String.IsNullOrEmpty(data.RTF_FilePath))
            {
                FileInfo rtfFile = new FileInfo(data.RTF_FilePath);
                if (rtfFile.Exists)
                {
                    using (FileStream stream = new FileStream(rtfFile.FullName, FileMode.Open, FileAccess.Read))
                    {
                        BinaryReader reader = new BinaryReader(stream);
                        Byte[] Data = reader.ReadBytes((int)rtfFile.Length);
                        MemoryStream returnStream = new MemoryStream(Data);
                        returnBytes = returnStream.ToArray();
                        reader.Close();
                        stream.Close();
                    }
                }
            }
            else if (!String.IsNullOrEmpty(data.RTF_Data))
            {
                // Convert.FromBase64String throws FormatException on malformed input, and nothing
                // here catches it, so it reaches the constructor's caller.
                returnBytes = Convert.FromBase64String(data.RTF_Data);
            }

            return returnBytes;
        }

        /// <summary>
        /// Builds an RTF document by hand and returns it as ASCII bytes. For example, "a{b" becomes
        /// {\rtf1\ansi a\{b}.
        /// </summary>
        private static Byte[] LoadFromString(String text)
        {
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi ");
            foreach (Char c in text)
            {
                // Backslash and braces are RTF control characters and must be escaped, or the text
                // would be read as markup.
                if (c == '\\' || c == '{' || c == '}')
                    rtf.Append('\\').Append(c);
                else if (c == '\n')
                    rtf.Append(@"\par ");
                else if (c == '\r')
                    continue;
                else if (c > 127)
                    rtf.Append(@"\u").Append(unchecked((Int16)c)).Append('?');
                else
                    rtf.Append(c);
            }
            rtf.Append('}');
            return Encoding.ASCII.GetBytes(rtf.ToString());
        }

        private static Byte[] LoadFromFlowDoc(HelpContent_ElementBase_XML data)
        {
            Byte[] returnBytes = new Byte[0];
            FlowDocument FlowDoc_File = null;
            // FlowDocument and TextRange are WPF dispatcher objects, so building and converting
            // them is marshalled onto the application's UI thread. Invoke blocks until that work
            // finishes, so returnBytes is set before the return below.
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                if (!String.IsNullOrEmpty(data.FlowDoc_FilePath))
                {
                    FlowDoc_File = LoadFlowDocFromFile(data.FlowDoc_FilePath);
                }

                // LoadFlowDocFromFile returns an empty document rather than null when the file is
                // missing or fails to load. The base64 data is therefore tried only when the file
                // parses to a root that is not a FlowDocument.
                if (FlowDoc_File == null && !String.IsNullOrEmpty(data.FlowDocData))
                {
                    FlowDoc_File = LoadFlowDocFromBase64String(data.FlowDocData);
                }

                if (FlowDoc_File != null)
                {
                    returnBytes = RichTextBoxDataHelper.ToRTF_ByteArray(FlowDoc_File);
                } 
            }));
            
            return returnBytes;
        }

        private static FlowDocument LoadFlowDocFromFile(String filePath)
        {
            FlowDocument returnDoc = new FlowDocument();

            // Any I/O or XAML parse error is swallowed, and the empty document created above is
            // returned.
            try 
            {
                FileInfo reader = new FileInfo(filePath);
                if (reader.Exists)
                {
                    using (StreamReader stream = new StreamReader(reader.FullName))
                    {
                        returnDoc = LoadFlowDocFromStream(stream);
                    }
                }
            }
            catch { }

            return returnDoc;
        }

        /// <summary>
        /// Virtual so derived content can save differently; this base version writes only RTF, as
        /// base64 in RTF_Data, the same field LoadFromRTF reads back.
        /// </summary>
        public virtual HelpContent_ElementBase_XML GetHelpSaveData()
        {
            HelpContent_ElementBase_XML returnData = new HelpContent_ElementBase_XML();
            switch (this.ContentType)
            {
                case HelpContentType.RTF:
                    returnData.ContentType = HelpContentType.RTF;
                    // RTF_File may be null for a type not handled by the constructor; it is then
                    // saved as empty data.
                    returnData.RTF_Data = Convert.ToBase64String(this.RTF_File ?? new Byte[0]);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("ContentType", "Only RTF data is supported for saving");
            }

            return returnData;
        }

        #region File to Content
        private static FlowDocument LoadFlowDocFromBase64String(String base64Data)
        {
            FlowDocument output = new FlowDocument();
            // A malformed string or package is swallowed, so callers always get a document,
            // possibly empty, never null.
            try
            {
                Byte[] docData = Convert.FromBase64String(base64Data);

                using (MemoryStream docReader = new MemoryStream(docData))
                {
                    TextRange textSource = new TextRange(output.ContentStart, output.ContentEnd);
                    // Load replaces the range spanning the whole new document, filling it with the
                    // decoded content.
                    textSource.Load(docReader, DataFormats.XamlPackage);
                }
                
            } catch { }

            return output;
        }

        /// <summary>
        /// A utility function that returns a byte[] of the doc contents it takes in
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static Byte[] GetFlowDocBytes(FlowDocument doc)
        {
            Byte[] returnBytes = new Byte[0];
            using (MemoryStream docReader = new MemoryStream())
            {
                TextRange textSource = new TextRange(doc.ContentStart, doc.ContentEnd);
                // XamlPackage is the format LoadFlowDocFromBase64String reads, so the base64 of
                // these bytes loads back into an equivalent document.
                textSource.Save(docReader, DataFormats.XamlPackage);
                returnBytes = new Byte[docReader.Length];
                returnBytes = docReader.ToArray();
            }

            return returnBytes;
        }

        #endregion File to Content

        /// <summary>
        /// A utility function to return a FlowDocument from a stream
        /// </summary>
        /// <param name="flowDocStream"></param>
        /// <returns></returns>
        private static FlowDocument LoadFlowDocFromStream(TextReader flowDocStream)
        {
            using (XmlReader reader = XmlReader.Create(flowDocStream))
            {
                // The as cast yields null when the XAML root is some other element, and callers
                // must handle that null.
                return System.Windows.Markup.XamlReader.Load(reader) as FlowDocument;
            }
        }

        #endregion Creation Loaders

        #region IHelpContent Interface Members

        /// <summary>
        /// This tells what type of content is contained in this object
        /// </summary>
        public HelpContentType ContentType { get; protected set; }

        /// <summary>
        /// This return the help content in RTF ByteArray format
        /// </summary>
        public Byte[] RTF_File 
        {
            get
            {
                return this._RTF_File;
            }
            set
            {
                // This compares array references, not contents, so assigning a new array with
                // identical bytes still raises RTF_File.
                if (value != this._RTF_File)
                {
                    this._RTF_File = value;

                    this.OnPropertyChanged("RTF_File");
                }
            }
        }
        private Byte[] _RTF_File;


        /// <summary>
        /// This property returns whether the content should allow editting or not
        /// </summary>
        public Boolean IsReadOnly 
        {
            get
            {
                return this._IsReadOnly;
            }
            set
            {
                if (this._IsReadOnly != value)
                {
                    this._IsReadOnly = value;

                    OnPropertyChanged("IsReadOnly");
                }
            }
        }
        /// <summary>
        /// Help starts out read-only; it becomes editable only when IsReadOnly is set to false.
        /// </summary>
        private Boolean _IsReadOnly = true;

        #endregion IHelpContent Interface Members

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Our property changed event handler for IHelpContent Properties
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A Protected method to notify any listeners that the newWindow propery has been updated - this will fire the event handlers
        /// </summary>
        protected void OnPropertyChanged(String propertyName)
        {
            // Skips raising the event when there are no subscribers.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members

        /// <summary>
        /// A finalizer function to make sure all unmanaged resources are properly cleaned up
        /// </summary>
        ~HelpContentBase()
        {

        }
    }

    /// <summary>
    /// Adds nothing to the base; it lets a HelpContent_ElementBase_XML node be loaded when no
    /// subtype-specific data is needed.
    /// </summary>
    public class BasicHelpContent : HelpContentBase, IHelpContent
    {
        public BasicHelpContent(HelpContent_ElementBase_XML xmlData)
            : base(xmlData)
        {

        }
    }
}
