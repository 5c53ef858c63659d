/*
 * Child window holding a rich-text document, kept as RTF bytes in RTF_File. Restore tries three
 * entries in order: a base64 RTF entry, then a base64 XAML package entry, then a hex-encoded XAML
 * package entry. The two older forms are converted to RTF through RichTextBoxDataHelper. Saving
 * writes only the RTF entry, and deactivating the window turns off edit mode.
 */
using System;
using System.Text;
using CalBinding;
using System.Windows;
using Cal.CalIO;
using System.Windows.Controls;

namespace CalMAN_Workflow
{
    public class TextWindow : ChildWindow
    {
        public TextWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.TEXTAREA, parent, restoreData, new ChartSubType[] { ChartSubType.NOSUBTYPE }, new RunType[0])
        {

            _EditModeProp = new CheckBoxProperty(CheckBoxTypes.TEXT_EDITMODE);
            CheckBoxProps.CheckBoxes.Add(EditModeProp);
            // Starts as an empty array rather than null, so a new window still saves an RTF entry.
            RTF_File = new byte[0];
            RestoreChildWindow2(restoreData);
        }

        
        CheckBoxProperty _EditModeProp;
        public CheckBoxProperty EditModeProp
        {
            get
            {
                return _EditModeProp;
            }
        }
        private const string DOCUMENT_KEY = "Document";
        private const string DOCUMENT_BASE64_KEY = "Document_64";
        private const string RTF_DOCUMENT_BASE64_KEY = "RTF_Document_64";
        

        byte[] _RTF_File = null;
        public byte[] RTF_File
        {
            get
            {
                return _RTF_File;
            }
            set
            {
                // Compares references, so assigning a new array with the same bytes still raises a
                // change.
                if (value != _RTF_File)
                {
                    _RTF_File = value;
                    OnPropertyChanged("RTF_File");
                }
            }
        }

        

        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
            RestoreLocalData(restoreData);
        }

        void RestoreLocalData(ChildWindowSaved restoreData)
        {
            InRestore = true;
            if (restoreData != null)
            {
                ChildWindowSavedProperty docNode;
                // The RTF key wins when present; the older keys are consulted only when it is
                // absent.
                if (restoreData.Properties.TryFindNode(RTF_DOCUMENT_BASE64_KEY, out docNode))
                {
                    RTF_File = Convert.FromBase64String(docNode.Value);
                }
                else
                {
                    docNode = restoreData.Properties.FindNode(DOCUMENT_BASE64_KEY);
                    if (docNode != null)
                    {
                        RestoreDocument(docNode.Value, true);
                    }
                    else
                    {
                        docNode = restoreData.Properties.FindNode(DOCUMENT_KEY);
                        if (docNode != null)
                            RestoreDocument(docNode.Value, false);
                    }
                }
            }
            InRestore = false;
        }

        /// <summary>
        /// Converts a stored XAML package into RTF: decode the base64 or hex text to bytes, load
        /// them into a FlowDocument, save that as RTF, then remove one exact color table group from
        /// the RTF text. If loading fails the document is empty and RTF_File ends up as an empty
        /// array.
        /// </summary>
        public void RestoreDocument(string doc, bool isBase64)
        {
            byte[] docData;
            if (isBase64)
            {
                docData = Convert.FromBase64String(doc);
            }
            else
            {
                docData = StringToByteArray(doc);
            }

            var docObject = RichTextBoxDataHelper.LoadFlowDoc(docData);
            RTF_File = RichTextBoxDataHelper.ToRTF_ByteArray(docObject);
            var rtf_string = ASCIIEncoding.UTF8.GetString(RTF_File);
            // Only this literal color table text is removed; any other color table is kept as it
            // is.
            rtf_string = rtf_string.Replace("{\\colortbl\\red0\\green0\\blue0;\\red255\\green255\\blue255;\\red238\\green238\\blue238;}", "");
            RTF_File = UTF8Encoding.UTF8.GetBytes(rtf_string);
            
            
        }
        /// <summary>
        /// Reads pairs of hex digits, ignoring dashes, so "0A-FF" becomes { 0x0A, 0xFF }. Errors
        /// are swallowed: an odd trailing digit is dropped ("ABC" gives { 0xAB }), a bad pair
        /// leaves that byte and all later bytes zero, and a null input returns null.
        /// </summary>
        public Byte[] StringToByteArray(String hex)
        {
            Byte[] bytes = null;
            try
            {
                hex = hex.Replace("-", "");
                int NumberChars = hex.Length;
                bytes = new Byte[NumberChars / 2];
                for (int i = 0; i < NumberChars; i += 2)
                    bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            catch { }
            return bytes;
        }


        /// <summary>
        /// Writes the RTF key whenever a document exists, so a restored older format is saved in the
        /// newer format next time.
        /// </summary>
        public override ChildWindowSaved GetXMLData()
        {
            ChildWindowSaved csaSaveData = base.GetXMLData();
            if (RTF_File != null)
            {
                var ds = Convert.ToBase64String(RTF_File);
                csaSaveData.Properties.AddNode(RTF_DOCUMENT_BASE64_KEY, ds);
            }
                
            
            return csaSaveData;
        }
        /// <summary>
        /// Edit mode is cleared on every deactivation, so it is off when the window is next used.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            EditModeProp.IsRequested = false;
        }
    }
}
