/*
 * Holds an XML document, a map from names to packages and an output stream, and writes prefixed
 * log lines to that stream. error, warning and info each write a marker two characters wide,
 * either X, ! or two spaces. Each then returns the stream, so the caller writes the message right
 * after the marker.
 */
using System;
using NCommon;

namespace FenbeDor
{
    using RalleRio;
    class NRScript
    {
        public XMLDoc mDoc;
        public NCommon.NMap<string, NAPackage> mFiles;
        /// <summary>
        /// The stream that error, warning and info write to; it must be set before any of them is
        /// called.
        /// </summary>
        public NOutputStream mOs;
        public NRScript(byte[] pData, uint pLen, NOutputStream pOs)
        {
            GC.SuppressFinalize(this);
            throw new Exception("ERR_GENERIC_ERROR");
        }
        /// <summary>
        /// This finalizer throws as well; the constructor suppresses finalization, so it does not
        /// run on the finalizer thread.
        /// </summary>
        ~NRScript()
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }
        public bool package_create(NProgressReporter pReporter, NCommon.NVector<string> pIns, NCommon.NVector<string> pOuts, NCommon.NMap<string, string> pParameters, XMLNavigator pNav, uint lVersion)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }
        public bool document_add(NProgressReporter pReporter, NCommon.NVector<string> pIns, NCommon.NVector<string> pOuts, NCommon.NMap<string, string> pParameters, XMLNavigator pNav, uint lVersion)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }
        public bool page_add(NProgressReporter pReporter, NCommon.NVector<string> pIns, NCommon.NVector<string> pOuts, NCommon.NMap<string, string> pParameters, XMLNavigator pNav, uint lVersion)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }
        public bool document_replace_text(NProgressReporter pReporter, NCommon.NVector<string> pIns, NCommon.NVector<string> pOuts, NCommon.NMap<string, string> pParameters, XMLNavigator pNav, uint lVersion)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }
        public bool document_split_pages(NProgressReporter pReporter, NCommon.NVector<string> pIns, NCommon.NVector<string> pOuts, NCommon.NMap<string, string> pParameters, XMLNavigator pNav, uint lVersion)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }
        public bool package_split_documents(NProgressReporter pReporter, NCommon.NVector<string> pIns, NCommon.NVector<string> pOuts, NCommon.NMap<string, string> pParameters, XMLNavigator pNav, uint lVersion)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }
        public bool document_generator(NProgressReporter pReporter, NCommon.NVector<string> pIns, NCommon.NVector<string> pOuts, NCommon.NMap<string, string> pParameters, XMLNavigator pNav, uint lVersion)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }
        public NOutputStream error()
        {
            // X marks an error. The stream returned is mOs itself, so writing to it puts the
            // message after the marker, with no line break between them.
            mOs.write("X ");
            return mOs;
        }
        public NOutputStream warning()
        {
            // ! marks a warning, which is written the same way as an error.
            mOs.write("! ");
            return mOs;
        }
        public NOutputStream info()
        {
            // Info lines get two spaces in place of a marker, which keeps their text aligned with
            // error and warning lines.
            mOs.write("  ");
            return mOs;
        }
        public bool run(NAProgressReporter pReporter, NCommon.NMap<string, NAPackage> mInFiles, NCommon.NMap<string, NAPackage> mOutFiles)
        {
            throw new Exception("ERR_GENERIC_ERROR");
        }
    }
}
