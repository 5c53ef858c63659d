using System;

namespace FenbeDor
{
    /// <summary>
    /// Options for normalizing part names: a version postfix for resources, fonts kept once for
    /// the whole package, and a package whose part names are to be avoided.
    /// </summary>
    struct NAOPTNormalize
    {
        public uint mResourcePostfix;
        public bool mMoveFontsPackageWide;
        public NAPackage mReferencePackage;

        public void setReferencePackage(NAPackage pPackage)
        {
            mReferencePackage = pPackage;
        }

        /// <summary>
        /// True when no part of the reference package has this name (always without one).
        /// </summary>
        public bool isNotUsedInReference(String pName)
        {
            ushort lID;
            return mReferencePackage == null || !mReferencePackage.searchInParts(pName, out lID);
        }
    }
}
