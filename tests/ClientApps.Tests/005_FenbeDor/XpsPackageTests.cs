using System;
using System.IO;
using System.Linq;
using FenbeDor;
using NCommon;
using Xunit;

namespace ClientApps.Tests.FenbeDorTests
{
    public class XpsPackageTests : IDisposable
    {
        internal const string FontName = "/Documents/1/Resources/Fonts/font.ttf";

        /// <summary>
        /// A package with one document of two 816 x 1056 pages, each holding a path and a line of
        /// text in TinyFont, saved to a file and read back.
        /// </summary>
        internal static NAPackage BuildPackage(string pFile)
        {
            NAPackage lPackage = NAPackage.createPackage(true, pFile);
            NAFixedDocumentPart lDocument = lPackage.getDocument(0);
            byte[] lFont = TinyFont.Build();
            lPackage.createNewPartFromBuffer(Part.Type.Font, FontName, lFont, (uint)lFont.Length);
            foreach (string lText in new[] { "Hello World", "Second page" })
            {
                NAFixedPagePart lPage = (NAFixedPagePart)lPackage.getPart(lDocument.createFixedPage());
                lPage.getFixedPage().setWidth(816);
                lPage.getFixedPage().setHeight(1056);
                lPage.addRawContent("<Path Data=\"M 10,10 L 100,10 L 100,100 Z\" Fill=\"#FF0000\"/>"
                    + "<Glyphs OriginX=\"20\" OriginY=\"50\" FontRenderingEmSize=\"12\" FontUri=\"" + FontName
                    + "\" Indices=\"41\" UnicodeString=\"" + lText + "\" Fill=\"#000000\"/>");
            }
            lPackage.writePackageToFile(pFile);
            return NAPackage.readPackageFromFile(pFile);
        }

        static string Text(NAPackage pPackage, uint pDocument, uint pPage)
        {
            return pPackage.getDocument(pDocument).getPage(pPage).getContent();
        }

        static NAPackage Reread(NAPackage pPackage)
        {
            byte[] lBuffer = new byte[1 << 16];
            uint lSize;
            Assert.True(pPackage.writePackageToBuffer(lBuffer, (uint)lBuffer.Length, out lSize));
            return NAPackage.readPackageFromBuffer("reread.xps", lBuffer, lSize);
        }

        readonly string mFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xps");

        public void Dispose()
        {
            File.Delete(mFile);
        }

        [Fact]
        public void ReadsThePackageWithItsInfoAndPageList()
        {
            NAPackage lPackage = BuildPackage(mFile);
            NAPackageInfo lInfo = new NAPackageInfo();
            lPackage.accept(new NAPackageInfoVisitor(new NProgressReporter(), lInfo));
            Assert.Equal(Path.GetFileName(mFile), lInfo.mFilename);
            Assert.Equal(2, lInfo.mPages.count());
            Assert.Equal("Hello World", Text(lPackage, 0, 0));
            Assert.Equal("Second page", Text(lPackage, 0, 1));
        }

        [Fact]
        public void ReadsTextWithADecimalCharacterReference()
        {
            NAPackage lPackage = NAPackage.createPackage(true, mFile);
            NAFixedPagePart lPage = (NAFixedPagePart)lPackage.getPart(lPackage.getDocument(0).createFixedPage());
            lPage.addRawContent("<Glyphs OriginX=\"20\" OriginY=\"50\" FontRenderingEmSize=\"12\" FontUri=\"" + FontName
                + "\" UnicodeString=\"Hello &#87;orld\" Fill=\"#000000\"/>");
            lPackage.writePackageToFile(mFile);
            Assert.Equal("Hello World", Text(NAPackage.readPackageFromFile(mFile), 0, 0));
        }

        [Fact]
        public void ReadsAPageWrittenAsBigEndianUtf16()
        {
            NAPackage lPackage = BuildPackage(mFile);
            NAFixedPagePart lPage = lPackage.getDocument(0).getPage(0);
            System.Text.Encoding lEncoding = System.Text.Encoding.BigEndianUnicode;
            byte[] lPageData = lEncoding.GetPreamble().Concat(lEncoding.GetBytes("<FixedPage Width=\"816\" Height=\"1056\"><Glyphs OriginX=\"20\" OriginY=\"50\" FontRenderingEmSize=\"12\" FontUri=\""
                + FontName + "\" UnicodeString=\"Big endian\" Fill=\"#000000\"/></FixedPage>")).ToArray();
            lPage.copyBufferInMemory(lPageData, (uint)lPageData.Length);
            Assert.Equal("Big endian", lPage.getContent());
        }

        [Fact]
        public void CountsTheNotesOfAPageWithAMarkupCanvas()
        {
            NAPackage lPackage = BuildPackage(mFile);
            Assert.Equal(0u, lPackage.getDocument(0).getPage(0).getNumberOfNotes());
            lPackage.getDocument(0).getPage(0).addRawContent("<Canvas Name=\"nixpsmarkup\"><Canvas/></Canvas>");
            Assert.Equal(1u, Reread(lPackage).getDocument(0).getPage(0).getNumberOfNotes());
        }

        [Fact]
        public void ExtractsAPageIntoANewPackageAndDeletesAnother()
        {
            NAPackage lPackage = BuildPackage(mFile);
            NAPackage lTarget = NAPackage.createPackage(true, "");
            lTarget.getDocument(0).insertPage(lPackage.getDocument(0).getPage(1), 0);
            Assert.Equal("Second page", Text(Reread(lTarget), 0, 0));

            lPackage.accept(new NAPageDeleteVisitor(new NProgressReporter(), lPackage.getDocument(0).getPartIDForPage(0)));
            NAPackage lRead = Reread(lPackage);
            Assert.Equal(1u, lRead.getDocument(0).getNumberOfPages());
            Assert.Equal("Second page", Text(lRead, 0, 0));
        }

        [Fact]
        public void InsertsAPageInFrontOfPagesWithoutRelationships()
        {
            NAPackage lPackage = BuildPackage(mFile);
            lPackage.getDocument(0).insertPage(NAPackage.readPackageFromFile(mFile).getDocument(0).getPage(1), 0);
            NAPackage lRead = Reread(lPackage);
            Assert.Equal(3u, lRead.getDocument(0).getNumberOfPages());
            Assert.Equal("Second page", Text(lRead, 0, 0));
            Assert.Equal("Hello World", Text(lRead, 0, 1));
        }

        [Fact]
        public void MergesTwoDocuments()
        {
            NAPackage lPackage = BuildPackage(mFile);
            lPackage.addDocument(NAPackage.readPackageFromFile(mFile).getDocument(0), new NProgressReporter());
            NAPackage lRead = Reread(lPackage);
            Assert.Equal(2u, lRead.getFixedDocumentSequence().getNumberOfDocuments());
            Assert.Equal("Second page", Text(lRead, 1, 1));
        }

        [Fact]
        public void ReplacesTextAndCountsEachReplacement()
        {
            NAPackage lPackage = BuildPackage(mFile);
            var lReplace = new NAVDocumentSearchAndReplace(new NProgressReporter(), "o", "oo", null, false);
            lPackage.accept(lReplace, lPackage.getDocument(0).getPackageID());
            // Three o's on both pages; the inserted "oo" is not searched again.
            Assert.Equal(3u, lReplace.getNumReplaced());
            Assert.True(lPackage.getDirty());
            Assert.Equal("Helloo Woorld", Text(Reread(lPackage), 0, 0));
        }

        [Fact]
        public void ReplacesTextBesideAccentsAndEntities()
        {
            NAPackage lPackage = BuildPackage(mFile);
            lPackage.getDocument(0).getPage(0).addRawContent("<Glyphs OriginX=\"20\" OriginY=\"80\" FontRenderingEmSize=\"12\" FontUri=\""
                + FontName + "\" UnicodeString=\"Caf\u00e9 &amp; cr\u00e8me\" Fill=\"#000000\"/>");
            lPackage = Reread(lPackage);
            var lReplace = new NAVDocumentSearchAndReplace(new NProgressReporter(), "cr\u00e8me", "creme", null, false);
            lPackage.accept(lReplace, lPackage.getDocument(0).getPackageID());
            Assert.Equal(1u, lReplace.getNumReplaced());
            Assert.Equal("Hello WorldCaf\u00e9 & creme", Text(Reread(lPackage), 0, 0));
        }

        [Fact]
        public void SkipsAReplacementTheFontHasNoGlyphsFor()
        {
            NAPackage lPackage = BuildPackage(mFile);
            var lReplace = new NAVDocumentSearchAndReplace(new NProgressReporter(), "World", "W\u00f6rld", null, false);
            lPackage.accept(lReplace, lPackage.getDocument(0).getPackageID());
            Assert.Equal(0u, lReplace.getNumReplaced());
            ushort lFontID;
            Assert.True(lPackage.searchInParts(FontName, out lFontID));
            Assert.Equal(1u, lReplace.getNumSkipped().getValueForKey(lFontID));
            Assert.Equal("Hello World", Text(lPackage, 0, 0));
        }

        [Fact]
        public void ReplacesAFontAndDropsTheIndicesOfItsText()
        {
            NAPackage lPackage = BuildPackage(mFile);
            ushort lFontID;
            Assert.True(lPackage.searchInParts(FontName, out lFontID));
            string lNewFont = Path.GetTempFileName();
            File.WriteAllBytes(lNewFont, new byte[] { 1, 2, 3 });
            lPackage.accept(new NAVFontReplace(new NProgressReporter(), lFontID, lNewFont));

            NAPackage lRead = Reread(lPackage);
            Assert.True(lRead.searchInParts(FontName, out lFontID));
            Assert.Equal(3u, lRead.getSource().getPartDataSize(FontName));
            RalleRio.XMLNavigator lGlyphs = lRead.getDocument(0).getPage(0).getXMLNavigator();
            Assert.True(lGlyphs.toNextChildWithName("Glyphs"));
            Assert.Equal("", lGlyphs.getAttributeValue("Indices").getDecoded());
        }

        [Fact]
        public void ReportsTheSizeNeededWhenTheBufferIsTooSmall()
        {
            NAPackage lPackage = BuildPackage(mFile);
            uint lSize;
            Assert.False(lPackage.writePackageToBuffer(new byte[100], 100, out lSize));
            Assert.True(lSize > 100);
        }

        [Fact]
        public void RefusesACorruptPackage()
        {
            var lError = Assert.Throws<Exception>(() => NAPackage.readPackageFromBuffer("bad.xps", new byte[] { 80, 75, 3, 4, 9 }, 5));
            Assert.Equal("ERR_INIT_PARSE_ERROR", lError.Message);
        }
    }
}
