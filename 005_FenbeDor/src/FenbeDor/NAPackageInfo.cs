using System;
using NCommon;

namespace FenbeDor
{
    /// <summary>
    /// What NAPackageInfoVisitor finds out about a package: where it was read from and the
    /// package IDs of its pages.
    /// </summary>
    class NAPackageInfo
    {
        public String mFullPath = "";
        public String mFilename = "";
        public NVector<ushort> mPages = new NVector<ushort>();

        public void setFullPath(String pFullPath)
        {
            mFullPath = pFullPath;
        }

        public void setFilename(String pFilename)
        {
            mFilename = pFilename;
        }

        public void addPage(ushort pPageID)
        {
            mPages.push_back(pPageID);
        }
    }
}
