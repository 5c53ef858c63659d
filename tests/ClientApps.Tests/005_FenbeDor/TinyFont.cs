using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ClientApps.Tests.FenbeDorTests
{
    /// <summary>
    /// Builds a tiny TrueType font for the tests: the tables head, hhea, maxp, hmtx and a format-0
    /// cmap that maps the printable ASCII characters to glyphs 1 to 95, each 500 units wide.
    /// </summary>
    static class TinyFont
    {
        /// <summary>
        /// Each value becomes a big-endian 16-bit pair, and only its low 16 bits are kept. For
        /// example, -200 &amp; 0xFFFF is written as 0xFF 0x38.
        /// </summary>
        static byte[] Be(params int[] pShorts)
        {
            var lBytes = new List<byte>();
            foreach (int s in pShorts) { lBytes.Add((byte)(s >> 8)); lBytes.Add((byte)s); }
            return lBytes.ToArray();
        }

        public static byte[] Build()
        {
            // Ordinal order keeps the table directory sorted by tag (cmap, head, hhea, hmtx,
            // maxp), as TrueType requires.
            var lTables = new SortedDictionary<string, byte[]>(System.StringComparer.Ordinal);
            var lHead = new byte[54];
            Be(1, 0, 1, 0).CopyTo(lHead, 0);
            Be(0x5F0F, 0x3CF5).CopyTo(lHead, 12);
            Be(0, 1000).CopyTo(lHead, 16);
            lTables["head"] = lHead;
            var lHhea = new byte[36];
            Be(1, 0, 800, -200 & 0xFFFF, 0, 500).CopyTo(lHhea, 0);
            Be(96).CopyTo(lHhea, 34);
            lTables["hhea"] = lHhea;
            lTables["maxp"] = Be(0, 0x5000, 96);
            var lHmtx = new List<byte>();
            for (int i = 0; i < 96; i++) lHmtx.AddRange(Be(500, 0));
            lTables["hmtx"] = lHmtx.ToArray();
            // The cmap has one subtable of format 0. Its length of 262 is 6 header bytes plus one
            // glyph byte for each of the 256 codes.
            var lCmap = new List<byte>(Be(0, 1, 3, 1, 0, 12, 0, 262, 0));
            for (int c = 0; c < 256; c++) lCmap.Add((byte)(c >= 32 && c < 127 ? c - 31 : 0));
            lTables["cmap"] = lCmap.ToArray();

            var lOut = new MemoryStream();
            // For 5 tables, searchRange is 16 * 4 = 64, entrySelector is 2 and rangeShift is 16 *
            // 5 - 64 = 16.
            lOut.Write(Be(1, 0, lTables.Count, 64, 2, 16), 0, 12);
            // Table data starts after the 12-byte header and one 16-byte record per table, so at
            // 92 for 5 tables.
            int lOffset = 12 + 16 * lTables.Count;
            foreach (var t in lTables)
            {
                lOut.Write(Encoding.ASCII.GetBytes(t.Key), 0, 4);
                // The checksum is left at 0.
                lOut.Write(Be(0, 0, lOffset >> 16, lOffset & 0xFFFF, 0, t.Value.Length), 0, 12);
                // Each table starts on a 4-byte boundary, so the 54-byte head takes 56 bytes.
                lOffset += (t.Value.Length + 3) / 4 * 4;
            }
            foreach (var t in lTables)
            {
                lOut.Write(t.Value, 0, t.Value.Length);
                // Padding matches the offsets written above: (4 - 54 % 4) % 4 = 2, and 0 for a
                // table that is already aligned.
                lOut.Write(new byte[3], 0, (4 - t.Value.Length % 4) % 4);
            }
            return lOut.ToArray();
        }
    }
}
