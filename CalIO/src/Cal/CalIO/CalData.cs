using System;

namespace Cal.CalIO
{
    /// <summary>
    /// All data sets of a context, one per run type.
    /// </summary>
    public class CalData
    {
        /// <summary>
        /// Every data set is hooked up through Watch, so ChildDataChanged covers all of them. Each
        /// set is created once here; the properties have private setters and are never replaced.
        /// </summary>
        public CalData()
        {
            // GrayscaleDataSet is stored in an XYZ_CalDataSet property, so it must derive from
            // XYZ_CalDataSet.
            GrayScaleData = Watch(new GrayscaleDataSet());
            GamutData = Watch(new GamutDataSet(RunType.Gamut));
            GamutLuminanceData = Watch(new GamutDataSet(RunType.GamutLuminance));
            GamutSaturationData = Watch(new GamutDataSet(RunType.GamutSaturation));
            CubeData = Watch(new XYZ_CalDataSet(RunType.Cube));
            ColorCheckerData = Watch(new XYZ_CalDataSet(RunType.ColorChecker));
            SpectrumData = Watch(new XYZ_CalDataSet(RunType.Spectrum));
            UniformityData = Watch(new UniformityDataSet());
            HistoryData = Watch(new XYZ_CalDataSet(RunType.History));
        }

        /// <summary>
        /// Raised when the points or measurements of any data set change.
        /// </summary>
        public event EventHandler ChildDataChanged;

        public XYZ_CalDataSet GrayScaleData { get; private set; }

        public GamutDataSet GamutData { get; private set; }

        public GamutDataSet GamutLuminanceData { get; private set; }

        public GamutDataSet GamutSaturationData { get; private set; }

        public XYZ_CalDataSet CubeData { get; private set; }

        public XYZ_CalDataSet ColorCheckerData { get; private set; }

        public XYZ_CalDataSet SpectrumData { get; private set; }

        public UniformityDataSet UniformityData { get; private set; }

        public XYZ_CalDataSet HistoryData { get; private set; }

        /// <summary>
        /// The data set that holds a run type's measurements; null for run types without one.
        /// </summary>
        public static CalDataSet GetDataSets(CalData data, RunType runType)
        {
            if (data == null)
                return null;
            switch (runType)
            {
                case RunType.Grayscale:
                // Grayscale and Gray share one data set.
                case RunType.Gray:
                    return data.GrayScaleData;
                case RunType.Gamut:
                    return data.GamutData;
                case RunType.GamutLuminance:
                    return data.GamutLuminanceData;
                case RunType.GamutSaturation:
                    return data.GamutSaturationData;
                case RunType.Cube:
                    return data.CubeData;
                case RunType.ColorChecker:
                    return data.ColorCheckerData;
                case RunType.Spectrum:
                    return data.SpectrumData;
                case RunType.Uniformity:
                    return data.UniformityData;
                case RunType.History:
                    return data.HistoryData;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Forwards both kinds of change, point lists and single measurements, to one event.
        /// </summary>
        private T Watch<T>(T dataSet) where T : CalDataSet
        {
            dataSet.DataChanged += ChildChanged;
            dataSet.DataPointsUpdated += ChildChanged;
            return dataSet;
        }

        private void ChildChanged(object sender, EventArgs e)
        {
            // Copying the handler first means a handler removed between the check and the call
            // cannot cause a null call. The sender passed on is the child set, not this object.
            EventHandler handler = ChildDataChanged;
            if (handler != null)
                handler(sender, e);
        }
    }
}
