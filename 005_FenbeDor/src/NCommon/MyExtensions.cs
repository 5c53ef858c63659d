/*
 * Gives BinaryWriter a WriteLine that writes a string's characters, then a newline.
 */
using System;
using System.IO;

namespace NCommon
{
    static class MyExtensions
    {
        public static void WriteLine(this BinaryWriter pWriter, String pString)
        {
            // Writing a char array omits the length prefix that Write(String) would add.
            pWriter.Write(pString.ToCharArray());
            pWriter.Write('\n');
        }
    }
}
