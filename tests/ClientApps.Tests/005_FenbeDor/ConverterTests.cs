using System;
using System.IO;
using Xunit;

namespace ClientApps.Tests.FenbeDorTests
{
    public class ConverterTests
    {
        [Fact]
        public void RefusesToConvertWithThePlaceholderKey()
        {
            string lFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xps");
            XpsPackageTests.BuildPackage(lFile);
            // The key is only set here, so the refusal comes from the XpsToPdf call below and not
            // from loading the package.
            DravoTia.Converter.Initialize("PLACEHOLDER-LICENSE-KEY");
            var lPdf = new MemoryStream();
            using (var lXps = File.OpenRead(lFile))
            {
                var lError = Assert.Throws<Exception>(() => DravoTia.Converter.XpsToPdf(lXps, lPdf));
                Assert.Equal("ERR_LICENSE_KEY_REFUSED", lError.Message);
            }
            // A refused key leaves the output stream empty: nothing partial is written before the
            // exception.
            Assert.Equal(0, lPdf.Length);
            File.Delete(lFile);
        }
    }
}
