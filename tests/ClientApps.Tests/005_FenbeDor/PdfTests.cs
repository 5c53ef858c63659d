using System;
using System.IO;
using System.Linq;
using FenbeDor;
using NCommon;
using PDF;
using Xunit;

namespace ClientApps.Tests.FenbeDorTests
{
    public class PdfTests : IDisposable
    {
        readonly string mXps = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xps");
        readonly string mPdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

        public void Dispose()
        {
            File.Delete(mXps);
            File.Delete(mPdf);
        }

        void Export(bool pDeflate)
        {
            NAPackage lPackage = XpsPackageTests.BuildPackage(mXps);
            using (var lWriter = new BinaryWriter(File.Create(mPdf)))
            {
                var lStream = new NOutputStream();
                lStream.setStream(lWriter);
                lPackage.exportToPDFWithBackend(lStream, new NAProgressReporter(), pDeflate);
            }
        }

        [Fact]
        public void ExportsThePagesAndTheirTextAsPdf()
        {
            Export(false);
            var lFile = new PDFFile();
            lFile.initialize();
            lFile.read(mPdf);
            var lRoot = new PDFNavigator();
            Assert.True(lFile.mTrailer.getKey("Root", lRoot));
            var lReference = new PDFIndirectReference();
            lReference.initialize(lRoot);
            var lCatalog = new PDFNavigator();
            Assert.True(lReference.resolve(lCatalog));
            lCatalog.advanceObjHeader();
            NAPPageTree lPages = new NAPCatalog(lCatalog).getPages();
            Assert.Equal(2, lPages.getCount());

            NAPContentStream lContents = lPages.getKids().getPage(0).getContents();
            Assert.True(lContents.hasData());
            var lData = new PDFNavigator();
            lContents.getData(lData);
            string lText = lData.asStringWithLength(lContents.getLength());
            // TinyFont gives character c the glyph c - 31, so "Hello" is drawn as glyphs 41, 70, 77, 77, 80.
            string lGlyphs = string.Concat(lText.Split('<').Skip(1).Select(s => (char)(Convert.ToInt32(s.Substring(0, 4), 16) + 31)));
            Assert.Equal("Hello World", lGlyphs);
        }

        [Fact]
        public void WritesTheObjectsAsHtmlWithTheirTextAsText()
        {
            var lFile = new PDFFile();
            lFile.initialize();
            lFile.create(mPdf);
            var lInfo = new PDFNavigator();
            Assert.True(lFile.mTrailer.getKey("Info", lInfo));
            var lReference = new PDFIndirectReference();
            lReference.initialize(lInfo);
            Assert.True(lReference.resolve(lInfo));
            var lDictionary = new PDFDictionary();
            lDictionary.initialize(lInfo);
            lDictionary.setKey("Title", "(a<b & c)", true);
            var lBuffer = new MemoryStream();
            var lStream = new NOutputStream();
            lStream.setStream(new BinaryWriter(lBuffer));
            lFile.writeHtml(lStream);
            string lHtml = System.Text.Encoding.UTF8.GetString(lBuffer.ToArray());
            Assert.Contains("<li>Title: (a&lt;b &amp; c)", lHtml);
            Assert.Contains("<a href=\"#obj1-0\">ref 1 0</a>", lHtml);

            // a stream with a filter other than FlateDecode shows its data as it is stored
            string lPdf = "%PDF-1.4\n1 0 obj\n<< /Type /Catalog >>\nendobj\n"
                + "2 0 obj\n<< /Length 11 /Filter /ASCIIHexDecode >>\nstream\n48656C6C6F>\nendstream\nendobj\n";
            lPdf += "xref\n0 3\n0000000000 65535 f \n" + lPdf.IndexOf("1 0 obj").ToString("D10") + " 00000 n \n"
                + lPdf.IndexOf("2 0 obj").ToString("D10") + " 00000 n \ntrailer\n<< /Size 3 /Root 1 0 R >>\nstartxref\n"
                + lPdf.Length + "\n%%EOF";
            lFile = new PDFFile();
            lFile.initialize();
            lFile.readFromMemory(mPdf, lPdf);
            lBuffer = new MemoryStream();
            lStream.setStream(new BinaryWriter(lBuffer));
            lFile.writeHtml(lStream);
            Assert.Contains("<textarea rows=10 cols=80>48656C6C6F&gt;</textarea>", System.Text.Encoding.UTF8.GetString(lBuffer.ToArray()));
        }

        [Fact]
        public void ImportsTheExportedPdfAsXps()
        {
            Export(true);
            NAPackage lPackage = NAPackage.importPackageFromPDF(mPdf);
            Assert.Equal(2u, lPackage.getDocument(0).getNumberOfPages());
            Assert.Equal("Hello World", lPackage.getDocument(0).getPage(0).getContent());
        }
    }
}
