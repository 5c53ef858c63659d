/*
 * Builds and caches raster backgrounds for xy and u'v' chromaticity charts, with the area outside
 * a set of measured target primaries dimmed. On first use of the class, the spectral locus is
 * computed, one point per wavelength of a colour matching function. It is stored as shared tables:
 * the arc, its closing line, left/right chains and top/bottom chains. GetCIEBackground reduces the
 * targets to six named colours in a fixed cyclic order and builds a cache key from them and the
 * chart parameters. Under CIELock it either returns the cached image or calls CreateBackground.
 * CreateBackground splits the locus and the target polygon into chains and runs BackgroundDrawWork
 * on a worker thread. For each pixel row, the worker finds where every chain crosses the row
 * (SetAliasBounds), colours pixels between the locus chains and blends edge pixels by covered area
 * (GetSuperSampledColor). It also dims pixels outside the targets, and the finished byte buffer is
 * wrapped as a 32-bit ARGB bitmap.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Cal.CalDB;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// holds the current loaded Gamut build table for drawing backgrounds
    /// </summary>
    public static class GamutBounds
    {
        /// <summary>
        /// Its parameter list matches BackgroundDrawWork without the final wait handle; the offset
        /// and step say which pixel rows a worker draws.
        /// </summary>
        internal delegate void BackgroundDrawDelegate(int width, 
            int height,
            decimal xStart,
            decimal yStart,
            CIEInfo currentCIEInfo,
            byte[] rawImage,
            int rawStride,
            double pixelSize,
            int xPixelOffset,
            List<xyPoint> leftCieList,
            List<xyPoint> rightCieList,
            List<xyPoint> leftGamutList,
            List<xyPoint> rightGamutList,
            decimal dimOutsideMeasured,
            int multiCoreOffset,
            int mulitCoreStep);

        /// <summary>
        /// Logical processor count, read once when the type is first used.
        /// </summary>
        private static readonly int TotalCpuCount = Environment.ProcessorCount;
        /// <summary>
        /// Finished backgrounds keyed by the string from BackgroundName. It is read and written
        /// only under CIELock in GetCIEBackground, and entries are not removed here. So every
        /// distinct size, range or target set keeps its image alive, and every caller with the same
        /// key gets the same Image instance.
        /// </summary>
        static Dictionary<string, Image> previousBackgrounds = new Dictionary<string, Image>();
        #region Gamut border tables

        /// <summary>
        /// Converter from chart coordinates to display RGB, built with a default ColorSystem and
        /// used by BackgroundDrawWork for every pixel inside the locus.
        /// </summary>
        private static RGBMatrix rgbM = new RGBMatrix(new ColorSystem());

        /// <summary>
        /// Locus tables, one row per wavelength of the colour matching function in wavelength
        /// order; filled once by InitGamutTables.
        /// </summary>
        private static DataTable xyArcTable = null;
        private static DataTable uvArcTable = null;
        /// <summary>
        /// Two-row tables joining the last locus point back to the first, closing the arc into a
        /// polygon.
        /// </summary>
        private static DataTable xyLineTable = null;
        private static DataTable uvLineTable = null;
        /// <summary>
        /// Chains from SplitPolygonLeftRight, each running from the lowest-y locus point to the
        /// highest-y point.
        /// </summary>
        private static DataTable xyLeftTable = null;
        private static DataTable uvLeftTable = null;
        private static DataTable xyRightTable = null;
        private static DataTable uvRightTable = null;
        /// <summary>
        /// Chains from SplitPolygonTopBottom, each running from the smallest-x locus point to the
        /// largest-x point, stored as single-precision points.
        /// </summary>
        private static List<PointF> xyTopTable = null;
        private static List<PointF> uvTopTable = null;
        private static List<PointF> xyBottomTable = null;
        private static List<PointF> uvBottomTable = null;
        private static object BBLocker = new object();
        /// <summary>
        /// Serialises table construction in InitGamutTables so the tables are built by one thread.
        /// </summary>
        private static object BuildTableLocker = new object();

        private static AutoResetEvent GamutsDrawOneAtATime = new AutoResetEvent(true);
        /// <summary>
        /// Public lock shared by the colour library calls in Create_gamut_border and the background
        /// cache. GetCIEBackground holds it around the whole build, so only one background is
        /// created at a time.
        /// </summary>
        public static object CIELock = new object();
        #endregion
        /// <summary>
        /// The static constructor runs before any other member of the class is used, so the tables
        /// are built before the first property read.
        /// </summary>
        static GamutBounds()
        {
            InitGamutTables();
        }
        /// <summary>
        /// Public entry that makes sure the tables exist; once xyArcTable is set, InitGamutTables
        /// returns at once, so repeated calls do no work.
        /// </summary>
        public static void Init()
        {
            InitGamutTables();
        }

        /// <summary>
        /// Each getter builds all tables if its own field is null and then returns the shared
        /// instance. Callers get the live table, so rows they change or add are seen by later
        /// background builds.
        /// </summary>
        public static DataTable Cie_xy_ArcTable
        {
            get
            {
                if (xyArcTable == null)
                {                    
                    InitGamutTables();
                }
                return xyArcTable;
            }
        }
        public static DataTable Cie_xy_LineTable
        {
            get
            {
                if (xyLineTable == null)
                {
                    InitGamutTables();
                }
                return xyLineTable;
            }
        }
        public static DataTable Cie_uv_ArcTable
        {
            get
            {
                if (uvArcTable == null)
                {
                    InitGamutTables();
                }
                return uvArcTable;
            }
        }
        public static DataTable Cie_uv_LineTable
        {
            get
            {
                if (uvLineTable == null)
                {
                    InitGamutTables();
                }
                return uvLineTable;
            }
        }

        public static DataTable Cie_xy_LeftTable
        {
            get
            {
                if (xyLeftTable == null)
                {
                    InitGamutTables();
                }
                return xyLeftTable;
            }
        }
        public static DataTable Cie_xy_RightTable
        {
            get
            {
                if (xyRightTable == null)
                {
                    InitGamutTables();
                }
                return xyRightTable;
            }
        }

        public static DataTable Cie_uv_LeftTable
        {
            get
            {
                if (uvLeftTable == null)
                {
                    InitGamutTables();
                }
                return uvLeftTable;
            }
        }
        public static DataTable Cie_uv_RightTable
        {
            get
            {
                if (uvRightTable == null)
                {
                    InitGamutTables();
                }
                return uvRightTable;
            }
        }
        public static List<PointF> Cie_xy_TopTable
        {
            get
            {
                if (xyTopTable == null)
                {
                    InitGamutTables();
                }
                return xyTopTable;
            }
        }
        public static List<PointF> Cie_xy_BottomTable
        {
            get
            {
                if (xyBottomTable == null)
                {
                    InitGamutTables();
                }
                return xyBottomTable;
            }
        }
        public static List<PointF> Cie_uv_TopTable
        {
            get
            {
                if (uvTopTable == null)
                {
                    InitGamutTables();
                }
                return uvTopTable;
            }
        }
        public static List<PointF> Cie_uv_BottomTable
        {
            get
            {
                if (uvBottomTable == null)
                {
                    InitGamutTables();
                }
                return uvBottomTable;
            }
        }

        /// <summary>
        /// Generate the Gamut Border tables. In future these should update on each settings change
        /// </summary>
        static void InitGamutTables()
        {
            // Checked once outside the lock so calls after the first build skip locking entirely.
            // xyArcTable serves as the flag for the whole set because it is the first field
            // assigned below.
            if (xyArcTable == null)
            {
                // make sure only one thread is within this method at a time
                // other threads will block here until the current thread is out so that they can use the tables already built
                lock (BuildTableLocker)
                {
                    DataRow tempDr;
                    // Checked again inside the lock: a thread that blocked while another built the
                    // tables finds them set and leaves without rebuilding.
                    if (xyArcTable == null)
                    {
                        // Locus points in xy, one per integer wavelength, in wavelength order;
                        // each becomes one row, so row order is vertex order for the splits below.
                        List<PointD> xyArc = Create_gamut_border(true);

                        xyArcTable = GetEmptyTable(CIEtypes_3D.xy, "xyArc");
                        foreach (PointD p in xyArc)
                        {
                            tempDr = xyArcTable.NewRow();
                            tempDr["x"] = p.X;
                            tempDr["y"] = p.Y;
                            xyArcTable.Rows.Add(tempDr);
                        }

                        // The closing line runs from the last locus point, the highest wavelength,
                        // back to the first, the lowest.
                        xyLineTable = GetEmptyTable(CIEtypes_3D.xy, "xyLine");
                        tempDr = xyLineTable.NewRow();
                        tempDr["x"] = xyArc.Last().X;
                        tempDr["y"] = xyArc.Last().Y;
                        xyLineTable.Rows.Add(tempDr);
                        tempDr = xyLineTable.NewRow();
                        tempDr["x"] = xyArc.First().X;
                        tempDr["y"] = xyArc.First().Y;
                        xyLineTable.Rows.Add(tempDr);

                        List<xyPoint> leftSideList = new List<xyPoint>();
                        List<xyPoint> rightSideList = new List<xyPoint>();
                        xyLeftTable = GetEmptyTable(CIEtypes_3D.xy, "xyLeftSide");
                        xyRightTable = GetEmptyTable(CIEtypes_3D.xy, "xyRightSide");

                        // Both chains start at the lowest-y arc row and end at the highest-y row.
                        SplitPolygonLeftRight(xyArcTable, CIEInfo.xy.XAxis, CIEInfo.xy.YAxis, ref leftSideList, ref rightSideList);

                        foreach (xyPoint p in leftSideList)
                        {
                            tempDr = xyLeftTable.NewRow();
                            // Column names come from CIEInfo here but are literal strings in
                            // GetEmptyTable, so the two must name the same columns; a DataRow
                            // indexer given an unknown column name throws.
                            tempDr[CIEInfo.xy.XAxis] = p.X;
                            tempDr[CIEInfo.xy.YAxis] = p.Y;
                            xyLeftTable.Rows.Add(tempDr);
                        }

                        foreach (xyPoint p in rightSideList)
                        {
                            tempDr = xyRightTable.NewRow();
                            tempDr[CIEInfo.xy.XAxis] = p.X;
                            tempDr[CIEInfo.xy.YAxis] = p.Y;
                            xyRightTable.Rows.Add(tempDr);
                        }

                        List<xyPoint> topList = new List<xyPoint>();
                        List<xyPoint> bottomList = new List<xyPoint>();
                        xyTopTable = new List<PointF>();
                        xyBottomTable = new List<PointF>();

                        // Split at the smallest-x and largest-x arc rows, then each point is
                        // narrowed to a single-precision PointF.
                        SplitPolygonTopBottom(xyArcTable, CIEInfo.xy.XAxis, CIEInfo.xy.YAxis, ref topList, ref bottomList);

                        foreach (xyPoint p in topList)
                        {
                            xyTopTable.Add(new PointF((float)p.X, (float)p.Y));
                        }

                        foreach (xyPoint p in bottomList)
                        {
                            xyBottomTable.Add(new PointF((float)p.X, (float)p.Y));
                        }

                        uvArcTable = GetEmptyTable(CIEtypes_3D.uv, "uvArc");
                        // Create_gamut_border runs a second full pass to return the u'v' list,
                        // repeating the same steps as for xy.
                        List<PointD> uvArc = Create_gamut_border(false);
                        foreach (PointD p in uvArc)
                        {
                            tempDr = uvArcTable.NewRow();
                            tempDr["u"] = p.X;
                            tempDr["v"] = p.Y;
                            uvArcTable.Rows.Add(tempDr);
                        }

                        // Built by hand with the same two double columns, u and v, that
                        // GetEmptyTable would create for a non-xy type.
                        uvLineTable = new DataTable("uvLine");
                        uvLineTable.Columns.Add("u", typeof(double));
                        uvLineTable.Columns.Add("v", typeof(double));
                        tempDr = uvLineTable.NewRow();
                        tempDr["u"] = uvArc.Last().X;
                        tempDr["v"] = uvArc.Last().Y;
                        uvLineTable.Rows.Add(tempDr);
                        tempDr = uvLineTable.NewRow();
                        tempDr["u"] = uvArc.First().X;
                        tempDr["v"] = uvArc.First().Y;
                        uvLineTable.Rows.Add(tempDr);

                        leftSideList = new List<xyPoint>();
                        rightSideList = new List<xyPoint>();
                        uvLeftTable = GetEmptyTable(CIEtypes_3D.uv, "uvLeftSide");
                        uvRightTable = GetEmptyTable(CIEtypes_3D.uv, "uvRightSide");

                        SplitPolygonLeftRight(uvArcTable, CIEInfo.uv.XAxis, CIEInfo.uv.YAxis, ref leftSideList, ref rightSideList);

                        foreach (xyPoint p in leftSideList)
                        {
                            tempDr = uvLeftTable.NewRow();
                            tempDr[CIEInfo.uv.XAxis] = p.X;
                            tempDr[CIEInfo.uv.YAxis] = p.Y;
                            uvLeftTable.Rows.Add(tempDr);
                        }

                        foreach (xyPoint p in rightSideList)
                        {
                            tempDr = uvRightTable.NewRow();
                            tempDr[CIEInfo.uv.XAxis] = p.X;
                            tempDr[CIEInfo.uv.YAxis] = p.Y;
                            uvRightTable.Rows.Add(tempDr);
                        }

                        topList = new List<xyPoint>();
                        bottomList = new List<xyPoint>();
                        uvTopTable = new List<PointF>();
                        uvBottomTable = new List<PointF>();

                        SplitPolygonTopBottom(uvArcTable, CIEInfo.uv.XAxis, CIEInfo.uv.YAxis, ref topList, ref bottomList);

                        foreach (xyPoint p in topList)
                        {
                            uvTopTable.Add(new PointF((float)p.X, (float)p.Y));
                        }

                        foreach (xyPoint p in bottomList)
                        {
                            uvBottomTable.Add(new PointF((float)p.X, (float)p.Y));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates an empty two-column double table: xy gets columns x and y, and every other
        /// coordinate type gets u and v.
        /// </summary>
        static DataTable GetEmptyTable(CIEtypes_3D coordSystem, string TableName)
        {
            DataTable ret = new DataTable(TableName);
            if (coordSystem == CIEtypes_3D.xy)
            {
                ret.Columns.Add("x", typeof(double));
                ret.Columns.Add("y", typeof(double));
            }
            else
            {
                ret.Columns.Add("u", typeof(double));
                ret.Columns.Add("v", typeof(double));
            }
            return ret;
        }

        /// <summary>
        /// Traces the spectral locus. For each integer wavelength in the Colorimetry_2004 matching
        /// function's range, it builds a spectrum with power at that wavelength only and integrates
        /// it to XYZ. It then converts the result to both xy and u'v'. Both lists are always
        /// computed; is_xy only picks which one is returned.
        /// </summary>
        public static List<PointD> Create_gamut_border(bool is_xy)
        {
            IColorMatchingFunction cmf = Formulas.GetColorMatchingFunction(ColorMatchingFunction.Colorimetry_2004);
            int minWavelength_nm = (int)cmf.Min_nm;
            int maxWavelength_nm = (int)cmf.Max_nm;
            // The count is inclusive of both ends; for example, a range from 380 to 780 nm gives
            // 401 wavelengths and 401 locus points.
            int totalWavelength_nm = maxWavelength_nm - minWavelength_nm + 1;
            int[] wavelength_nms = new int[totalWavelength_nm];
            for (int i = 0; i < totalWavelength_nm; i++)
            {
                wavelength_nms[i] = i + minWavelength_nm;
            }

            List<PointD> tempXyList = new List<PointD>();
            List<PointD> tempUvList = new List<PointD>();



            for (int currentWavelength = 0; currentWavelength < totalWavelength_nm; currentWavelength++)
            {
                // A fresh all-zero array is made on each pass, so only the current wavelength
                // carries the level of 200 and every other sample is zero.
                double[] wavelength_units = new double[totalWavelength_nm];

                wavelength_units[currentWavelength] = 200;

                // Wrapped as a spectrum under illuminant E with one sample per wavelength of the
                // full range.
                SpectrumReadData spec = ConvertToSpectrumReadData(wavelength_nms, wavelength_units);//== CurrentSpectralDataSource in Cal Manager
                double X, Y, Z;

                // Each colour library call is made under CIELock, the same lock that guards the
                // background cache.
                lock (CIELock)
                {
                    ColorMatching.CalculateXYZ(cmf, spec, out X, out Y, out Z);
                }
                if (currentWavelength == 0)
                {
                    new XYZ(X, Y, Z);
                }
                else if (currentWavelength == (totalWavelength_nm - 1))
                {
                    new XYZ(X, Y, Z);
                }

                double currentX, currentY, currentZ;
                lock (CIELock)
                {
                    // Chromaticity from XYZ; only the first two outputs are kept as the xy point.
                    Formulas.xyz(X, Y, Z, out currentX, out currentY, out currentZ);
                }
                double currentU, currentV, currentCIE1976L;

                lock (CIELock)
                {
                    // u and v are kept for the u'v' list; the lightness output is discarded.
                    Formulas.Luv(X, Y, Z, out currentCIE1976L, out currentU, out currentV);
                }

                // Both lists grow in wavelength order, which fixes the vertex order of the locus
                // polygon.
                tempXyList.Add(new PointD(currentX, currentY));
                tempUvList.Add(new PointD(currentU, currentV));
            }

            if (is_xy)
            {
                return tempXyList;
            }
            else
            {
                return tempUvList;
            }

        }

        /// <summary>
        /// Pairs each wavelength with its intensity in a spectrum under illuminant E. If the two
        /// arrays differ in length, no samples are added and an empty spectrum is returned.
        /// </summary>
        private static SpectrumReadData ConvertToSpectrumReadData(int[] nmIncrements, double[] incIntensity)
        {
            SpectrumDataSource source = new SpectrumDataSource(Illuminants.E);
            if (nmIncrements.Length == incIntensity.Length)
            {
                for (int i = 0; i < nmIncrements.Length; i++)
                {
                    int cnm = nmIncrements[i];
                    double cintensity = incIntensity[i];

                    source.SpectrumData.Add(new WaveLengthData(cnm, cintensity));
                }
            }
            return new SpectrumReadData(source);
        }

        /// <summary>
        /// Minimal in-memory spectrum source holding an illuminant and the wavelength samples that
        /// ConvertToSpectrumReadData adds.
        /// </summary>
        private class SpectrumDataSource : ISpectrumDataSource
        {
            public Illuminant MeasurementIlluminant { get; private set; }

            public List<WaveLengthData> SpectrumData { get; private set; }

            public SpectrumDataSource(Illuminant measurementIlluminant)
            {
                SpectrumData = new List<WaveLengthData>();
                MeasurementIlluminant = measurementIlluminant;
            }
        }

        /// <summary>
        /// Builds the cache key: the coordinate type, size and four range values joined with '|',
        /// then each target's coordinates in table order. Decimals format with their scale, so 0.5
        /// and 0.50 give different keys and build separate images.
        /// </summary>
        private static string BackgroundName(CIEtypes_3D cieType, int size, decimal xStart, decimal xEnd, decimal yStart, decimal yEnd, DataTable targetsTable)
        {
            StringBuilder backgroundHash = new StringBuilder();
            backgroundHash.Append(string.Format("{0}|{1}|{2}|{3}|{4}|{5}", cieType.ToString(), size, xStart, xEnd, yStart, yEnd));
            CIEInfo currentCIE = new CIEInfo(cieType);
            foreach (DataRow coloredTargets in targetsTable.Rows)
            {
                // The column name is "target_" plus the axis name. DataTable column lookup falls
                // back to a case-insensitive match, so this reaches the Target_x/Target_y or
                // target_u/target_v columns SanatizeTargetDataTable creates.
                backgroundHash.Append(string.Format("|{0}|{1}", coloredTargets["target_" + currentCIE.XAxis], coloredTargets["target_" + currentCIE.YAxis]));
            }

            return backgroundHash.ToString();
        }

        /// <summary>
        /// removes invalid data from the targetData, returns a cleaned data table
        /// if the input is null, data is empty or no valid immediate colors are found. a empty table is returned
        /// </summary>
        /// <param name="gamutData"></param>
        /// <returns></returns>
        internal static DataTable SanatizeTargetDataTable(GamutCollection gamutData)
        {
            // A null collection yields a table with no columns and no rows. Later code only
            // iterates its rows, so it behaves as an empty target set.
            if (gamutData == null)
            {
                return new DataTable();
            }

            DataTable targetData = new DataTable();

            targetData.Columns.Add("Color", typeof(string));
            targetData.Columns.Add("Target_x", typeof(double));
            targetData.Columns.Add("Target_y", typeof(double));
            targetData.Columns.Add("target_u", typeof(double));
            targetData.Columns.Add("target_v", typeof(double));

            foreach (MeasureDataPoint currentMeasure in gamutData)
            {
                DataRow dr = targetData.NewRow();
                GamutMeasureDataPoint currentPoint = currentMeasure as GamutMeasureDataPoint;
                dr["Color"] = currentPoint.Color.ToString();
                // Coordinates for both systems are stored side by side, so one table serves xy and
                // u'v' charts. BackgroundName and CreateBackground pick the pair for the requested
                // type.
                dr["Target_x"] = currentMeasure.Target_x;
                dr["Target_y"] = currentMeasure.Target_y;
                dr["target_u"] = currentMeasure.Target_u;
                dr["target_v"] = currentMeasure.Target_v;
                targetData.Rows.Add(dr);
            }

            // Marks the rows unchanged before the removals and swaps below.
            targetData.AcceptChanges();
            // no target found, return empty data
            if (targetData.Rows.Count == 0)
            {
                return targetData;
            }

            List<DataRow> rowsToRemove = new List<DataRow>();

            // Keeps only rows whose colour is one of the six names below. Matching is exact and
            // case-sensitive, so any other name is dropped.
            foreach (DataRow rowCheck in targetData.Rows)
            {
                // A null or DBNull colour is dropped before the string cast that follows.
                if (rowCheck["color"] == null || rowCheck["color"] == DBNull.Value)
                {
                    rowsToRemove.Add(rowCheck);
                    continue;
                }

                string color = (string)rowCheck["color"];

                switch (color)
                {
                    case "Blue":
                    case "Cyan":
                    case "Green":
                    case "Yellow":
                    case "Red":
                    case "Magenta":
                        break;
                    default:
                        rowsToRemove.Add(rowCheck);
                        break;
                }
            }

            // remove bad rows
            foreach (DataRow deadRow in rowsToRemove)
            {
                targetData.Rows.Remove(deadRow);
            }

            // reorder so it's Blue, Cyan, Green, Yellow, Red, Magenta.
            // obviously there is a lot of places this could break but
            // the edge collection check should have verified everything and it worked previously,
            // so starting from the asumption that it's tested and working it didn't seem worth
            // removing the ability to loop and checking for more rigid assumptions

            string[] expectedColors = new string[] { "Blue", "Cyan", "Green", "Yellow", "Red", "Magenta" };

            // For each expected colour in turn, the first row with that name is swapped into the
            // next free slot. Example: [Red, Blue, Green] becomes [Blue, Red, Green] for Blue,
            // skips Cyan, becomes [Blue, Green, Red] for Green, and leaves Red at 2. Absent
            // colours are skipped, and duplicates end up after the ordered rows.
            int currentIndex;
            int nextPosition = 0;
            for (int i = 0; i < expectedColors.Length; i++)
            {
                currentIndex = FindColorIndex(targetData, expectedColors[i]);
                if (currentIndex < 0)
                {
                    continue;
                }
                if (currentIndex != nextPosition)
                {
                    SwapRows(targetData, nextPosition, currentIndex);
                }
                // Only found colours advance the slot, so the survivors keep the cyclic order. The
                // polygon split walks rows in table order, so this order defines the target
                // polygon's vertex order.
                nextPosition++;
            }

            return targetData;
        }

        /// <summary>
        /// swaps the positions of 2 DataRows in a table
        /// pretty slow method for doing it, but works in all cases
        /// should be optimized if it's needed for more performance.
        /// Should be very rare anyway, it's mostly a bandaid until we have time to test more or add more restrictions
        /// </summary>
        internal static void SwapRows(DataTable table, int row1Index, int row2Index)
        {
            // Swapping a row with itself does nothing.
            if (row1Index == row2Index)
            {
                return;
            }

            // Values are copied into fresh rows before any removal, since the originals leave the
            // table when removed.
            DataRow firstRow = table.NewRow();
            firstRow.ItemArray = table.Rows[row1Index].ItemArray;
            DataRow secondRow = table.NewRow();
            secondRow.ItemArray = table.Rows[row2Index].ItemArray;

            // The higher index is removed first so the lower index still addresses the right row.
            // Inserts go low then high so each copy lands in the other's old slot. Example with
            // [A, B, C], 0 and 2: remove C, remove A, insert C at 0, insert A at 2, giving [C, B,
            // A].
            if (row1Index < row2Index)
            {
                table.Rows.Remove(table.Rows[row2Index]);
                table.Rows.Remove(table.Rows[row1Index]);
                table.Rows.InsertAt(secondRow, row1Index);
                table.Rows.InsertAt(firstRow, row2Index);
            }
            else
            {
                table.Rows.Remove(table.Rows[row1Index]);
                table.Rows.Remove(table.Rows[row2Index]);
                table.Rows.InsertAt(firstRow, row2Index);
                table.Rows.InsertAt(secondRow, row1Index);
            }
        }

        /// <summary>
        /// Linear scan for the first row whose colour equals the name exactly, returning -1 when
        /// none does. "color" reaches the "Color" column through DataTable's case-insensitive
        /// lookup.
        /// </summary>
        internal static int FindColorIndex(DataTable tempTable, string colorName)
        {
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                if ((string)tempTable.Rows[i]["color"] == colorName)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Overload without targets: the sanitised table is empty, so the dim factor becomes zero
        /// and only the locus is drawn.
        /// </summary>
        public static Image GetCIEBackground(CIEtypes_3D cieType, int size, decimal xStart, decimal xEnd, decimal yStart, decimal yEnd)
        {
            return GetCIEBackground(cieType, size, xStart, xEnd, yStart, yEnd, null);
        }
            
        /// <summary>
        /// create a CIE background in RGB format, will add the background to our cache and return it
        /// quickly if the background already exists.
        /// 
        /// assumes the target values are relative to the current coordinate system, if you put in
        /// a cie 1976 u'v' system based target table and asks for xy everything will go horribly wrong
        /// </summary>
        /// <param name="cieType"></param>
        /// <param name="size"></param>
        /// <param name="xStart"></param>
        /// <param name="xEnd"></param>
        /// <param name="yStart"></param>
        /// <param name="yEnd"></param>
        /// <param name="gamutPrimaryTable"></param>
        /// <returns></returns>
        public static Image GetCIEBackground(CIEtypes_3D cieType, int size, decimal xStart, decimal xEnd, decimal yStart, decimal yEnd, GamutCollection gamutPrimaryTable)
        {
            // Normalised first so the cache key and the drawn polygon both see the same filtered,
            // ordered targets.
            DataTable targetsTable = SanatizeTargetDataTable(gamutPrimaryTable);

            string backgroundName = BackgroundName(cieType, size, xStart, xEnd, yStart, yEnd, targetsTable);
            // Backgrounds are looked up and built under CIELock, so only one
            // thread creates an image for a given key.
            lock (CIELock)
            {
                // Only a missing key triggers a build; otherwise the Image already stored, shared
                // with earlier callers, is returned.
                if (!previousBackgrounds.ContainsKey(backgroundName))
                {
                    Image toReturn = CreateBackground(cieType, size, xStart, xEnd, yStart, yEnd, targetsTable, backgroundName);

                    // A null result, from a size of zero, is stored too, so later calls with that
                    // key return null without rebuilding.
                    previousBackgrounds.Add(backgroundName, toReturn);
                }

                return previousBackgrounds[backgroundName];
            }
        }

        private static Image CreateBackground(CIEtypes_3D cieType, int size, decimal xStart, decimal xEnd, decimal yStart, decimal yEnd, DataTable targetsTable, string backgroundName)
        {
            CIEInfo currentCIEInfo;


            int width = size;
            int height = size;

            double pixelSize;

            int startCutoff;

            // A zero size returns null before anything is allocated.
            if (size == 0)
            {
                return null;        // If requested size is zero, return null image
            }

            currentCIEInfo = new CIEInfo(cieType);

            // When the ranges differ, the longer axis is stretched so one pixel covers the same
            // chart distance both ways. Example: size 400, x range 0.8 and y range 0.9 give width
            // 400 and height round(400 × 0.9 / 0.8) = 450. Equal ranges leave a size × size
            // square.
            if ((xEnd - xStart) != (yEnd - yStart))
            {
                if ((xEnd - xStart) > (yEnd - yStart))
                {
                    width = (int)Math.Round(size * ((xEnd - xStart) / (yEnd - yStart)));
                }
                else
                {
                    height = (int)Math.Round(size * ((yEnd - yStart) / (xEnd - xStart)));
                }
            }

            // add bit padding
            int rawStride = (width * 32 + 7) / 8;
            // The stride rounds 32 bits per pixel up to whole bytes, which for 32-bit pixels is
            // width × 4, for example 1600 for width 400. The buffer starts all zero, so pixels
            // never written stay transparent black.
            byte[] rawImage = new byte[rawStride * height];


            decimal horizontalDiff = xEnd - xStart;

            // Chart units per pixel; the height stretch above makes it hold for y as well.
            // Example: 0.8 / 400 = 0.002.
            pixelSize = (double)(horizontalDiff / width);

            startCutoff = (int)(xStart / (decimal)pixelSize);

            List<xyPoint> leftCieList = new List<xyPoint>();
            List<xyPoint> rightCieList = new List<xyPoint>();

            List<xyPoint> leftGamutList = new List<xyPoint>();
            List<xyPoint> rightGamutList = new List<xyPoint>();
            // default for dim outside of gamut
            decimal dimOutsideMeasured = new decimal(0.4);


            DataTable currentCieArc;

            // The xy locus is used only for the xy type; every other type draws the u'v' locus.
            if (currentCIEInfo.CurrentCIEtype == CIEtypes_3D.xy)
            {
                currentCieArc = Cie_xy_ArcTable;
            }
            else
            {
                currentCieArc = Cie_uv_ArcTable;
            }

            // Both the locus and the target polygon become two chains running from their lowest to
            // highest point. The target chains come from the sanitised table's "target_" columns.
            SplitPolygonLeftRight(currentCieArc, currentCIEInfo.XAxis, currentCIEInfo.YAxis, ref leftCieList, ref rightCieList);
            SplitPolygonLeftRight(targetsTable, "target_" + currentCIEInfo.XAxis, "target_" + currentCIEInfo.YAxis, ref leftGamutList, ref rightGamutList);
            
            // With no targets the dim factor is zero, so outside-gamut dimming leaves colours
            // unchanged.
            if (targetsTable.Rows.Count == 0)
            {
                dimOutsideMeasured = new decimal(0);
            }

            // One worker draws every row (offset 0, step 1). With more workers, worker j would
            // draw rows j, j + cpuCount and so on, each writing only its own rows of rawImage.
            int cpuCount = 1;
            WaitHandle[] waitHandles = new WaitHandle[cpuCount];

            for (int i = 0; i < cpuCount; i++)
            {
                // Copies the loop variable so the thread's closure captures its own index rather
                // than the shared i.
                int j = i;
                // Each worker gets its own event, which it sets from a finally block, so the wait
                // below returns even if drawing throws.
                AutoResetEvent currentWait = new AutoResetEvent(false);
                Thread backgroundThread = new Thread(delegate()
                    {
                        BackgroundDrawWork(width, height, xStart, yStart, currentCIEInfo, rawImage, rawStride, pixelSize, startCutoff,
                            leftCieList, rightCieList, leftGamutList, rightGamutList, dimOutsideMeasured, j, cpuCount, currentWait);

                    });

                backgroundThread.Name = "Gamut Background for core: " + j;

                backgroundThread.Start();

                waitHandles[i] = currentWait;
            }

            // Blocks until every worker has signalled, so rawImage is complete before it is
            // copied.
            for (int i = 0; i < waitHandles.Length; i++)
            {
                waitHandles[i].WaitOne();
            }

            Stopwatch imageTimes = new Stopwatch();
            imageTimes.Start();

            // The pixels are copied into unmanaged memory because the Bitmap constructor taking a
            // scan0 pointer uses that memory directly instead of copying it. The block must stay
            // allocated as long as the image is used.
            IntPtr imgPtr = Marshal.AllocHGlobal(rawImage.Length);
            Marshal.Copy(rawImage, 0, imgPtr, rawImage.Length);

            // Format32bppArgb keeps each pixel as B, G, R, A bytes in memory, the order
            // WriteRawBytes writes.
            Image currentBackground = new Bitmap(width, height, rawStride, PixelFormat.Format32bppArgb, imgPtr);
            ImageByteConverter.GetBytes(currentBackground);
            imageTimes.Stop();
            return currentBackground;
        }

        /// <summary>
        /// Draws the rows assigned to one worker. For each row it finds the pixel columns where the
        /// four chains cross, walks the columns between the locus chains, and colours each pixel
        /// from its chart coordinate. It then blends edge pixels by covered area, dims pixels
        /// outside the target polygon and writes the result. Any exception ends the remaining rows,
        /// which stay transparent, and the wait handle is set in every case.
        /// </summary>
        private static void BackgroundDrawWork(int width, int height, decimal xStart, decimal yStart,
            CIEInfo currentCIEInfo, byte[] rawImage, int rawStride, double pixelSize, int xPixelOffset,
            List<xyPoint> leftCieList, List<xyPoint> rightCieList,
            List<xyPoint> leftGamutList, List<xyPoint> rightGamutList,
            decimal dimOutsideMeasured, int multiCoreOffset, int mulitCoreStep, AutoResetEvent waitHandle)
        {
            try
            {
                double chartX, chartY;

                // Black that will be set if the pixel is no where near the gamut bounds.
                Color pixelColor = Color.FromArgb(0, 0, 0, 0);

                // Holds the locus colour last computed. The edge steps read it, so the
                // inside-locus step must run before them for the same pixel.
                RGB rgbCIEColor = null;
                // starting postion for the gamut bounds in each scan line, no dim is needed inside of this range
                int? leftCIEStart, leftCIEEnd, rightCIEStart, rightCIEEnd;
                // Each pair is the first and last pixel column a chain passes through in the
                // current row; null means the chain does not cross that row.
                leftCIEStart = leftCIEEnd = rightCIEStart = rightCIEEnd = null;

                List<xyPoint> cieSharedLeftLinePoints = new List<xyPoint>();
                List<xyPoint> cieSharedRightLinePoints = new List<xyPoint>();

                // Per-chain search positions passed by ref to SetAliasBounds and kept across rows,
                // one cursor for each of the four chains.
                int cieSharedLeftIndex = 0;
                int cieSharedRightIndex = 0;

                int? leftGamutStart, leftGamutEnd, rightGamutStart, rightGamutEnd;
                leftGamutStart = leftGamutEnd = rightGamutStart = rightGamutEnd = null;

                List<xyPoint> gamutSharedLeftLinePoints = new List<xyPoint>();
                List<xyPoint> gamutSharedRightLinePoints = new List<xyPoint>();

                int gamutSharedLeftIndex = 0;
                int gamutSharedRightIndex = 0;

                for (int y = multiCoreOffset; y < height; y += mulitCoreStep)
                {
                    // Chart y of the row's lower edge; row 0 sits at yStart and ends up at the
                    // bottom of the bitmap.
                    chartY = (y * pixelSize) + (double)yStart;

                    // The point lists returned here hold the chain vertices inside this row's band
                    // and are what the edge blending measures against.
                    SetAliasBounds(leftCieList, y, (double)yStart, (double)xStart, out leftCIEStart, out leftCIEEnd, pixelSize, out cieSharedLeftLinePoints, ref cieSharedLeftIndex);
                    SetAliasBounds(rightCieList, y, (double)yStart, (double)xStart, out rightCIEStart, out rightCIEEnd, pixelSize, out cieSharedRightLinePoints, ref cieSharedRightIndex);

                    SetAliasBounds(leftGamutList, y, (double)yStart, (double)xStart, out leftGamutStart, out leftGamutEnd, pixelSize, out gamutSharedLeftLinePoints, ref gamutSharedLeftIndex);
                    SetAliasBounds(rightGamutList, y, (double)yStart, (double)xStart, out rightGamutStart, out rightGamutEnd, pixelSize, out gamutSharedRightLinePoints, ref gamutSharedRightIndex);

                    // A row where either locus chain has no crossing is skipped and stays
                    // transparent; missing target bounds do not skip a row.
                    bool aliasBoundsErrorFree =
                        leftCIEStart.HasValue && 
                        leftCIEEnd.HasValue &&
                        rightCIEStart.HasValue &&
                        rightCIEEnd.HasValue;

                    if (aliasBoundsErrorFree)
                    {
                        int currentLeftCIEStart = leftCIEStart.Value;
                        int currentLeftCIEEnd = leftCIEEnd.Value;

                        int currentRightCIEStart = rightCIEStart.Value;
                        int currentRightCIEEnd = rightCIEEnd.Value;

                        // Columns run from the left locus chain's first crossing column up to, but
                        // not including, the right chain's last crossing column. The range is
                        // clamped to zero and to the image width.
                        for (int x = currentLeftCIEStart < 0 ? 0 : currentLeftCIEStart;
                            x < (currentRightCIEEnd > width ? width : currentRightCIEEnd); x++)
                        {
                            // reset flags
                            bool isInsideCIEBounds = false;
                            bool isLeftCIEEdge = false;
                            bool isLeftGamutEdge = false;
                            bool isInsideGamutBounds = false;
                            bool isRightGamutEdge = false;
                            bool isRightCIEEdge = false;

                            // Chart x of the pixel's left edge.
                            chartX = (x * pixelSize) + (double)xStart;

                            // if this point is between the left and right cie bounds
                            if ((currentLeftCIEStart <= x) && (x <= currentRightCIEEnd))
                            {
                                isInsideCIEBounds = true;
                            }

                            // if this point is on the left cie line
                            if ((currentLeftCIEStart <= x) && (x <= currentLeftCIEEnd))
                            {
                                isLeftCIEEdge = true;
                            }

                            // if this point is on the left measured line
                            if (leftGamutStart <= x && x <= leftGamutEnd)
                            {
                                isLeftGamutEdge = true;
                            }

                            // if this point is between the left and right measured bounds
                            if (leftGamutStart <= x && x <= rightGamutEnd)
                            {
                                // Comparisons with a null int? are false. When the target chains
                                // have no crossing in this row, no gamut flag is set and the pixel
                                // counts as outside the targets.
                                isInsideGamutBounds = true;
                            }

                            // if this point is on the right measured line
                            if (rightGamutStart <= x && x <= rightGamutEnd)
                            {
                                isRightGamutEdge = true;
                            }

                            // if this point is on the right cie line
                            if (currentRightCIEStart <= x && x <= currentRightCIEEnd)
                            {
                                isRightCIEEdge = true;
                            }

                            if (isInsideCIEBounds)
                            {
                                // Base colour from the chart coordinate of the pixel's lower-left
                                // corner, in the chart's own coordinate type.
                                rgbCIEColor = rgbM.XYtoRGB(chartX, chartY, currentCIEInfo.CurrentCIEtype);

                                pixelColor = Color.FromArgb(255, (int)rgbCIEColor.sR, (int)rgbCIEColor.sG, (int)rgbCIEColor.sB);
                            }

                            // pixels around the left cie line
                            if (isLeftCIEEdge)
                            {
                                // alpha dim from black to color
                                Color cieAlphaDimColor = Color.FromArgb(0, (int)rgbCIEColor.sR, (int)rgbCIEColor.sG, (int)rgbCIEColor.sB);
                                // For locus edges the blend runs from a fully transparent copy to
                                // an opaque copy of the same colour, so the covered fraction
                                // becomes the alpha. The left chain passes true and the right
                                // chain false, which flips which side of the line counts.
                                Color cieNoDimDimmedMedianColor = Color.FromArgb(255, (int)rgbCIEColor.sR, (int)rgbCIEColor.sG, (int)rgbCIEColor.sB);

                                pixelColor = GetSuperSampledColor(currentCIEInfo, chartX, chartY, pixelSize, cieAlphaDimColor, cieNoDimDimmedMedianColor, cieSharedLeftLinePoints, true);
                            }

                            // pixels around the right cie line
                            if (isRightCIEEdge)
                            {
                                // alpha dim from black to color
                                Color cieAlphaDimColor = Color.FromArgb(0, (int)rgbCIEColor.sR, (int)rgbCIEColor.sG, (int)rgbCIEColor.sB);
                                Color cieNoDimDimmedMedianColor = Color.FromArgb(255, (int)rgbCIEColor.sR, (int)rgbCIEColor.sG, (int)rgbCIEColor.sB);

                                pixelColor = GetSuperSampledColor(currentCIEInfo, chartX, chartY, pixelSize,
                                    cieAlphaDimColor, cieNoDimDimmedMedianColor, cieSharedRightLinePoints, false);
                            }

                            // pixels around the left measured line
                            if (isLeftGamutEdge)
                            {
                                // determine which way needs to be dimmed by checking which has more area
                                Color noDimHitColor = pixelColor;
                                // For target edges the blend runs between the current colour,
                                // possibly already blended at a locus edge, and its dimmed
                                // version, so the target outline fades into the dimmed area.
                                Color noDimDimmedMedianColor = DimPixel(noDimHitColor, dimOutsideMeasured);

                                pixelColor = GetSuperSampledColor(currentCIEInfo, chartX, chartY, pixelSize,
                                    noDimDimmedMedianColor, noDimHitColor, gamutSharedLeftLinePoints, true);
                            }

                            // pixels around the right measured line
                            if (isRightGamutEdge)
                            {
                                // determine how much dimming needs to be applied, if any
                                Color noDimHitColor = pixelColor;
                                Color noDimDimmedMedianColor = DimPixel(noDimHitColor, dimOutsideMeasured);

                                // A pixel on both target edges is blended twice, the second time
                                // starting from the first result.
                                pixelColor = GetSuperSampledColor(currentCIEInfo, chartX, chartY, pixelSize,
                                    noDimDimmedMedianColor, noDimHitColor, gamutSharedRightLinePoints, false);
                            }

                            // dim pixels that are outside of the measured gamut
                            if (!isInsideGamutBounds)
                            {
                                // A dim factor of 0.4 keeps 60% of each channel. With no targets
                                // the factor is 0, which leaves the pixel as it is.
                                pixelColor = DimPixel(pixelColor, dimOutsideMeasured);
                            }

                            // write out the new pixel set inside of cie arc
                            if (isInsideCIEBounds)
                            {
                                // Rows are flipped so chart y increases upwards in the image; with
                                // height 450, row 0 is written to bitmap row 449.
                                WriteRawBytes(rawImage, rawStride, x, height - y - 1, pixelColor);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Signalled in every case, including after an exception, so CreateBackground's
                // WaitOne does not block on this worker.
                waitHandle.Set();
            }
        }

        /// <summary>
        /// Writes one pixel as B, G, R, A starting at byte stride × y + 4 × x. For example, x 10, y
        /// 2 and stride 1600 fill bytes 3240 to 3243.
        /// </summary>
        private static void WriteRawBytes(byte[] currentData, int stride, int x, int y, Color currentColor)
        {
            currentData[(stride * y) + (4 * x)] = currentColor.B;
            currentData[(stride * y) + (4 * x) + 1] = currentColor.G;
            currentData[(stride * y) + (4 * x) + 2] = currentColor.R;
            currentData[(stride * y) + (4 * x) + 3] = currentColor.A;

        }

        /// <summary>
        /// finds the index into gamutBound where the first and last hit happen
        /// </summary>
        /// <param name="gamutBound"></param>
        private static void SetAliasBounds(List<xyPoint> gamutBound, int pixelY, double chartYOffset, double xStart,
            out int? aliasLeftStart, out int? aliasLeftEnd, double chartPixelSize, out List<xyPoint> linePoints, ref int lastIndex)
        {
            // Works on a chain ordered from lowest to highest y. Despite the names, screenYTop is
            // the smaller y of the row's band and screenYBottom the larger. The segment crossing
            // each band edge gives the x where the boundary enters and leaves the row. Their pixel
            // columns, sorted, become start and end, and linePoints gathers the vertices between
            // them.
            aliasLeftStart = null;
            aliasLeftEnd = null;

            linePoints = new List<xyPoint>();

            xyPoint StartPointLeft = new xyPoint();
            xyPoint EndPointLeft = new xyPoint();

            xyPoint StartPointRight = new xyPoint();
            xyPoint EndPointRight = new xyPoint();

            xyPoint currentOutPoint = new xyPoint();

            // Example: pixelY 10, pixel size 0.002 and offset 0 give a band from 0.020 to 0.022.
            double screenYTop = pixelY * chartPixelSize + chartYOffset;
            double screenYBottom = (pixelY + 1) * chartPixelSize + chartYOffset;

            // An empty chain, such as a target chain when there are no targets, leaves both bounds
            // null.
            if (gamutBound.Count == 0)
            {
                return;
            }

            // No crossing is looked for when the cursor is at the first point and that point
            // already lies above the band, or when the cursor sits on the last point.
            if ((gamutBound[lastIndex].Y > screenYTop && lastIndex == 0) || lastIndex == gamutBound.Count - 1)
            {
                return;
            }
            else
            {
                // Steps the cursor back until its point is at or below the band's lower edge, so
                // the scan starts before the crossing. Reaching the first point while still above
                // ends the call with null bounds.
                while (gamutBound[lastIndex].Y > screenYTop)
                {
                    //Check that we don't go pass first point
                    if (lastIndex == 0)
                    {

                        // if end still hasn't been set but we have a start, set end to start
                        if (!aliasLeftStart.HasValue)
                        {
                            aliasLeftStart = aliasLeftEnd;
                        }

                        return;
                    }

                    lastIndex--;
                }
            }

            //iterate over the gamut points and find start point on left and end point on right
            for (int i = lastIndex; i <= gamutBound.Count - 2; i++)
            {
                xyPoint currentP = gamutBound[i];
                xyPoint nextP = gamutBound[(i + 1)];
                currentOutPoint = currentP;

                // A segment crosses an edge only when its endpoints lie strictly on either side,
                // so a vertex exactly on the edge gives no crossing there.
                if (currentP.Y < screenYTop && nextP.Y > screenYTop)
                {
                    StartPointLeft = currentOutPoint;
                    EndPointLeft = new xyPoint
                    {
                        X = nextP.X,
                        Y = nextP.Y
                    };

                    linePoints.Add(StartPointLeft);
                    linePoints.Add(EndPointLeft);
                }

                // Vertices between the two crossings are appended once each, skipping any equal to
                // the last two entries.
                if (linePoints.Count > 1 && currentOutPoint != linePoints[linePoints.Count - 2] && currentOutPoint != linePoints[linePoints.Count - 1])
                {
                    linePoints.Add(currentOutPoint);
                }

                // The segment crossing the band's upper edge ends the scan; its upper endpoint
                // closes linePoints so the list spans the whole passage through the row.
                if (currentP.Y < screenYBottom && nextP.Y > screenYBottom)
                {
                    StartPointRight = currentOutPoint;

                    EndPointRight = new xyPoint
                    {
                        X = nextP.X,
                        Y = nextP.Y
                    };

                    if (linePoints.Count > 1)
                    {
                        if (linePoints[linePoints.Count - 1] != EndPointRight)
                        {
                            linePoints.Add(EndPointRight);
                        }
                    }
                    else
                    {
                        linePoints.Add(EndPointRight);
                    }

                    break;
                }

                // A point already above the band without an upper-edge crossing also stops the
                // scan.
                if (currentP.Y > screenYBottom)
                {
                    break;
                }
            }

            // Bounds are computed only when both crossings were found, that is, when neither
            // endpoint pair still holds its default zero coordinates.
            if (!(StartPointRight.X == 0 && StartPointRight.Y == 0
                && EndPointRight.X == 0 && EndPointRight.Y == 0))
            {
                if (!(StartPointLeft.X == 0 && StartPointLeft.Y == 0
                    && EndPointLeft.Y == 0 && EndPointLeft.X == 0))
                {
                    double leftX = GetXonLine((double)screenYTop, StartPointLeft, EndPointLeft);
                    double rightX = GetXonLine((double)screenYBottom, StartPointRight, EndPointRight);

                    // Chart x becomes a column by flooring its offset from xStart over the pixel
                    // size. With size 0.002 and xStart 0, 0.1005 gives column 50 and 0.1043 gives
                    // column 52, so columns 50 to 52 are edge pixels.
                    aliasLeftStart = (int)Math.Floor((leftX - xStart) / chartPixelSize);
                    aliasLeftEnd = (int)Math.Floor((rightX - xStart) / chartPixelSize);

                    // Swapped so start is never right of end, whichever way the boundary leans in
                    // the row.
                    if (aliasLeftStart > aliasLeftEnd && (aliasLeftStart.HasValue && aliasLeftEnd.HasValue))
                    {
                        // check that left side is really the left side by checking if the end is before the start
                        int? tempSwap;
                        tempSwap = aliasLeftStart;
                        aliasLeftStart = aliasLeftEnd;
                        aliasLeftEnd = tempSwap;
                    }
                }
            }

            // if we intersect horizontal on lower line and not it on the outside top, make sure end is above line
            if (!aliasLeftStart.HasValue)
            {
                aliasLeftStart = aliasLeftEnd;
            }
        }

        /// <summary>
        /// Blends two colours by how much of one pixel square lies on a given side of a boundary.
        /// The boundary is reduced to the straight line through the ends of pointList and
        /// intersected with the square's edges. Exactly two hits give a triangle or trapezoid, and
        /// outsideArea over the pixel area weights topColor against baseColor. Fewer than two
        /// points throw, which ends that worker's drawing in BackgroundDrawWork.
        /// </summary>
        private static Color GetSuperSampledColor(CIEInfo currentCIE, double chartX, double chartY, double pixelSize,
            Color baseColor, Color topColor, List<xyPoint> pointList, bool isLeftSide)
        {
            if (pointList.Count < 2)
            {
                throw new ArgumentException("pointList must have sample_a least 2 points, currentCount: " + pointList.Count);
            }

            double chartXRight, chartYTop, chartYBottom;
            chartXRight = chartX + pixelSize;

            // chartYTop is the square's higher y, chartY + pixelSize, and chartYBottom its lower
            // y.
            chartYTop = chartY + pixelSize;
            chartYBottom = chartY;

            bool hitTop, hitRight, hitBottom;
            hitTop = false;
            hitRight = false;
            hitBottom = false;

            xyPoint rightIntersection = new xyPoint();
            xyPoint leftIntersection = new xyPoint();

            xyPoint leftP, rightP;

            bool hitLeft = false;
            // The two ends are ordered by x so the intersection helpers get the line left to
            // right; points between the first and last are not used.
            if (pointList[0].X < pointList[pointList.Count - 1].X)
            {
                leftP = pointList[0];
                rightP = pointList[pointList.Count - 1];
            }
            else
            {
                rightP = pointList[0];
                leftP = pointList[pointList.Count - 1];
            }

            GetLeftIntersectionPoint(chartX, chartYBottom, chartYTop, ref leftIntersection, ref leftP, ref rightP, ref hitLeft, ref hitTop, ref hitBottom);
            GetRightIntersectionPoint(chartXRight, chartYBottom, chartYTop, ref rightIntersection, ref leftP, ref rightP, ref hitRight, ref hitTop, ref hitBottom);

            // Exactly two hit edges select a shape; zero, one, three or four hits fall to the
            // default case.
            AliasShape hitShape = GetHitShape(hitLeft, hitTop, hitRight, hitBottom);

            double screenPixelArea = pixelSize * pixelSize;
            double outsideArea = 0;

            // Each case computes the area of the piece cut off next to the hit edges; isLeftSide
            // decides whether that piece or the rest of the square is the outside area.
            switch (hitShape)
            {
                case AliasShape.TopLeftTriangle:
                    double triArea = CalculateTriangleArea(chartYTop - leftIntersection.Y,
                        rightIntersection.X - chartX);

                    if (isLeftSide)
                    {
                        outsideArea = screenPixelArea - triArea;
                    }
                    else
                    {
                        outsideArea = triArea;
                    }

                    break;
                // top left and bottem are hit -> trapazoid
                case AliasShape.TopBottomTrapazoid:

                    // Left and right edges were hit. Example with a unit pixel at (0, 0) and a
                    // line from (−1, 0.1) to (2, 0.4): the hits are at y 0.2 and 0.3 and the line
                    // rises. The left side takes the area below the line, 0.5 × (0.2 + 0.3) =
                    // 0.25, and the right side the area above, 0.75.
                    if (rightIntersection.Y > leftIntersection.Y)
                    {
                        // going down from top left                                                
                        if (isLeftSide)
                        {
                            outsideArea = CalculateTrapazoidArea(leftIntersection.Y - chartY, rightIntersection.Y - chartY, pixelSize);
                        }
                        else
                        {
                            outsideArea = CalculateTrapazoidArea(chartYTop - leftIntersection.Y, chartYTop - rightIntersection.Y, pixelSize);
                        }
                    }
                    else
                    {
                        // coming up from bottom left              
                        if (isLeftSide)
                        {
                            outsideArea = CalculateTrapazoidArea(chartYTop - leftIntersection.Y, chartYTop - rightIntersection.Y, pixelSize);
                        }
                        else
                        {
                            outsideArea = CalculateTrapazoidArea(leftIntersection.Y - chartY, rightIntersection.Y - chartY, pixelSize);
                        }
                    }
                    break;

                case AliasShape.BottomLeftTriangle:

                    // Left and bottom edges were hit: the triangle at the bottom-left corner has
                    // legs from the bottom edge up to the left hit and from the left edge across
                    // to the bottom hit.
                    double smallerTri = CalculateTriangleArea(leftIntersection.Y - chartY, rightIntersection.X - chartX);
                    if (isLeftSide)
                    {
                        outsideArea = screenPixelArea - smallerTri;
                    }
                    else
                    {
                        outsideArea = smallerTri;
                    }

                    break;
                case AliasShape.TopRightTriangle:
                    // Top and right edges were hit: the triangle at the top-right corner has legs
                    // from the right hit up to the top edge and from the top hit across to the
                    // right edge.
                    double topRightTriArea = CalculateTriangleArea(chartYTop - rightIntersection.Y,
                        chartXRight - leftIntersection.X);

                    if (isLeftSide)
                    {
                        outsideArea = topRightTriArea;
                    }
                    else
                    {
                        outsideArea = screenPixelArea - topRightTriArea;
                    }
                    break;

                // Top and bottom edges were hit: both pieces are trapezoids whose parallel sides
                // are horizontal, measured from the crossings to the left or right edge over the
                // pixel height.
                case AliasShape.LeftRightTrapazoid:
                    if (isLeftSide)
                    {
                        outsideArea = CalculateTrapazoidArea(chartXRight - leftIntersection.X, chartXRight - rightIntersection.X, pixelSize);
                    }
                    else
                    {
                        outsideArea = CalculateTrapazoidArea(leftIntersection.X - chartX, rightIntersection.X - chartX, pixelSize);
                    }

                    break;
                case AliasShape.BottomRightTriangle:
                    double lbTri = CalculateTriangleArea(rightIntersection.Y - chartY, chartXRight - leftIntersection.X);

                    if (isLeftSide)
                    {
                        outsideArea = lbTri;
                    }
                    else
                    {
                        outsideArea = screenPixelArea - lbTri;
                    }

                    break;
                // With no usable shape, a pixel counts as fully outside when a left chain's right
                // end lies left of it or a right chain's left end lies right of it. Otherwise the
                // outside area stays zero and baseColor is returned.
                default:
                    if (isLeftSide)
                    {
                        if (rightP.X < chartX)
                        {
                            outsideArea = screenPixelArea;
                        }
                    }
                    else
                    {
                        if (leftP.X > chartXRight)
                        {
                            outsideArea = screenPixelArea;
                        }
                    }

                    break;
            }

            double outerPercent;
            byte finalA, finalR, finalG, finalB;

            // A fraction of 1 returns topColor and 0 returns baseColor. For example, 0.25 between
            // alpha 0 and 255 gives round(63.75) = 64.
            outerPercent = outsideArea / screenPixelArea;

            finalA = (byte)Math.Round((outerPercent * topColor.A) + ((1 - outerPercent) * baseColor.A));
            finalR = (byte)Math.Round((outerPercent * topColor.R) + ((1 - outerPercent) * baseColor.R));
            finalG = (byte)Math.Round((outerPercent * topColor.G) + ((1 - outerPercent) * baseColor.G));
            finalB = (byte)Math.Round((outerPercent * topColor.B) + ((1 - outerPercent) * baseColor.B));

            return Color.FromArgb((int)finalA, (int)finalR, (int)finalG, (int)finalB);
        }

        /// <summary>
        /// Maps the set of hit edges to a shape, and only exactly two hits produce one. Adjacent
        /// pairs give corner triangles; left with right gives TopBottomTrapazoid and top with
        /// bottom gives LeftRightTrapazoid. With exactly two hits only one pair test can match, so
        /// the test order does not change the result.
        /// </summary>
        private static AliasShape GetHitShape(bool hitLeft, bool hitTop, bool hitRight, bool hitBottom)
        {
            int hitCount = 0;

            if (hitLeft)
            {
                hitCount++;
            }

            if (hitTop)
            {
                hitCount++;
            }

            if (hitRight)
            {
                hitCount++;
            }

            if (hitBottom)
            {
                hitCount++;
            }

            if (hitCount != 2)
                return AliasShape.NoShape;

            if (hitLeft)
            {
                if (hitTop)
                    return AliasShape.TopLeftTriangle;
            }

            if (hitTop)
            {
                if (hitRight)
                    return AliasShape.TopRightTriangle;
            }

            if (hitRight)
            {
                if (hitBottom)
                    return AliasShape.BottomRightTriangle;
            }

            if (hitBottom)
            {
                if (hitLeft)
                    return AliasShape.BottomLeftTriangle;
            }

            if (hitLeft)
            {
                if (hitRight)
                    return AliasShape.TopBottomTrapazoid;
            }

            if (hitTop)
            {
                if (hitBottom)
                    return AliasShape.LeftRightTrapazoid;
            }

            return AliasShape.NoShape;

        }

        /// <summary>
        /// Finds where the line leaves the pixel from its y at the right edge. Below the square it
        /// crosses the bottom edge, strictly inside it crosses the right edge itself, and above it
        /// crosses the top edge. A y exactly on the top or bottom edge sets nothing. Flags are only
        /// ever set here, and hitTop and hitBottom are shared with the left helper.
        /// </summary>
        private static void GetRightIntersectionPoint(double rightEdge, double bottomEdge, double topEdge, ref xyPoint rightIntersect, ref xyPoint leftPoint, ref xyPoint rightPoint, ref bool hitRight, ref bool hitTop, ref bool hitBottom)
        {
            double pixelEndY = GetYonLine(rightEdge, leftPoint, rightPoint);

            //handles Bottom right corner case
            if (pixelEndY < bottomEdge)
            {
                rightIntersect.X = Convert.ToSingle(GetXonLine(bottomEdge, leftPoint, rightPoint));
                rightIntersect.Y = Convert.ToSingle(bottomEdge);

                hitBottom = true;
            }

            // handles right edge condition
            if (topEdge > pixelEndY && pixelEndY > bottomEdge)
            {
                rightIntersect.X = Convert.ToSingle(rightEdge);
                rightIntersect.Y = Convert.ToSingle(pixelEndY);

                hitRight = true;
            }

            // handles top right corner case
            if (topEdge < pixelEndY)
            {
                rightIntersect.X = Convert.ToSingle(GetXonLine(topEdge, leftPoint, rightPoint));
                rightIntersect.Y = Convert.ToSingle(topEdge);

                hitTop = true;
            }
        }
        /// <summary>
        /// Mirror of GetRightIntersectionPoint for the left edge, where the line enters the pixel.
        /// If both helpers report the same top or bottom edge, that edge counts as one hit.
        /// </summary>
        private static void GetLeftIntersectionPoint(double leftEdge, double bottomEdge, double topEdge, ref xyPoint leftIntersect, ref xyPoint leftPoint, ref xyPoint rightPoint, ref bool hitLeft, ref bool hitTop, ref bool hitBottom)
        {
            double pixelStartY = GetYonLine((double)leftEdge, leftPoint, rightPoint);

            //handles bottom left corner case
            if (pixelStartY < bottomEdge)
            {
                leftIntersect.X = Convert.ToSingle(GetXonLine(bottomEdge, leftPoint, rightPoint));
                leftIntersect.Y = Convert.ToSingle(bottomEdge);

                hitBottom = true;
            }

            //handle interior left edge case
            if (topEdge > pixelStartY && pixelStartY > bottomEdge)
            {
                leftIntersect.X = Convert.ToSingle(leftEdge);
                leftIntersect.Y = Convert.ToSingle(pixelStartY);

                hitLeft = true;
            }

            // handles top left corner case
            if (topEdge < pixelStartY)
            {
                leftIntersect.X = Convert.ToSingle(GetXonLine(topEdge, leftPoint, rightPoint));
                leftIntersect.Y = Convert.ToSingle(topEdge);

                hitTop = true;
            }
        }

        /// <summary>
        /// Half the height times the sum of the two parallel sides; for example, sides 0.2 and 0.3
        /// with height 1 give 0.25.
        /// </summary>
        private static double CalculateTrapazoidArea(double parallelA, double parallelB, double height)
        {
            double area = 0.5 * height * (parallelA + parallelB);
            return area;
        }
        /// <summary>
        /// Half of base times height; for example, 0.5 and 0.4 give 0.1.
        /// </summary>
        private static double CalculateTriangleArea(double b, double h)
        {
            double area = 0.5 * b * h;
            return area;
        }

        /// <summary>
        /// for lines going in the X+ direction
        /// </summary>
        /// <param name="lineStartPoint"></param>
        /// <param name="lineEndPoint"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static double GetXonLine(double y, xyPoint lineStartPoint, xyPoint lineEndPoint)
        {

            // Interpolates x at a given y along the line through both points; for example, start
            // (0, 0), end (2, 1) and y 0.5 give x 1. A y beyond the segment extrapolates along the
            // same line.
            double run = lineEndPoint.X - lineStartPoint.X;
            double rise = lineEndPoint.Y - lineStartPoint.Y;

            // A horizontal segment has no single x for a given y and returns 0 rather than a point
            // on the line.
            if (rise == 0)
            {
                return 0;
            }

            double percentOfRise = (y - lineStartPoint.Y) / rise;
            return (percentOfRise * run) + lineStartPoint.X;
        }

        /// <summary>
        /// Interpolates y at a given x; for example, start (0, 0.1), end (3, 0.4) and x 1 give 0.2.
        /// A vertical segment, with zero run, returns 0.
        /// </summary>
        private static double GetYonLine(double x, xyPoint lineStartPoint, xyPoint lineEndPoint)
        {
            //y=mx+b
            //m = slope
            //b = intercept

            double run = lineEndPoint.X - lineStartPoint.X;
            double rise = lineEndPoint.Y - lineStartPoint.Y;

            if (run == 0)
            {
                return 0;
            }

            double percentOfRun = (x - lineStartPoint.X) / run;
            return (percentOfRun * rise) + lineStartPoint.Y;
        }

        /// <summary>
        /// Scales R, G and B by one minus the factor, flooring each, and keeps alpha. A factor of
        /// 0.4 turns R 200 into 120 and G 101 into 60, while a factor of 0 returns the colour
        /// unchanged.
        /// </summary>
        private static Color DimPixel(Color startingColor, decimal percentToDim)
        {
            byte dimR = (byte)Math.Floor(startingColor.R * (1 - percentToDim));

            byte dimG = (byte)Math.Floor(startingColor.G * (1 - percentToDim));

            byte dimB = (byte)Math.Floor(startingColor.B * (1 - percentToDim));

            return Color.FromArgb(startingColor.A, dimR, dimG, dimB);
        }


        /// <summary>
        /// Splits a closed vertex list into two chains that both start at the lowest-y row and end
        /// at the highest-y row. Despite their names, maxX and minXRow track the smallest y, and
        /// minX and maxXRow the largest; ties keep the first row. Example: y values [0.3, 0.1, 0.5,
        /// 0.8, 0.6] give rows 1, 2, 3 as one chain and rows 1, 0, 4, 3 as the other.
        /// </summary>
        private static void SplitPolygonLeftRight(DataTable sourceTable, string xAxisName, string yAxisName, ref List<xyPoint> leftList, ref List<xyPoint> rightList)
        {
            if (sourceTable.Rows.Count > 0)
            {
                double maxX = (double)sourceTable.Rows[0][yAxisName];
                int maxXRow = 0;
                double minX = (double)sourceTable.Rows[0][yAxisName];
                int minXRow = 0;

                for (int i = 1; i <= sourceTable.Rows.Count - 1; i++)
                {
                    if ((double)sourceTable.Rows[i][yAxisName] < maxX)
                    {
                        maxX = (double)sourceTable.Rows[i][yAxisName];
                        minXRow = i;
                    }
                    if ((double)sourceTable.Rows[i][yAxisName] > minX)
                    {
                        minX = (double)sourceTable.Rows[i][yAxisName];
                        maxXRow = i;
                    }
                }

                leftList = new List<xyPoint>();
                rightList = new List<xyPoint>();

                List<xyPoint> toAddListRow;
                List<xyPoint> toAddListRow2;
                //fills the lists
                bool increasing;
                bool topToBottom = false;

                // Records whether the lowest row comes before the highest in table order. This
                // decides whether the chain between them is walked forwards and the other one
                // wraps through the table's end, or the mirror of that.
                if (minXRow < maxXRow)
                {
                    topToBottom = true;
                }

                if (minXRow < sourceTable.Rows.Count - 1)
                {
                    if ((double)sourceTable.Rows[minXRow][yAxisName] > (double)sourceTable.Rows[minXRow + 1][yAxisName])
                    {
                        increasing = true;
                    }
                    else
                    {
                        increasing = false;
                    }
                }
                else
                {
                    if ((double)sourceTable.Rows[minXRow][yAxisName] < (double)sourceTable.Rows[minXRow - 1][yAxisName])
                    {
                        increasing = true;
                    }
                    else
                    {
                        increasing = false;
                    }
                }

                if (((increasing == true) && (topToBottom == true)) || ((increasing == false) || (topToBottom == false)))
                {
                    toAddListRow = leftList;
                    toAddListRow2 = rightList;
                }
                else
                {
                    toAddListRow = rightList;
                    toAddListRow2 = leftList;
                }

                if (topToBottom)
                {
                    for (int i = minXRow; i <= maxXRow; i++)
                    {
                        toAddListRow.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }

                    for (int i = minXRow; i >= 0; i += -1)
                    {
                        toAddListRow2.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }

                    for (int i = sourceTable.Rows.Count - 1; i >= maxXRow; i += -1)
                    {
                        toAddListRow2.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }
                }
                else
                {
                    for (int i = minXRow; i >= maxXRow; i += -1)
                    {
                        toAddListRow.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }

                    for (int i = minXRow; i <= sourceTable.Rows.Count - 1; i++)
                    {
                        toAddListRow2.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }

                    for (int i = 0; i <= maxXRow; i++)
                    {
                        toAddListRow2.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }
                }

            }
            else
            {
                // An empty table yields two empty chains, which SetAliasBounds reports as no
                // crossing.
                leftList = new List<xyPoint>();
                rightList = new List<xyPoint>();
            }
        }

        /// <summary>
        /// Same walk as SplitPolygonLeftRight, but split at the smallest-x and largest-x rows, so
        /// both chains run from the leftmost vertex to the rightmost; ties keep the first row.
        /// </summary>
        private static void SplitPolygonTopBottom(DataTable sourceTable, string xAxisName, string yAxisName, ref List<xyPoint> topList, ref List<xyPoint> bottomList)
        {
            if (sourceTable.Rows.Count > 0)
            {
                double maxX = (double)sourceTable.Rows[0][xAxisName];
                int maxXRow = 0;
                double minX = (double)sourceTable.Rows[0][xAxisName];
                int minXRow = 0;

                for (int i = 1; i < sourceTable.Rows.Count; i++)
                {
                    if ((double)sourceTable.Rows[i][xAxisName] < minX)
                    {
                        minX = (double)sourceTable.Rows[i][xAxisName];
                        minXRow = i;
                    }
                    if ((double)sourceTable.Rows[i][xAxisName] > maxX)
                    {
                        maxX = (double)sourceTable.Rows[i][xAxisName];
                        maxXRow = i;
                    }
                }

                topList = new List<xyPoint>();
                bottomList = new List<xyPoint>();

                List<xyPoint> toAddListRow;
                List<xyPoint> toAddListRow2;
                //fills the lists
                bool increasing;
                bool topToBottom = false;

                if (minXRow < maxXRow)
                {
                    topToBottom = true;
                }

                if (minXRow < sourceTable.Rows.Count - 1)
                {
                    if ((double)sourceTable.Rows[minXRow][1] < (double)sourceTable.Rows[minXRow + 1][1])
                    {
                        increasing = true;
                    }
                    else
                    {
                        increasing = false;
                    }
                }
                else
                {
                    if ((double)sourceTable.Rows[minXRow][0] > (double)sourceTable.Rows[minXRow - 1][0])
                    {
                        increasing = true;
                    }
                    else
                    {
                        increasing = false;
                    }
                }

                if (((increasing == true) && (topToBottom == true)) || ((increasing == false) || (topToBottom == false)))
                {
                    toAddListRow = topList;
                    toAddListRow2 = bottomList;
                }
                else
                {
                    toAddListRow = bottomList;
                    toAddListRow2 = topList;
                }

                if (topToBottom)
                {
                    for (int i = minXRow; i <= maxXRow; i++)
                    {
                        toAddListRow.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }

                    for (int i = minXRow; i >= 0; i += -1)
                    {
                        toAddListRow2.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }

                    for (int i = sourceTable.Rows.Count - 1; i >= maxXRow; i += -1)
                    {
                        toAddListRow2.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }
                }
                else
                {
                    for (int i = minXRow; i >= maxXRow; i += -1)
                    {
                        toAddListRow.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }

                    for (int i = minXRow; i <= sourceTable.Rows.Count - 1; i++)
                    {
                        toAddListRow2.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }

                    for (int i = 0; i <= maxXRow; i++)
                    {
                        toAddListRow2.Add(new xyPoint(System.Convert.ToSingle(sourceTable.Rows[i][xAxisName]), System.Convert.ToSingle(sourceTable.Rows[i][yAxisName])));
                    }
                }

            }
            else
            {
                topList = new List<xyPoint>();
                bottomList = new List<xyPoint>();
            }
        }

        /// <summary>
        /// Finds the amounts of the colour system's three primaries that sum to (xc, yc, zc), using
        /// each primary's chromaticity with z = 1 − x − y. It uses Cramer's rule: denom is the
        /// determinant of the primaries' matrix, and each channel replaces its own primary's column
        /// with the input. Primaries whose chromaticities lie on one line make denom zero.
        /// </summary>
        private static RGB XYZtoRGB(ColorSystem cs, double xc, double yc, double zc)
        {
            // For a given colour system and white point, the transformation matrix M
            // is determined as follows:

            double denom;

            double xr = cs.xRed;
            double yr = cs.yRed;
            double zr = 1 - xr - yr;

            double xg = cs.xGreen;
            double yg = cs.yGreen;
            double zg = 1 - xg - yg;

            double xb = cs.xBlue;
            double yb = cs.yBlue;
            double zb = 1 - xb - yb;

            denom = (xr * yg * zb - xg * yr * zb - xr * yb * zg + xb * yr * zg + xg * yb * zr - xb * yg * zr);


            // The R, G and B conversion matrix



            double sR = (xc * yg * zb - xg * yc * zb - xc * yb * zg + xb * yc * zg + xg * yb * zc - xb * yg * zc) / denom;

            double sG = (xr * yc * zb - xc * yr * zb - xr * yb * zc + xb * yr * zc + xc * yb * zr - xb * yc * zr) / denom;

            double sB = (xr * yg * zc - xg * yr * zc - xr * yc * zg + xc * yr * zg + xg * yc * zr - xc * yg * zr) / denom;


            RGB nirgb = new RGB(sR, sG, sB);

            return nirgb;
        }
    }

    /// <summary>
    /// Shapes a straight boundary can cut from a pixel square, named after the edges it hits;
    /// NoShape stands for every hit count other than two.
    /// </summary>
    enum AliasShape
    {
        NoShape,
        TopLeftTriangle,
        BottomLeftTriangle,
        LeftRightTrapazoid,
        TopRightTriangle,
        BottomRightTriangle,
        TopBottomTrapazoid
    }
}
