using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// Finds the ICC profiles for showing a pattern: the display's profile (the one Windows gives the
    /// monitor of the window) and the content's profile, written from the gamut and gamma of the options.
    /// When the display has no profile the content profile stands for both, so nothing is converted.
    /// </summary>
    public class ICC_Manager
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        private static extern bool GetICMProfile(IntPtr hDC, ref uint size, StringBuilder fileName);

        public void GetICCs(Window window, IOptions gamutOptions, out Uri deviceICC, out Uri sourceICC)
        {
            sourceICC = GetContentProfile(gamutOptions);
            string displayProfile = GetDisplayProfile(window);
            // With no display profile, both Uris are the content profile, so showing applies no
            // conversion.
            deviceICC = displayProfile != null ? new Uri(displayProfile) : sourceICC;
        }

        private static string GetDisplayProfile(Window window)
        {
            IntPtr hWnd = new WindowInteropHelper(window).Handle;
            IntPtr hDC = GetDC(hWnd);
            try
            {
                // A 260-character buffer; a longer profile path makes the call fail and counts as
                // no profile.
                uint size = 260;
                StringBuilder fileName = new StringBuilder((int)size);
                if (hDC != IntPtr.Zero && GetICMProfile(hDC, ref size, fileName) && File.Exists(fileName.ToString()))
                    return fileName.ToString();
                return null;
            }
            finally
            {
                // The DC is released only if one was obtained.
                if (hDC != IntPtr.Zero)
                    ReleaseDC(hWnd, hDC);
            }
        }

        private static Uri GetContentProfile(IOptions gamutOptions)
        {
            // With no gamut in the options, the D65 gamut is used.
            CalGamut gamut = gamutOptions.GamutCoordinates ?? CalGamut.GetD65();
            double[] white = ToXYZ(gamut.White.x, gamut.White.y, 1.0);

            // Each primary's luminance is the share of white it gives, so the three add up to white.
            double[][] unit = new[] { gamut.Red, gamut.Green, gamut.Blue }.Select(c => ToXYZ(c.x, c.y, 1.0)).ToArray();
            // The columns are the primaries' XYZ at luminance 1; solving gives their shares of
            // white. For sRGB primaries and a D65 white, the shares are about 0.2126, 0.7152 and
            // 0.0722.
            double[,] m = new double[3, 3];
            for (int row = 0; row < 3; row++)
                for (int col = 0; col < 3; col++)
                    m[row, col] = unit[col][row];
            double[] share = Solve(m, white);
            double[][] primaries = Enumerable.Range(0, 3).Select(i => unit[i].Select(v => v * share[i]).ToArray()).ToArray();

            // A gamma of zero or below falls back to 2.2.
            double gamma = gamutOptions.Gamma > 0 ? gamutOptions.Gamma : 2.2;
            // A 256-step curve. Example: step 128 at gamma 2.2 gives (128/255)^2.2 ≈ 0.22.
            double[] curve = Enumerable.Range(0, 256).Select(step => Math.Pow(step / 255.0, gamma)).ToArray();

            byte[] profile = ICC_ProfileWriter.Write(gamut.GamutName ?? "Content profile", white, primaries, curve);
            // The file is named by the SHA-1 of its bytes, so equal options reuse one file,
            // different options get another, and an existing file is never rewritten.
            string path = Path.Combine(Path.GetTempPath(), "CalUI_" + BitConverter.ToString(new System.Security.Cryptography.SHA1Managed().ComputeHash(profile)).Replace("-", "") + ".icc");
            if (!File.Exists(path))
                File.WriteAllBytes(path, profile);
            return new Uri(path);
        }

        private static double[] ToXYZ(double x, double y, double luminance)
        {
            // A y of 0 gives black instead of dividing by zero.
            if (y == 0)
                return new double[] { 0, 0, 0 };
            // Example: white x 0.3127, y 0.3290 gives X ≈ 0.9505, Y 1, Z ≈ 1.0891.
            return new double[] { x * luminance / y, luminance, (1 - x - y) * luminance / y };
        }

        // Cramer's rule for the 3 by 3 system m * s = v.
        private static double[] Solve(double[,] m, double[] v)
        {
            double det = Det(m);
            double[] s = new double[3];
            for (int col = 0; col < 3; col++)
            {
                double[,] c = (double[,])m.Clone();
                for (int row = 0; row < 3; row++)
                    c[row, col] = v[row];
                // A singular matrix, such as one from collinear primaries, gives equal shares of
                // one third each.
                s[col] = det == 0 ? 1.0 / 3 : Det(c) / det;
            }
            return s;
        }

        private static double Det(double[,] m)
        {
            return m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
        }
    }
}
