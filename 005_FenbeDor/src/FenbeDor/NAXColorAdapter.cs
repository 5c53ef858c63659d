/*
 * Parses a color string into component doubles in the 0..1 range and can write it back in the same
 * syntax. Three forms are recognized: "sc#" comma-separated floats, "#" followed by hex RGB or
 * ARGB, and "ContextColor <profile> a,c,m,y[,k]". Hex digits are divided by 255. CMYK values are
 * also converted into R, G and B, so the RGB getters work for every form. The flags mIsSC and
 * mIsCMYK, set during parsing, decide which syntax getRscRefColor produces. A string matching none
 * of the forms leaves every component at its default of 0.
 */
using System;
using System.IO;
using System.Text;
using NCommon;

namespace FenbeDor
{
    class NAXColorAdapter
    {
        private double mR;
      private double mG;
      private double mB;
      private double mA;
      private double mC;
      private double mM;
      private double mY;
      private double mK;
      /// <summary>
      /// When both flags are false, getRscRefColor writes hex. That includes a three-value
      /// ContextColor, which parsing leaves with mIsCMYK false.
      /// </summary>
      private bool mIsSC;
      private bool mIsCMYK;
      /// <summary>
      /// Holds the profile text that follows "ContextColor". It is written back only for the CMYK
      /// form.
      /// </summary>
      private String mContext;

      //***********************************************
      // private helpers
      //***********************************************

      private static double hex2double(String inString)
        {
            // Two hex digits become a fraction, e.g. "80" is 128 and 128/255 gives about 0.502.
            Int32 pValue = Int32.Parse(inString, System.Globalization.NumberStyles.HexNumber);
            return pValue / 255.0;
        }

        public NAXColorAdapter(String pString)
        {
            NStringAdapter pVal = new NStringAdapter(pString);
            mIsCMYK = false;
            mIsSC = false;



            // The first three comma fields are read into mA, mR and mG before the code checks
            // whether a fourth field follows.
            if (pVal.find("sc#") == 0)
            {
                // scRGB colorspace
                mIsSC = true;
                pVal = pVal.subStringFrom(3);
                mA = pVal.substr(0, pVal.find(",")).toDouble();
                pVal = pVal.substr(pVal.find(",") + 1, pVal.length());
                mR = pVal.substr(0, pVal.find(",")).toDouble();
                pVal = pVal.substr(pVal.find(",") + 1, pVal.length());
                mG = pVal.substr(0, pVal.find(",")).toDouble();

                // With only three values, the shift moves them into R, G and B in order and sets
                // alpha to 1.
                if (pVal.find(",") < 0)
                {
                    // A,G
                    mB = mG;
                    mG = mR;
                    mR = mA;
                    mA = 1.0;

                    return;
                }

                // ARGB
                pVal = pVal.substr(pVal.find(",") + 1, pVal.length());
                // With four fields, the order is alpha, red, green, blue.
                mB = pVal.substr(0, pVal.find(",")).toDouble();

                return;
            }
            else
            {
                // A 9-character string ("#AARRGGBB") is ARGB. Any other length is read as
                // "#RRGGBB" and treated as opaque. For example, "#80FF0000" gives A about 0.502, R
                // 1, G 0, B 0.
                if (pVal.getCharacter(0) == '#')
                {
                    // RGB or ARGB
                    if (pVal.length() == 9)
                    {
                        //  ARGB
                        mA = hex2double(pVal.substr(1, 2).mString);
                        mR = hex2double(pVal.substr(3, 2).mString);
                        mG = hex2double(pVal.substr(5, 2).mString);
                        mB = hex2double(pVal.substr(7, 2).mString);
                        return;
                    }
                    else
                    {
                        // RGB
                        mA = 1.0;
                        mR = hex2double(pVal.substr(1, 2).mString);
                        mG = hex2double(pVal.substr(3, 2).mString);
                        mB = hex2double(pVal.substr(5, 2).mString);
                        return;
                    }
                }
                else
                {
                    // ContextColor (ICC based)
                    if (pVal.find("ContextColor") == 0)
                    {
                        // Skip whitespace after "ContextColor"
                        int startContext = pVal.subStringFrom(14).find(" ");
                        // The search starts one character into the profile name. It looks for a
                        // space first, and for tab, newline or carriage return only if no space is
                        // found. For "ContextColor p.icc 1,0.2,0.3,0.4,0.5", startContext is 4,
                        // mContext becomes "p.icc" (five characters from index 13), and pVal
                        // continues from the space before "1".
                        if (startContext < 0)
                        {
                            startContext = pVal.subStringFrom(14).find("\t");
                        }
                        if (startContext < 0)
                        {
                            startContext = pVal.subStringFrom(14).find("\n");
                        }
                        if (startContext < 0)
                        {
                            startContext = pVal.subStringFrom(14).find("\r");
                        }
                        // A value of 0 skips parsing altogether, leaving the components at their
                        // defaults.
                        if (startContext != 0)
                        {
                            mContext = pVal.substr(13, startContext + 1).mString;
                            pVal = pVal.subStringFrom(14).subStringFrom(startContext);

                            // Get the alpha component of this color
                            mA = pVal.substr(0, pVal.find(",")).toDouble();
                            pVal = pVal.substr(pVal.find(",") + 1, pVal.length());

                            // Get the C (derived from Cyan) component of this color
                            mC = pVal.substr(0, pVal.find(",")).toDouble();
                            pVal = pVal.substr(pVal.find(",") + 1, pVal.length());

                            // Get the M (derived from Magenta) component of this color
                            mM = pVal.substr(0, pVal.find(",")).toDouble();
                            pVal = pVal.substr(pVal.find(",") + 1, pVal.length());

                            // Get the Y (derived from Yellow) component of this color
                            mY = pVal.substr(0, pVal.find(",")).toDouble();
                            // With no fourth comma, the C, M and Y values are copied unchanged
                            // into R, G and B. mIsCMYK stays false, so getRscRefColor writes them
                            // as hex.
                            if (pVal.find(",") < 0)
                            {
                                // CMY style ContextColor string
                                // Use C, M, Y as a surrogate for R, G, B
                                mR = mC;
                                mG = mM;
                                mB = mY;
                                mIsCMYK = false;
                                return;
                            }

                            // Check for K (derived from Key) component
                            pVal = pVal.subStringFrom(pVal.find(",") + 1);
                            // K may be the last field or be followed by more fields, which are
                            // ignored.
                            if (pVal.find(",") < 0)
                            {
                                mK = pVal.toDouble();
                            }
                            else
                            {
                                mK = pVal.substr(0, pVal.find(",")).toDouble();
                            }

                            // CMYK is converted to RGB per channel as (1-K)(1-C). For example, C
                            // 0.2 and K 0.5 give R = 0.5 * 0.8 = 0.4.
                            mR = (1.0 - mK) * (1.0 - mC);
                            mG = (1.0 - mK) * (1.0 - mM);
                            mB = (1.0 - mK) * (1.0 - mY);
                            mIsCMYK = true;
                            return;
                        }
                    }
                }
            }
      
        }

      //***********************************************
      // public methods
      //***********************************************

      public bool isCMYK() { return mIsCMYK; }

      public double getR() { return mR; }
      public double getG() { return mG; }
      public double getB() { return mB; }
      public double getA() { return mA; }
      public double getC() { return mC; }
      public double getM() { return mM; }
      public double getY() { return mY; }
      public double getK() { return mK; }

      /// <summary>
      /// The byte getters truncate rather than round: 0.502 * 255 = 128.01 becomes 128.
      /// </summary>
      public Byte /*uint8_t*/ getRedByte() { 
       return (Byte)(mR * 255.0);
      }
      public Byte /*uint8_t*/ getGreenByte() {  return (Byte)(mG * 255.0); }
      public Byte /*uint8_t*/ getBlueByte() {  return (Byte)(mB * 255.0); }
      public Byte /*uint8_t*/ getAlphaByte() {  return (Byte)(mA * 255.0); }

      public void flattenTransparency()
        {
            // This basically allows us to multiply the color against a white
            // background and get the color value that we should be seeing.
            if (mA == 1.0)
            {
                return;
            }

            mR = 1.0 - (1.0 - mR) * mA;
            mG = 1.0 - (1.0 - mG) * mA;
            mB = 1.0 - (1.0 - mB) * mA;
            mA = 1.0;
        }

      public doubleColor getDoubleColor()
        {
            // C, M, Y and K keep their default 0 unless the string was a ContextColor.
            return new doubleColor
            {
                red = getR(),
                green = getG(),
                blue = getB(),
                cyan = getC(),
                magenta = getM(),
                yellow = getY(),
                black = getK(),
                isCMYK = isCMYK(),
                alpha = getA()
            };
        }

      public String getRscRefColor()
        {
            // The text is built in a memory stream through NOutputStream and decoded as UTF-8 on
            // return.
            BinaryWriter os = new BinaryWriter(new MemoryStream());
            NOutputStream noproxy = new NOutputStream();
            noproxy.setStream(os);
            NStringAdapter adapter = new NStringAdapter();

            if (mIsSC)
            {
                // scRGB style ResourceColor
                noproxy.write("sc#");
                // Alpha is written only when it differs from exactly 1.0, so a three-value sc#
                // string comes back without an alpha field.
                if (mA != 1.0)
                {
                    adapter.fromDouble(mA);
                    noproxy.write(adapter.mString);
                    noproxy.write(",");
                }
                adapter.fromDouble(mR);
                noproxy.write(adapter.mString);
                noproxy.write(",");
                adapter.fromDouble(mG);
                noproxy.write(adapter.mString);
                noproxy.write(",");
                adapter.fromDouble(mB);
                noproxy.write(adapter.mString);
            }
            else
            {
                if (mIsCMYK)
                {
                    // ICC ContextColor style ResourceColor
                    noproxy.write("ContextColor ");
                    // The profile text kept from parsing is written back between the keyword and
                    // the five numbers.
                    noproxy.write(mContext);
                    noproxy.write(" ");
                    adapter.fromDouble(mA);
                    noproxy.write(adapter.mString);
                    noproxy.write(",");
                    adapter.fromDouble(mC);
                    noproxy.write(adapter.mString);
                    noproxy.write(",");
                    adapter.fromDouble(mM);
                    noproxy.write(adapter.mString);
                    noproxy.write(",");
                    adapter.fromDouble(mY);
                    noproxy.write(adapter.mString);
                    noproxy.write(",");
                    adapter.fromDouble(mK);
                    noproxy.write(adapter.mString);
                }
                else
                {
                    // ARGB or RGB style ResourceColor
                    noproxy.write("#");
                    // Alpha is omitted when it is 1.0, and each channel is truncated like the byte
                    // getters: R 0.5 gives 127, written as "7F".
                    if (mA != 1.0)
                    {
                        noproxy.writeHex((uint)(mA * 255.0), 2);
                    }
                    noproxy.writeHex((uint)(mR * 255.0), 2);
                    noproxy.writeHex((uint)(mG * 255.0), 2);
                    noproxy.writeHex((uint)(mB * 255.0), 2);
                }
            }
            return Encoding.UTF8.GetString(((MemoryStream)os.BaseStream).ToArray());
        }
    }
}
