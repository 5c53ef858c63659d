/*
 * Converts between FlowDocument content and byte arrays, either as a XAML package or as RTF;
 * TextWindow uses the load and RTF methods. Each method does its work inside a callback passed to
 * CalUISync.Instance.DoSendSync_ and hands the result back through a captured local variable.
 * ChildWindowRange pairs a text range with a TextBlock that carries a fixed notice.
 */
using System.Linq;
using System.Windows.Documents;
using System.Windows;
using Cal.CalIO;
using System.Windows.Controls;
using System.IO;

namespace CalMAN_Workflow
{
    class ChildWindowRange
    {
        public TextRange textrange;
        public readonly TextBlock childwindow;
        public ChildWindowRange(TextRange tr, ChildWindow cw)
        {
            textrange = tr;
            childwindow = new TextBlock();
            childwindow.Text = "Charts embeded in actionString is not supported.";
        }

    }
    public static class RichTextBoxDataHelper
    {
        
        public static byte[] ToByteArray(FlowDocument doc)
        {
            byte[] byteArray = new byte[0];
            // A null or block-less document gives an empty array without going through the UI
            // sync.
            if (doc == null || doc.Blocks.Count == 0)
                return byteArray;

            CalUISync.Instance.DoSendSync_(o =>
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                        range.Save(stream, System.Windows.DataFormats.XamlPackage);
                        byteArray = new byte[stream.Length];

                        // ToArray copies the stream's contents, so the array stays valid after the
                        // stream is disposed.
                        byteArray = stream.ToArray();
                    }
                });
            return byteArray;
        }
        public static byte[] ToRTF_ByteArray(FlowDocument doc)
        {
            byte[] byteArray = new byte[0];
            // Uses the same empty-input rule as ToByteArray, so RestoreDocument gets an empty RTF
            // array for an empty document.
            if (doc == null || doc.Blocks.Count == 0)
                return byteArray;

            CalUISync.Instance.DoSendSync_(o =>
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                    range.Save(stream, System.Windows.DataFormats.Rtf);

                    byteArray = stream.ToArray();
                }
            });
            return byteArray;
        }

        /// <summary>
        /// Loads a XAML package into a new FlowDocument; load errors are swallowed, and an empty
        /// document is returned in that case.
        /// </summary>
        public static FlowDocument LoadFlowDoc(byte[] arrayByte)
        {
            MemoryStream stream = new MemoryStream(arrayByte);
            FlowDocument doc = null;
            CalUISync.Instance.DoSendSync_(o =>
            {
                doc = new FlowDocument();
                try
                {
                    var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                    range.Load(stream, System.Windows.DataFormats.XamlPackage);
                }
                catch {}
            });
            return doc;
        }
        
    }
}
