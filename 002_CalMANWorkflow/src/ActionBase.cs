/*
 * Shared static helpers for the action agents that derive from this class. GetPosition turns a
 * position name into the pattern index of a measurement in the data set for the current run type.
 * TryResolveToDouble turns a string into a number, either by parsing it directly or by reading a
 * named data field. It tries the literal parse first and only then goes through
 * DoubleFromDataField and GetDataFieldValueAsString. Those select a provider type and property on
 * a new DataProviderProperty and read the value back as text. None of the helpers keeps state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class ActionBase
    {
        /// <summary>
        /// Returns the zero-based PatternIndex of the first matching measurement, or -1 when there
        /// is no data set or no match, or when any exception is thrown along the way.
        /// </summary>
        protected static int GetPosition(string PositionName, AppContext appContext, CalContext IO_Context)
        {
            int result = -1; // returns a zero based index or -1
            double temp = 0;
            MeasureDataPoint requestedMeasure = null;
            try
            {
                CalDataSet dataSet = CalData.GetDataSets(IO_Context.Data, appContext.DataTypeOnlyRunType);
                if (dataSet != null )
                {
                    // A numeric name is a percent on the 0-100 scale, while StimulusPercent is a
                    // fraction, hence the *100. Both sides are mapped to bit levels under the
                    // current 8-bit and video-level options and compared as bits rather than as
                    // doubles. For example, "50" matches a point with StimulusPercent 0.5 when
                    // both give the same bit.
                    if (double.TryParse(PositionName, out temp))
                    {
                        int bit = Utility.GetBitFromPercent(temp,IO_Context.Options.Is8Bit,IO_Context.Options.IsVideoLevels);
                        requestedMeasure = dataSet.Measurements.FirstOrDefault(point => Utility.GetBitFromPercent(point.StimulusPercent * 100, IO_Context.Options.Is8Bit, IO_Context.Options.IsVideoLevels) == bit);
                    }
                    else
                    {
                        requestedMeasure = dataSet.Measurements.FirstOrDefault(point => point.Label == PositionName);
                    }

                    // Gamut data sets get a second try by color, either from a GamutColor name or
                    // from an integer cast to GamutColor. A numeric name such as "2" is therefore
                    // tried first as a percent, and only as a color index when no percent matched.
                    if (((dataSet is GamutDataSet) && (requestedMeasure == null)))
                    {
                        GamutDataSet gamutDataSet = dataSet as GamutDataSet;
                        GamutColor requestedColor;
                        if (Utility.EnumTryParse<GamutColor>(PositionName, out requestedColor))
                        {
                            requestedMeasure = gamutDataSet.GetSingleMeasure(requestedColor);
                        }
                        else if (int.TryParse(PositionName, out int requestedColorIndex))
                        {
                            requestedMeasure = gamutDataSet.GetSingleMeasure((GamutColor)requestedColorIndex);
                        }
                    }


                    if (requestedMeasure!= null )
                    {
                        result = requestedMeasure.PatternIndex;
                    }
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Attempts to parse a double from a string, and if that fails it
        /// tries to read the value of the data field the string names
        /// </summary>
        public static bool TryResolveToDouble(IDataProviderPropSource dataFieldSource,string inputString,out double result)
        {
            // A literal such as "1.5" resolves here and never reaches the data-field lookup, even
            // though it contains a dot.
            if (double.TryParse(inputString,out result))
            {
                return true;
            }
            if (DoubleFromDataField(dataFieldSource,inputString,out result))
            {
                return true;
            }
            return false;
        }
        private static bool DoubleFromDataField(IDataProviderPropSource dataFieldSource,string inputString,out double result)
        {
            result = 0;
            if (GetDataFieldValueAsString(dataFieldSource,inputString,out string stringResult))
            {
                return double.TryParse(stringResult,out result);
            }
            return false;
        }

        private static bool GetDataFieldValueAsString(IDataProviderPropSource dataFieldSource, string inputString,out string result)
        {
            result = "";
            // Expects exactly "ProviderType.PropertyName". Blank input, a name with no dot or with
            // more than one dot, an unknown provider type or an unknown property gives false with
            // result left empty.
            if (string.IsNullOrWhiteSpace(inputString)) return false;
            string[] dataFieldParts = inputString.Split('.');
            if (dataFieldParts.Length == 2)
            {
                if (Utility.EnumTryParse(dataFieldParts[0],out DataProviderTypes type))
                {
                    DataProviderProperty adaptableDsProperty = new DataProviderProperty(dataFieldSource);
                    adaptableDsProperty.SelectedProviderType = type;
                    if (adaptableDsProperty.MyDataSource.PropertyNames.Any(pair => pair.Key == dataFieldParts[1]))
                    {
                        KeyValuePair<string, string> namePair;
                        try
                        {
                            namePair = adaptableDsProperty.MyDataSource.PropertyNames.First(pair => pair.Key == dataFieldParts[1]);
                        }
                        catch
                        {
                            return false;
                        }
                        // Selects the matched property on the data source first, then reads
                        // PropertyValue as text from that same source.
                        adaptableDsProperty.MyDataSource.CurrentPropertyName = namePair;
                        result = adaptableDsProperty.MyDataSource.PropertyValue.ValueAsString;
                        return true;
                    } 
                }
            }
            return false;
        }
    }
}
