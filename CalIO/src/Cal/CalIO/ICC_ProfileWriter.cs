using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Cal.CalIO
{
    /// <summary>
    /// Writes a version 2 or 4 display (matrix/TRC) ICC profile: white point, the primaries adapted
    /// to D50 (Bradford), one tone curve shared by the channels, description and copyright. Version 4
    /// writes these two as multi-localized Unicode, D50 as the white point and the adaptation in chad.
    /// </summary>
    public static class ICC_ProfileWriter
    {
        /// <summary>
        /// D50 white in XYZ with Y = 1, the illuminant of the profile connection space. It goes in
        /// the header and, for version 4, in wtpt.
        /// </summary>
        private static readonly double[] D50 = { 0.9642, 1.0, 0.8249 };

        /// <summary>
        /// Bradford cone-response matrix. Whites are compared in this space when adapting to D50.
        /// </summary>
        private static readonly double[,] Bradford =
        {
            { 0.8951, 0.2664, -0.1614 },
            { -0.7502, 1.7135, 0.0367 },
            { 0.0389, -0.0685, 1.0296 }
        };

        /// <summary>
        /// The primaries and white are XYZ in cd/m²; the curve holds the grey's luminance
        /// relative to white at evenly spaced drives from black to white. The version is 2 or 4.
        /// </summary>
        public static byte[] Write(string description, double[] white, double[][] primaries, double[] curve, int version = 2)
        {
            // Maps the measured white, normalised to Y = 1, onto D50. The same matrix is applied
            // to every primary and, for version 4, stored in chad.
            double[,] adapt = Adaptation(white);
            List<KeyValuePair<string, byte[]>> tags = new List<KeyValuePair<string, byte[]>>
            {
                Tag("desc", version == 4 ? Localized(description) : Description(description)),
                Tag("wtpt", XYZ(version == 4 ? D50 : new[] { white[0] / white[1], 1.0, white[2] / white[1] })),
                Tag("rXYZ", XYZ(Matrix3.Multiply(adapt, Scale(primaries[0], white[1])))),
                Tag("gXYZ", XYZ(Matrix3.Multiply(adapt, Scale(primaries[1], white[1])))),
                Tag("bXYZ", XYZ(Matrix3.Multiply(adapt, Scale(primaries[2], white[1])))),
                Tag("rTRC", Curve(curve)),
                Tag("gTRC", Curve(curve)),
                Tag("bTRC", Curve(curve)),
                Tag("cprt", version == 4 ? Localized("No copyright, use freely") : Text("No copyright, use freely"))
            };
            if (version == 4)
            {
                // sf32 holds nine s15Fixed16 numbers. Cast<double> walks a 2-D array row by row,
                // which is the order chad needs.
                tags.Add(Tag("chad", Encoding.ASCII.GetBytes("sf32").Concat(new byte[4]).Concat(XYZNumbers(adapt.Cast<double>().ToArray())).ToArray()));
            }
            MemoryStream body = new MemoryStream();
            // 128-byte header, 4-byte tag count and 12 bytes per tag entry. With 9 tags the data
            // starts at 240, with 10 tags at 252.
            int offset = 128 + 4 + 12 * tags.Count;
            List<int> offsets = new List<int>();
            foreach (KeyValuePair<string, byte[]> tag in tags)
            {
                offsets.Add(offset + (int)body.Length);
                body.Write(tag.Value, 0, tag.Value.Length);
                // Each tag's data starts on a 4-byte boundary. The padding is not counted in the
                // size recorded for the tag.
                while (body.Length % 4 != 0)
                {
                    body.WriteByte(0);
                }
            }
            // Total size includes the padding after the last tag.
            int size = offset + (int)body.Length;
            MemoryStream profile = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(profile);
            Big(writer, size);
            Big(writer, 0);
            // Version field: major byte, then minor and bug-fix nibbles, so 0x04200000 is 4.2.0
            // and 0x02100000 is 2.1.0.
            Big(writer, version == 4 ? 0x04200000 : 0x02100000);
            // Device class, colour space and connection space, four bytes each.
            writer.Write(Encoding.ASCII.GetBytes("mntrRGB XYZ "));
            DateTime now = DateTime.UtcNow;
            // Creation date and time as six big-endian 16-bit numbers, in UTC.
            foreach (int part in new[] { now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second })
            {
                writer.Write((byte)(part >> 8));
                writer.Write((byte)part);
            }
            writer.Write(Encoding.ASCII.GetBytes("acsp"));
            // Platform, flags, manufacturer, model and attributes are left zero.
            writer.Write(new byte[24]);
            // Rendering intent 0.
            Big(writer, 0);
            writer.Write(XYZNumbers(D50));
            // Creator, profile ID and reserved bytes stay zero up to byte 128.
            writer.Write(new byte[48]);
            Big(writer, tags.Count);
            for (int i = 0; i < tags.Count; i++)
            {
                writer.Write(Encoding.ASCII.GetBytes(tags[i].Key));
                Big(writer, offsets[i]);
                Big(writer, tags[i].Value.Length);
            }
            writer.Write(body.ToArray());
            return profile.ToArray();
        }

        private static double[] Scale(double[] xyz, double whiteY)
        {
            // A zero white luminance gives infinite or NaN values.
            return xyz.Select(value => value / whiteY).ToArray();
        }

        /// <summary>
        /// Bradford adaptation from the measured white to D50.
        /// </summary>
        private static double[,] Adaptation(double[] white)
        {
            double[] source = Matrix3.Multiply(Bradford, new[] { white[0] / white[1], 1.0, white[2] / white[1] });
            double[] target = Matrix3.Multiply(Bradford, D50);
            double[,] gain = new double[3, 3];
            for (int i = 0; i < 3; i++)
            {
                gain[i, i] = target[i] / source[i];
            }
            // Inverse Bradford × per-cone gain × Bradford. A white already at D50 gives the
            // identity.
            return Matrix3.Multiply(Matrix3.Invert(Bradford), Matrix3.Multiply(gain, Bradford));
        }

        private static KeyValuePair<string, byte[]> Tag(string signature, byte[] data)
        {
            return new KeyValuePair<string, byte[]>(signature, data);
        }

        private static byte[] XYZ(double[] xyz)
        {
            return Encoding.ASCII.GetBytes("XYZ ").Concat(new byte[4]).Concat(XYZNumbers(xyz)).ToArray();
        }

        private static byte[] XYZNumbers(double[] xyz)
        {
            // s15Fixed16: value × 65536, rounded. 0.9642 becomes 63190. Each number takes 4 bytes,
            // big-endian.
            return xyz.SelectMany(value => BigBytes((int)Math.Round(value * 65536))).ToArray();
        }

        private static byte[] Curve(double[] curve)
        {
            // Entries are clamped to 0..1 and scaled to 65535. Skip(2) keeps the low 16 bits, so
            // 0.5 becomes 32768.
            IEnumerable<byte> entries = curve.SelectMany(value => BigBytes((int)Math.Round(Math.Max(0, Math.Min(1, value)) * 65535)).Skip(2));
            // The count is curve.Length. A count of 1 is read as a gamma exponent rather than a
            // table, so the curve needs at least two entries.
            return Encoding.ASCII.GetBytes("curv").Concat(new byte[4]).Concat(BigBytes(curve.Length)).Concat(entries).ToArray();
        }

        private static byte[] Text(string text)
        {
            // ASCII text ending in a null byte.
            return Encoding.ASCII.GetBytes("text").Concat(new byte[4]).Concat(Encoding.ASCII.GetBytes(text)).Concat(new byte[1]).ToArray();
        }

        private static byte[] Description(string text)
        {
            byte[] ascii = Encoding.ASCII.GetBytes(text).Concat(new byte[1]).ToArray();
            // The ASCII count includes the null. The Unicode and ScriptCode parts after it are all
            // zero: 8 bytes of language and count, 3 bytes of code and count, and a 67-byte
            // buffer.
            return Encoding.ASCII.GetBytes("desc").Concat(new byte[4]).Concat(BigBytes(ascii.Length)).Concat(ascii)
                .Concat(new byte[8]).Concat(new byte[3]).Concat(new byte[67]).ToArray();
        }

        private static byte[] Localized(string text)
        {
            byte[] unicode = Encoding.BigEndianUnicode.GetBytes(text);
            // One record of size 12 for enUS. The string is at offset 28, after the 16-byte tag
            // header and the single record. Its length is in bytes of UTF-16BE.
            return Encoding.ASCII.GetBytes("mluc").Concat(new byte[4]).Concat(BigBytes(1)).Concat(BigBytes(12))
                .Concat(Encoding.ASCII.GetBytes("enUS")).Concat(BigBytes(unicode.Length)).Concat(BigBytes(28)).Concat(unicode).ToArray();
        }

        private static byte[] BigBytes(int value)
        {
            // ICC data is big-endian, while BinaryWriter writes little-endian, so every integer
            // goes through here.
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static void Big(BinaryWriter writer, int value)
        {
            writer.Write(BigBytes(value));
        }
    }
}
