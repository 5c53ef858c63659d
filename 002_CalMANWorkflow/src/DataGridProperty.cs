/*
 * Keeps, for each run type, the order and hidden state of the rows in a pivot-table grid, binds
 * the table to that run type's measurements, and saves and restores that state. When the current
 * run type changes, SetDataSet rebinds TableManager, InitRunType builds or reuses that run type's
 * row-state list, and SetFilterAndOrder moves pivot rows into their stored positions and builds a
 * RowFilter that hides rows. A row-state change and a new pivot table both lead back to
 * SetFilterAndOrder, except while inRestore is set. MoveRow, DeleteRow and ReOrder only edit the
 * states of the current run type.
 */
using CalBinding;
using Cal.CalIO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System;
using System.Text;
using System.Globalization;

namespace CalMAN_Workflow
{
    public class DataGridProperty : PropertiesControlVM, IDisposable
    {
        /// <summary>
        /// Row states for each run type. InitRunType creates an entry once and reuses it
        /// afterwards, so order and hidden rows survive switching between run types.
        /// </summary>
        private Dictionary<RunType, List<DataTableRowState>> allRunTypeStates = new Dictionary<RunType, List<DataTableRowState>>();
        public string PivotColumnName { get; private set; }
        private IRunTypeProvider RunTypeProvider;
        private ChildWindowBaseVM windowContext;
        /// <summary>
        /// Set while RestoreData rewrites row states, so that each RowIndex or Filtered change does
        /// not reapply order and filter on its own. RestoreData ends with a single SetDataSet
        /// instead.
        /// </summary>
        private bool inRestore = false;
        /// <summary>
        /// Holds the list stored in allRunTypeStates for the current run type, not a copy, so edits
        /// made through it change the stored state.
        /// </summary>
        private List<DataTableRowState> _CurrentRowsAndPositions = new List<DataTableRowState>();
        private double _VertScaleSize = 1;
        private double _HorzScaleSize = 1;

        /// <summary>
        /// Order matters here. TableManager must exist and be subscribed before SetDataSet, because
        /// binding may replace its PivotTable. The current run type is also set up before
        /// RestoreData, so its list exists when saved entries are applied.
        /// </summary>
        public DataGridProperty(IRunTypeProvider runTypeProvider, ChildWindowBaseVM windowContext, ChildWindowSaved saveData, string pivotColumnName) : base()
        {
            PivotColumnName = pivotColumnName;
            this.windowContext = windowContext;
            RunTypeProvider = runTypeProvider;
            TableManager = new CollectionPivotTable(pivotColumnName);
            TableManager.PropertyChanged += TableManager_PropertyChanged;
            SetDataSet(RunTypeProvider.RunTypeProp.CurrentRunType);
            RunTypeProvider.RunTypeProp.PropertyChanged += RunTypeProp_PropertyChanged;
            RestoreData(saveData);
        }

        /// <summary>
        /// A new pivot table loses the swapped row positions and the filter, so both are reapplied
        /// to it.
        /// </summary>
        void TableManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PivotTable")
            {
                SetFilterAndOrder();
            }
        }

        void RunTypeProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentRunType")
            {
                SetDataSet(RunTypeProvider.RunTypeProp.CurrentRunType);
            }
        }

        /// <summary>
        /// A null restoreData leaves the state the constructor built. Decimals and scale sizes are
        /// read first. A value that is missing or does not parse is skipped. Scale sizes are parsed
        /// with the invariant culture to match SaveData.
        /// </summary>
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData == null)
            {
                return;
            }
            inRestore = true;
            ChildWindowSavedProperty tempNode;
            uint tempUint;
            double tempDouble;
            bool tempBool;
            if (restoreData.Properties.TryFindNode(Decimals_Key, out tempNode) && uint.TryParse(tempNode.Value, out tempUint))
            {
                Decimals = tempUint;
            }
            if (restoreData.Properties.TryFindNode(ScaleSize_Vert_Key, out tempNode) && double.TryParse(tempNode.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out tempDouble))
            {
                VertScaleSize = tempDouble;
            }
            if (restoreData.Properties.TryFindNode(ScaleSize_Horz_Key, out tempNode) && double.TryParse(tempNode.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out tempDouble))
            {
                HorzScaleSize = tempDouble;
            }

            // A supported run type gets a state list only if the saved data has a node for it. Its
            // data is bound for the moment so its rows are taken from its own pivot table.
            foreach (RunType tempRun in RunTypeProvider.RunTypeProp.SupportedRunTypes)
            {
                if (!allRunTypeStates.Keys.Contains(tempRun))
                {
                    ChildWindowSavedProperty tempRunTypeProperty = restoreData.Properties.FindNode(tempRun.ToString());
                    if (tempRunTypeProperty != null)
                    {
                        SetDataSet(tempRun);
                    }
                }
            }

            // Applies the saved Index and Filtered values to each row state of a run type that has
            // a saved node. A row whose key is not found under that node is hidden, whether it is
            // looked up by its current name or by its older name from OldGridLookup.
            foreach (RunType tempRunType in allRunTypeStates.Keys)
            {
                ChildWindowSavedProperty tempRunProperty = restoreData.Properties.FindNode(tempRunType.ToString());

                if (tempRunProperty != null)
                {
                    foreach (DataTableRowState tempRow in allRunTypeStates[tempRunType])
                    {
                        ChildWindowSavedProperty tempKeyNode;

                        bool foundKey = tempRunProperty.NestedProperties.TryFindNode(tempRow.RowKey, out tempKeyNode);


                        // Falls back to an older key name. For example, a row keyed "Unit_Y" is
                        // looked up as "Y_" in the saved data. When several old names map to the
                        // same key, only the first one found is tried.
                        if (!foundKey && OldGridLookup.Values.Contains(tempRow.RowKey))
                        {
                            string temprowKey = OldGridLookup.Where(keypair => keypair.Value == tempRow.RowKey).FirstOrDefault().Key;
                            foundKey = tempRunProperty.NestedProperties.TryFindNode(temprowKey, out tempKeyNode);
                        }

                        if (foundKey)
                        {
                            if (tempKeyNode.NestedProperties != null)
                            {
                                int tempInt;
                                if (tempKeyNode.NestedProperties.TryFindNode("Index", out tempNode) && int.TryParse(tempNode.Value, out tempInt))
                                {
                                    // The saved index is applied by swapping with the row that
                                    // currently holds it, so the indexes stay a permutation. For
                                    // example, if row A is at 3 and saved at 0, and B is at 0,
                                    // then A ends at 0 and B at 3. If no row holds the saved
                                    // index, nothing changes.
                                    DataTableRowState swapRow = allRunTypeStates[tempRunType].FirstOrDefault(b => b.RowIndex == tempInt);
                                    if (swapRow != null)
                                    {
                                        int oldValue = tempRow.RowIndex;
                                        tempRow.RowIndex = tempInt;
                                        swapRow.RowIndex = oldValue;
                                    }
                                }
                                if (tempKeyNode.NestedProperties.TryFindNode("Filtered", out tempNode) && bool.TryParse(tempNode.Value, out tempBool))
                                {
                                    tempRow.Filtered = tempBool;
                                }
                            }
                        }
                        else
                        {
                            tempRow.Filtered = true;
                        }
                    }

                }
            }
            // The flag is cleared before the current run type is rebound, so that
            // SetFilterAndOrder applies the restored state once.
            inRestore = false;
            SetDataSet(RunTypeProvider.RunTypeProp.CurrentRunType);
        }

        /// <summary>
        /// Writes one node per run type that has states, named after the run type. Each node has
        /// one child per row, holding Key, Index and Filtered. A run type that was never shown or
        /// restored writes no node, so on restore it gets default order and no hidden rows.
        /// </summary>
        public override void SaveData(ChildWindowSaved saveData)
        {
            foreach (RunType tempRunType in allRunTypeStates.Keys)
            {
                ChildWindowSavedProperty tempSaveData = new ChildWindowSavedProperty();
                tempSaveData.Name = tempRunType.ToString();
                tempSaveData.NestedProperties = new List<ChildWindowSavedProperty>();

                foreach (DataTableRowState row in allRunTypeStates[tempRunType])
                {
                    ChildWindowSavedProperty newSaveProp = new ChildWindowSavedProperty();
                    newSaveProp.Name = row.RowKey;
                    newSaveProp.NestedProperties = new List<ChildWindowSavedProperty>();
                    newSaveProp.NestedProperties.AddNode("Key", row.RowKey);
                    newSaveProp.NestedProperties.AddNode("Index", row.RowIndex.ToString());
                    newSaveProp.NestedProperties.AddNode("Filtered", row.Filtered.ToString());
                    tempSaveData.NestedProperties.Add(newSaveProp);
                }
                saveData.Properties.Add(tempSaveData);
            }
            saveData.Properties.Add(new ChildWindowSavedProperty(Decimals_Key, Decimals.ToString()));
            saveData.Properties.Add(new ChildWindowSavedProperty(ScaleSize_Vert_Key, VertScaleSize.ToString(CultureInfo.InvariantCulture)));
            saveData.Properties.Add(new ChildWindowSavedProperty(ScaleSize_Horz_Key, HorzScaleSize.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The first time a run type is seen, its list is built from the pivot table's current
        /// rows. The key comes from column 0 and the name from column 1, and no row starts hidden.
        /// Each new row gets RowIndex one past the largest so far, and a repeated key is skipped,
        /// so indexes run 0, 1, 2, ... over the distinct keys in row order. Later calls reuse the
        /// list unchanged, even if the table's rows differ. Every new state is subscribed to
        /// RowStateUpdated.
        /// </summary>
        private void InitRunType(RunType newRunType)
        {
            if (!allRunTypeStates.Keys.Contains(newRunType))
            {
                allRunTypeStates[newRunType] = new List<DataTableRowState>();

                for (int i = 0; i < TableManager.PivotTable.Rows.Count; i++)
                {
                    string rowKey = TableManager.PivotTable.Rows[i][0].ToString();
                    if (!allRunTypeStates[newRunType].Any(tempRow => tempRow.RowKey == rowKey))
                    {
                        int maxRowIndex;
                        if (allRunTypeStates[newRunType].Count > 0)
                        {
                            maxRowIndex = allRunTypeStates[newRunType].Max(tempRow => tempRow.RowIndex);
                        }
                        else
                        {
                            maxRowIndex = -1;
                        }
                        var temp = new DataTableRowState(rowKey, TableManager.PivotTable.Rows[i][1].ToString(), maxRowIndex + 1, false);
                        temp.PropertyChanged += RowStateUpdated;
                        allRunTypeStates[newRunType].Add(temp);
                    }
                }
            }

            CurrentRowsAndPositions = allRunTypeStates[newRunType];
        }

        private void RowStateUpdated(object sender, PropertyChangedEventArgs e)
        {
            if (!inRestore)
            {
                SetFilterAndOrder();
            }
        }

        public CollectionPivotTable TableManager { get; set; }

        /// <summary>
        /// Binds TableManager's Measurements to that run type's collection under windowContext's
        /// ChildCalContext.Data. Some run types use Measurements and others FilteredPoints, and any
        /// unlisted run type gets the gray scale collection. The binding is set before InitRunType,
        /// because new row states are read from the pivot table it produces.
        /// </summary>
        private void SetDataSet(RunType currentRunType)
        {
            switch (currentRunType)
            {
                case RunType.GrayScale:
                default:
                    BindingOperations.SetBinding(TableManager, CollectionPivotTable.MeasurementsProperty, new Binding("ChildCalContext.Data.GrayScaleData.Measurements") { Source = windowContext });
                    break;
                case RunType.Gamut:
                    BindingOperations.SetBinding(TableManager, CollectionPivotTable.MeasurementsProperty, new Binding("ChildCalContext.Data.GamutData.Measurements") { Source = windowContext });
                    break;
                case RunType.GamutLuminance:
                    BindingOperations.SetBinding(TableManager, CollectionPivotTable.MeasurementsProperty, new Binding("ChildCalContext.Data.GamutLuminanceData.FilteredPoints") { Source = windowContext });
                    break;
                case RunType.GamutSaturation:
                    BindingOperations.SetBinding(TableManager, CollectionPivotTable.MeasurementsProperty, new Binding("ChildCalContext.Data.GamutSaturationData.FilteredPoints") { Source = windowContext });
                    break;
                case RunType.Cube:
                    BindingOperations.SetBinding(TableManager, CollectionPivotTable.MeasurementsProperty, new Binding("ChildCalContext.Data.CubeData.FilteredPoints") { Source = windowContext });
                    break;
                case RunType.ColorChecker:
                    BindingOperations.SetBinding(TableManager, CollectionPivotTable.MeasurementsProperty, new Binding("ChildCalContext.Data.ColorCheckerData.Measurements") { Source = windowContext });
                    break;
                case RunType.Uniformity:
                    BindingOperations.SetBinding(TableManager, CollectionPivotTable.MeasurementsProperty, new Binding("ChildCalContext.Data.UniformityData.Measurements") { Source = windowContext });
                    break;
                case RunType.History:
                    BindingOperations.SetBinding(TableManager, CollectionPivotTable.MeasurementsProperty, new Binding("ChildCalContext.Data.HistoryData.Measurements") { Source = windowContext });
                    break;
            }
            InitRunType(currentRunType);
            SetFilterAndOrder();
        }

        public List<DataTableRowState> CurrentRowsAndPositions
        {
            get { return _CurrentRowsAndPositions; }
            set
            {
                if (_CurrentRowsAndPositions != value)
                {
                    _CurrentRowsAndPositions = value;
                    OnPropertyChanged("CurrentRowsAndPositions");
                }
            }
        }

        private const string Decimals_Key = "GRID_DECIMALS";
        /// <summary>
        /// The value is kept in TableManager rather than in a field here. The setter writes it
        /// through and raises its own change only when the value differs.
        /// </summary>
        public uint Decimals
        {
            get { return TableManager.Decimals; }
            set
            {
                if (Decimals != value)
                {
                    TableManager.Decimals = value;
                    OnPropertyChanged("Decimals");
                }
            }
        }

        private const string ScaleSize_Vert_Key = "GRID_Vert_SCALESIZE";

        /// <summary>
        /// Defaults to 1. SaveData and RestoreData persist it with the invariant culture.
        /// </summary>
        public double VertScaleSize
        {
            get { return _VertScaleSize; }
            set
            {
                if (value != _VertScaleSize)
                {
                    _VertScaleSize = value;
                    OnPropertyChanged("VertScaleSize");
                }
            }
        }

        private const string ScaleSize_Horz_Key = "GRID_Horz_SCALESIZE";

        public double HorzScaleSize
        {
            get { return _HorzScaleSize; }
            set
            {
                if (value != _HorzScaleSize)
                {
                    _HorzScaleSize = value;
                    OnPropertyChanged("HorzScaleSize");
                }
            }
        }


        /// <summary>
        /// Setting Filtered to false, when it was true, already raises RowStateUpdated, which
        /// refreshes the table. The explicit call refreshes it again.
        /// </summary>
        private void ReAddFilteredItem(DataTableRowState row)
        {
            if (row != null)
            {
                row.Filtered = false;
                SetFilterAndOrder();
            }
        }

        /// <summary>
        /// Walks the current row states. Each row found in the pivot table is moved to its stored
        /// position by swapping the contents of two DataTable rows. Hidden rows add a "column
        /// &lt;&gt; 'key'" term to the filter, with terms joined by And. Keys that are absent from
        /// the table are ignored. The method returns early when no pivot table exists yet.
        /// </summary>
        public void SetFilterAndOrder()
        {
            if (TableManager.PivotTable == null)
            {
                return;
            }
            StringBuilder filterString = new StringBuilder();
            string ColumnName = TableManager.PivotTable.Columns[0].ColumnName;
            foreach (DataTableRowState tempRow in CurrentRowsAndPositions)
            {
                // Looked up afresh for every state, because earlier swaps in this loop move row
                // contents around.
                int rowIndex = FindRowID(tempRow.RowKey);

                if (rowIndex != -1)
                {
                    if (rowIndex != tempRow.RowIndex && tempRow.RowIndex < TableManager.PivotTable.Rows.Count)
                    {
                        // The stored index is used directly as a row position, so it is applied only
                        // when below the pivot row count.
                        SwapRows(TableManager.PivotTable.Rows[rowIndex], TableManager.PivotTable.Rows[tempRow.RowIndex]);
                    }
                    if (tempRow.Filtered)
                    {
                        if (filterString.Length != 0)
                        {
                            filterString.Append(" And ");
                        }
                        // Single quotes are doubled to escape them in the DataView filter
                        // expression. For example, the key a'b becomes 'a''b'.
                        filterString.Append(string.Format(@"{0} <> '{1}'", ColumnName, tempRow.RowKey.Replace("'", "''")));
                    }
                }
            }
            // An empty string clears the filter, so every row is shown.
            TableManager.PivotTable.DefaultView.RowFilter = filterString.ToString();
        }

        /// <summary>
        /// With raiseRow true, the row trades places with the nearest row that is not hidden at a
        /// lower index. With raiseRow false, it uses the nearest one at a higher index. At an end
        /// no such row exists, so the row is its own partner and ReOrder returns without change.
        /// Example: raising the row at 5 when 4 is hidden and 3 is visible moves it to 3, and the
        /// rows at 3 and 4 shift to 4 and 5. The table follows through RowStateUpdated.
        /// </summary>
        public void MoveRow(DataRowView rowToFilter, bool raiseRow)
        {
            string rowKey = rowToFilter[0].ToString();
            DataTableRowState orignalRow = CurrentRowsAndPositions.FirstOrDefault(tempRow => tempRow.RowKey == rowKey);
            if (orignalRow != null)
            {
                DataTableRowState swapRow = raiseRow ? FindNextActiveRow(orignalRow) : FindPevActiveRow(orignalRow);
                ReOrder(orignalRow.RowIndex, swapRow.RowIndex);
            }
        }

        /// <summary>
        /// Searches lower indexes. It uses RowIndex as a position in the sorted array, which relies
        /// on the indexes being 0..n-1 with no gaps, as InitRunType, RestoreData and ReOrder keep
        /// them.
        /// </summary>
        private DataTableRowState FindNextActiveRow(DataTableRowState baseRow)
        {
            DataTableRowState SwapRow = baseRow;
            int Index = baseRow.RowIndex;
            var tempRows = CurrentRowsAndPositions.OrderBy(row => row.RowIndex).ToArray();
            for (int i = Index - 1; i >= 0; i--)
            {
                if (!tempRows[i].Filtered)
                {
                    SwapRow = tempRows[i];
                    break;
                }
            }

            return SwapRow;
        }

        /// <summary>
        /// The mirror of FindNextActiveRow, searching toward higher indexes. It relies on the same
        /// gap-free indexes.
        /// </summary>
        private DataTableRowState FindPevActiveRow(DataTableRowState baseRow)
        {
            DataTableRowState SwapRow = baseRow;
            int Index = baseRow.RowIndex;
            var tempRows = CurrentRowsAndPositions.OrderBy(row => row.RowIndex).ToArray();
            for (int i = Index + 1; i < tempRows.Length; i++)
            {
                if (!tempRows[i].Filtered)
                {
                    SwapRow = tempRows[i];
                    break;
                }
            }

            return SwapRow;
        }

        /// <summary>
        /// Hides the row by its key. Whether or not ImmediateUpdate is set, a change to Filtered
        /// also raises RowStateUpdated, which calls SetFilterAndOrder when not restoring.
        /// </summary>
        public void DeleteRow(DataRowView rowToFilter, bool ImmediateUpdate)
        {
            string rowKey = rowToFilter[0].ToString();
            DataTableRowState orignalRow = CurrentRowsAndPositions.FirstOrDefault(tempRow => tempRow.RowKey == rowKey);
            if (orignalRow != null)
            {
                orignalRow.Filtered = true;
                if (ImmediateUpdate)
                {
                    SetFilterAndOrder();
                }
            }
        }

        /// <summary>
        /// Moves the row at oldIndex to newIndex and shifts every row in between by one to close
        /// the gap, so the indexes stay a permutation. For example, with oldIndex 1 and newIndex 4,
        /// the rows at 2, 3 and 4 become 1, 2 and 3, and the moved row becomes 4. Each RowIndex
        /// change reapplies the table order through RowStateUpdated.
        /// </summary>
        public void ReOrder(int oldIndex, int newIndex)
        {
            // Looked up before the shifts, because afterwards another row may hold oldIndex.
            DataTableRowState transferRow = CurrentRowsAndPositions.FirstOrDefault(row => row.RowIndex == oldIndex);
            if (oldIndex == newIndex)
            {
                return;
            }

            if (oldIndex > newIndex)
            {
                IEnumerable<DataTableRowState> rows = CurrentRowsAndPositions.Where(item => item.RowIndex < oldIndex && !(item.RowIndex < newIndex));
                rows.ForEach(row => row.RowIndex++);
                transferRow.RowIndex = newIndex;
            }
            else
            {
                IEnumerable<DataTableRowState> rows = CurrentRowsAndPositions.Where(item => item.RowIndex > oldIndex && !(item.RowIndex > newIndex));
                rows.ForEach(row => row.RowIndex--);
                transferRow.RowIndex = newIndex;
            }
        }

        public int FindIndex(DataRowView rowToFind)
        {
            // Gives the position in the pivot table's Rows, not in the filtered view, and -1 when
            // the row is not in the table.
            return TableManager.PivotTable.Rows.IndexOf(rowToFind.Row);
        }

        //Gets the key value matching the text exposed to user
        private string FindKeyByLabel(string labelValue)
        {
            for (int i = 0; i < TableManager.PivotTable.Rows.Count; i++)
            {
                if ((string)TableManager.PivotTable.Rows[i][1] == labelValue)
                {
                    return TableManager.PivotTable.Rows[i][0].ToString();
                }
            }
            return null;
        }

        //Gets the index location of the row with the gien row key.
        private int FindRowID(string rowKeyName)
        {
            // Returns -1 when the key is absent. Casting with "as string" gives null for a key
            // that is not a string, so such a row never matches a non-null key.
            for (int i = 0; i < TableManager.PivotTable.Rows.Count; i++)
            {
                if (TableManager.PivotTable.Rows[i][0] as string == rowKeyName)
                {
                    return i;
                }
            }
            return -1;
        }


        //Swaps the location of the two data rows
        private void SwapRows(DataRow firstRow, DataRow secondRow)
        {
            object temp;
            // The primary key is dropped during the swap because, halfway through, both rows hold
            // the same key value, which a primary key constraint rejects. It is put back
            // afterwards.
            DataColumn[] temppk = TableManager.PivotTable.PrimaryKey;
            TableManager.PivotTable.PrimaryKey = null;

            for (int i = 0; i < TableManager.PivotTable.Columns.Count; i++)
            {
                temp = firstRow[i];
                firstRow[i] = secondRow[i];
                secondRow[i] = temp;
            }
            TableManager.PivotTable.PrimaryKey = temppk;
        }

        /// <summary>
        /// Maps older row key names (the keys) to current row keys (the values). RestoreData
        /// searches this map by value to find the old name used in earlier saved data.
        /// </summary>
        private static Dictionary<string, string> OldGridLookup = new Dictionary<string, string>()
        {
            {"%", "UnitStimulusPercent"},
            {"Y_","Unit_Y"},
            {"YAbsolute","Y_Absolute"},
            {"target_x","Target_x"},
            {"target_y","Target_y"},
            {"target_Y_","Target_Unit_Y"},
            {"target_Gamma_Point","Target_Yn"},
            {"target_u","Target_u"},
            {"target_v","Target_v"},
            {"OffsetY","Target_Unit_Y"},
            {"RedPercent","Percent_Red"},
            {"GreenPercent","Percent_Green"},
            {"BluePercent","Percent_Blue"},
            {"dE76","dE76_LUV"},
            {"de94_L","dE94_L"},
            {"de94_C","dE94_C"},
            {"de94_H","dE94_H"},
            {"dEmax","dEMax"},
            {"TargetGammaPoint","Target_GammaPoint"},
            {"Red","Linear_Red"},
            {"Green","Linear_Green"},
            {"Blue","Linear_Blue"}
        };
    }
}
