using System;
using System.IO;
using FenbeDor;
using NCommon;

namespace DravoTia
{
    /// <summary>
    /// The document converter that the calibration app calls. Initialize hands the licence key to
    /// the library; XpsToPdf converts only when the library accepts that key, and throws
    /// otherwise.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// The product that NALibrary.decide checks the key against.
        /// </summary>
        private const uint kProductType = 1;

        public static void Initialize(string pKey)
        {
            NALibrary.Initialize(pKey);
        }

        /// <summary>
        /// Reads the whole XPS stream (from its start when it can seek) and writes the PDF to pPdf.
        /// </summary>
        public static void XpsToPdf(Stream pXps, Stream pPdf)
        {
            if (!new NALibrary().decide(kProductType))
            {
                throw new Exception("ERR_LICENSE_KEY_REFUSED");
            }
            if (pXps.CanSeek)
            {
                pXps.Position = 0;
            }
            MemoryStream lXps = new MemoryStream();
            pXps.CopyTo(lXps);
            byte[] lBuffer = lXps.ToArray();
            NAPackage lPackage = NAPackage.readPackageFromBuffer("", lBuffer, (uint)lBuffer.Length);
            BinaryWriter lWriter = new BinaryWriter(pPdf);
            NOutputStream lStream = new NOutputStream();
            lStream.setStream(lWriter);
            lPackage.exportToPDFWithBackend(lStream, new NAProgressReporter(), true);
            lWriter.Flush();
        }
    }
}
