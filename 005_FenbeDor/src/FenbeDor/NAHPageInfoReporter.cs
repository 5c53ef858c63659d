/*
 * Two virtual callbacks report a font or an image by a ushort id and a name, and both throw unless
 * a subclass overrides them.
 */
using System;


using DravoTiaObjects;
using RalleRio;
using NCommon;

namespace FenbeDor
{
    class NAHPageInfoReporter
    {
        ~NAHPageInfoReporter() {}

        public virtual bool reportFont(ushort pID, string pName) { throw new Exception("ERR_GENERIC_ERROR"); }
        public virtual bool reportImage(ushort pID, string pName) { throw new Exception("ERR_GENERIC_ERROR"); }
    }
}
