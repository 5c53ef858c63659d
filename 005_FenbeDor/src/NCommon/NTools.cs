using System;

namespace NCommon
{
    class NTools
    {
        // returns a random string useful for extensions fields
        public static String getRandomString()
        {
            // A 36-character lowercase GUID with hyphens, different on every call.
            return Guid.NewGuid().ToString();
        }
    }
}
