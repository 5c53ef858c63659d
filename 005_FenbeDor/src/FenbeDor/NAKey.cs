namespace FenbeDor
{
    /// <summary>
    /// A licence key as NALibrary.decide reads it. The key format is not part of this library's
    /// sources, so no string is read as a key: readFromString refuses every key, and decide
    /// refuses with it.
    /// </summary>
    internal class NAKey
    {
        public uint mSerial;
        public uint mType;
        public int mMajor;
        public uint mProducts;

        /// <summary>
        /// Returns 0 when pKey was read as a key, else an error code; no key is read.
        /// </summary>
        public int readFromString(string pKey)
        {
            return 1;
        }

        public uint getSerial()
        {
            return mSerial;
        }

        public uint getType()
        {
            return mType;
        }

        public int getMajor()
        {
            return mMajor;
        }

        public bool isValidProductForThisKey(uint pProductType)
        {
            return (mProducts & pProductType) != 0;
        }
    }
}
