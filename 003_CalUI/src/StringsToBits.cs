/*
 * Static converters that rewrite comma-separated level text between three forms: percentages,
 * 8-bit video codes and 8-bit PC codes. Each converter first parses the text with
 * StringToDoubleArray; if parsing fails, or the text is already in the target form, the input is
 * returned unchanged. Code-form input is floored to an integer code and turned into a rounded
 * percentage through Utility.GetPercentRoundedFromBit. Percentages are turned into 8-bit codes
 * through Utility.GetBitFromPercent.
 */
using System;
using Cal.CalIO;
using System.Windows;


namespace CalUI
{
    public static class StringsToBits
    {
        #region Public functions
        public static string GetPercentageString(string values, ViewEditType currentType)
        {
            double[] percentages;
            try
            {
                //Attempt to decode the string
                //if any of the values fails to parse, just display the same string on the screen
                //To avoid corrupt data
                percentages = StringsToBits.StringToDoubleArray(values);
            }
            catch
            {
                // The parse failure has already been shown to the user by StringToDoubleArray.
                // Returning the input keeps the text as typed.
                return values;
            }

            //if current view type is already percentage
            //return current values
            if (currentType == ViewEditType.Percentage)
                return values;

            // Only the two 8-bit types reach this point, so each entry is treated as an 8-bit
            // code. Video or PC decides how the code maps to a percentage.
            bool isVideo = currentType == ViewEditType._8Bit_Video;
            bool isNotBlackReally8bit = currentType == ViewEditType._8Bit_Video ||
                                          currentType == ViewEditType._8Bit_PC;


            string newStr = "";
            for (int i = 0; i < percentages.Length; i++)
            {
                if (newStr == "")
                {
                    // Codes are floored before conversion, so "16.7" is read as code 16.
                    newStr +=
                        Utility.GetPercentRoundedFromBit((int)Math.Floor(percentages[i]), isNotBlackReally8bit, isVideo);
                }
                else
                {
                    newStr +=
                        ", " + Utility.GetPercentRoundedFromBit((int)Math.Floor(percentages[i]), isNotBlackReally8bit, isVideo);
                }
            }
            return newStr;
        }


        public static string Get8BitVideoString(string values, ViewEditType currentType)
        {
            //get the double array of videoLevels
            double[] percentages;
            try
            {
                percentages = StringToDoubleArray(values);
            }
            catch
            {
                return values;
            }

            //if current view type is already 8bit Video
            //return current values
            if (currentType == ViewEditType._8Bit_Video)
                return values;

            // Video input has already returned, so isVideo is false here, and these flags describe
            // PC codes.
            bool isVideo = currentType == ViewEditType._8Bit_Video;
            bool isNotBlackReally8bit = currentType == ViewEditType._8Bit_Video ||
                                          currentType == ViewEditType._8Bit_PC;

            //if 8Bit PC, use approate percentage value
            string newStr = "";
            // PC codes are converted to percentages first. Percentage input is used as it is.
            if (currentType == ViewEditType._8Bit_PC)
            {
                //Set up the doubles with non black really 8 bit percentages
                for (int i = 0; i < percentages.Length; i++)
                {
                    percentages[i] = Utility.GetPercentRoundedFromBit((int)Math.Floor(percentages[i]), isNotBlackReally8bit, isVideo);
                }

            }

            // Each percentage becomes an 8-bit video code, joined with ", ".
            for (int i = 0; i < percentages.Length; i++)
            {
                if (newStr == "")
                {
                    newStr +=
                       Utility.GetBitFromPercent(percentages[i], true, true);
                }
                else
                {
                    newStr +=
                        ", " + Utility.GetBitFromPercent(percentages[i], true, true);
                }
            }
            return newStr;

        }

        public static string Get8BitPC_String(string values, ViewEditType currentType)
        {
            //get the double array of levels
            double[] percentages;
            try
            {
                percentages = StringToDoubleArray(values);
            }
            catch
            {
                return values;
            }

            //if current view type is already 8bit PC
            //return current values
            if (currentType == ViewEditType._8Bit_PC)
                return values;

            bool isVideo = currentType == ViewEditType._8Bit_Video;
            bool isNotBlackReally8bit = currentType == ViewEditType._8Bit_Video ||
                                          currentType == ViewEditType._8Bit_PC;


            //if 8Bit Video, use approate percentage value
            string newStr = "";
            // Video codes are converted to percentages first, so both conversions go through
            // percentage form.
            if (currentType == ViewEditType._8Bit_Video)
            {
                //Set up the doubles with non black really 8 bit percentages
                for (int i = 0; i < percentages.Length; i++)
                {
                    percentages[i] = Utility.GetPercentRoundedFromBit((int)Math.Floor(percentages[i]), isNotBlackReally8bit, isVideo);
                }
            }
            // Each percentage becomes an 8-bit PC code, joined with ", ".
            for (int i = 0; i < percentages.Length; i++)
            {
                if (newStr == "")
                {
                    newStr +=
                       Utility.GetBitFromPercent(percentages[i], true, false);
                }
                else
                {
                    newStr +=
                        ", " + Utility.GetBitFromPercent(percentages[i], true, false);
                }
            }
            return newStr;

        }

        /// <summary>
        /// A null input gives an empty array. Otherwise the trimmed text is split on commas, so "
        /// 10, 20.5 " yields [10, 20.5].
        /// </summary>
        public static double[] StringToDoubleArray(string values)
        {

            if (values == null)
                return new double[0];
            string trimmedValues = values.Trim();
            string[] splitValues = trimmedValues.Split(',');
            // Only a lone empty piece counts as no values. An empty piece between commas, as in
            // "1,,2", reaches the parse and fails there.
            if (splitValues.Length == 1)
            {
                if (string.IsNullOrEmpty(splitValues[0])) return new double[0];
            }
            double[] theValues = new double[splitValues.Length];
            for (int i = 0; i < theValues.Length; i++)
            {
                try
                {
                    // double.Parse uses the current culture and allows surrounding spaces, so the
                    // space after each comma is accepted.
                    theValues[i] = double.Parse(splitValues[i]);
                }
                catch
                {
                    MessageBox.Show("Could not Convert_xyY_XYZ '" + splitValues[i] + "' to a decimal newDepVal");
                    // The message is shown and the exception rethrown. Callers catch it either to
                    // keep the text unchanged or to stop a save.
                    throw;
                }
            }
            return theValues;
        }

        #endregion
    }
}
