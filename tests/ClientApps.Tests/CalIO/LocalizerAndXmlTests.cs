using System;
using System.IO;
using System.Xml.XPath;
using Cal.CalIO;
using Xunit;

namespace ClientApps.Tests.CalIO
{
    public class LocalizerAndXmlTests
    {
        private static XPathNavigator Xml(string text)
        {
            return new XPathDocument(new StringReader(text)).CreateNavigator();
        }

        [Fact]
        public void LocalizerFindsKeysAndFallsBackToTheKey()
        {
            // LocalizerObj is static and shared by every test. It is swapped here and restored in
            // finally.
            Localizer saved = Localizer.LocalizerObj;
            try
            {
                Localizer.LocalizerObj = new Localizer(
                    Xml("<Strings ERROR=\"Error\" UNTITLED=\"Untitled\"/>"),
                    Xml("<Brand><Config ApplicationName=\"Calibrator\"/></Brand>"),
                    Xml("<Errors><Error Code=\"17\" Description=\"Meter lost\"/></Errors>"),
                    Xml("<DataNames><Data Key=\"dE2000\" Name=\"dE 2000\"/></DataNames>"));

                Assert.Equal("Untitled", Localizer.LOC("UNTITLED"));
                // An unknown string key returns the key itself, but an unknown error code returns
                // null.
                Assert.Equal("NO_SUCH_KEY", Localizer.LOC("NO_SUCH_KEY"));
                Assert.Equal("Calibrator", Localizer.GetBrandKey("ApplicationName"));
                Assert.Equal("Meter lost", Localizer.GetErrorDescription(17));
                Assert.Null(Localizer.GetErrorDescription(18));
                Assert.Equal("dE 2000", Localizer.GetDataDisplayName("dE2000"));
            }
            finally
            {
                Localizer.LocalizerObj = saved;
            }
        }

        public class Sample
        {
            public string Name;
            public double[] Values;
        }

        [Fact]
        public void CompressedXmlRoundTrip()
        {
            // The file path is unique per run and is deleted in finally.
            string path = Path.Combine(Path.GetTempPath(), "calxml-" + Guid.NewGuid().ToString("N") + ".cwfx");
            try
            {
                // Passing true writes the file compressed. 0x1f is the first byte of a gzip
                // header.
                CalXML_Writer.WriteXMLString(path, new Sample { Name = "grey", Values = new[] { 0.5, 1.0 } }, true);
                Assert.Equal(0x1f, File.ReadAllBytes(path)[0]);

                // Reading decompresses without being told the file is compressed.
                Sample read = (Sample)CalXML_Writer.GetSerializedData(typeof(Sample), path);
                Assert.Equal("grey", read.Name);
                Assert.Equal(new[] { 0.5, 1.0 }, read.Values);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
