using System.Linq;
using Cal.CalIO;
using Xunit;

namespace ClientApps.Tests.CalIO
{
    public class DataSetTests
    {
        [Fact]
        public void EverySpellingOfARunTypeFindsItsDataSet()
        {
            var data = new CalData();
            // GRAYSCALE and Greyscale are two spellings of the same run type and must return the
            // same data set instance. A run type with no data set, such as sync, gives null.
            Assert.Same(data.GrayScaleData, CalData.GetDataSets(data, RunType.GRAYSCALE));
            Assert.Same(data.GrayScaleData, CalData.GetDataSets(data, RunType.Greyscale));
            Assert.Same(data.GamutLuminanceData, CalData.GetDataSets(data, RunType.GAMUT_L));
            Assert.Same(data.CubeData, CalData.GetDataSets(data, RunType.Arb));
            Assert.Same(data.ColorCheckerData, CalData.GetDataSets(data, RunType.AutoChecker));
            Assert.Null(CalData.GetDataSets(data, RunType.sync));
        }

        [Fact]
        public void TheCursorAndTheRampFilterPickTheirPoints()
        {
            var cube = new CalData().CubeData;
            cube.AddMeasurement(new MeasureDataPoint(0, 0, "red", 0.5, 0, 0));
            cube.AddMeasurement(new MeasureDataPoint(1, 1, "gray", 0.5, 0.5, 0.5));
            cube.AddMeasurement(new MeasureDataPoint(2, 2, "cyan", 0, 1, 1));
            int moved = -1;
            cube.CursorMoved += (sender, e) => moved = e.CursorPosition;

            // A cursor past the end of the three points is clamped to the last index, 2.
            // CursorMoved reports the clamped value, not 5.
            cube.PatternCursor = 5;
            Assert.Equal(2, moved);
            Assert.Equal("cyan", cube.CurrentSingleMeasure.Label);

            // A ramp filter keeps only the points on that ramp. White picks the neutral gray
            // (equal components), not cyan.
            cube.SetToRamp(GamutColor.Cyan);
            Assert.Equal(new[] { "cyan" }, cube.FilteredPoints.Select(p => p.Label));
            cube.SetToRamp(GamutColor.White);
            Assert.Equal(new[] { "gray" }, cube.FilteredPoints.Select(p => p.Label));
        }
    }
}
