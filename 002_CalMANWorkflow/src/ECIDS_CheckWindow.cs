/*
 * Checks a ColorChecker measurement set against fixed limits and publishes the findings for
 * binding, as three read-only text lists plus AllSet and Passed flags. It reuses the base window's
 * data set and comparison grid, pins the run type, and reruns every check whenever the data set
 * raises DataChanged. Each check walks the measurements once. Points not yet measured only clear
 * AllSet; measured points are tested for colour error, for luminance, and for being too close to
 * an earlier point.
 */
using System;
using System.Collections.Generic;

using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class ECIDS_CheckWindow : DeltaE_CrossCheckWindow
    {
        bool _AllSet;
        bool _Passed;

        /// <summary>
        /// Start as empty lists so bindings have a value before the first check.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<String> _DeRange = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[0]);
        System.Collections.ObjectModel.ReadOnlyCollection<String> _LuminanceRange = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[0]);
        System.Collections.ObjectModel.ReadOnlyCollection<String> _CrossCheck = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[0]);

        public ECIDS_CheckWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, parent, restoreData, ChildWindowTypes.ECIDS_Check)
        {
            // The run type is fixed to ColorChecker here and RunTypeProp is removed from
            // _Properties.
            this.RunTypeProp.CurrentRunType = RunType.ColorChecker;
            this._Properties.Remove(RunTypeProp);

            // Subscribed on the set that is current once the run type is pinned; DisposeManaged
            // unsubscribes from the set current at that time, which stays the same while the run
            // type is fixed.
            CurrentDataset.DataChanged += CurrentDataset_DataChanged;

            CheckAllErrors();
        }

        void CurrentDataset_DataChanged(object sender, EventArgs e)
        {
            CheckAllErrors();
        }

        /// <summary>
        /// Builds fresh lists on every run and then replaces the published ones, so readers never
        /// see a half-filled list. An empty data set leaves AllSet and Passed true, with each list
        /// holding only "none".
        /// </summary>
        private void CheckAllErrors()
        {
            List<String> DeRange = new List<string>();
            List<String> luminanceRange = new List<string>();
            List<String> crossCheck = new List<string>();

            bool allAreSet = true;

            for (int i = 0; i < CurrentDataset.Measurements.Count; i++)
            {
                MeasureDataPoint mdp = CurrentDataset.Measurements[i] as MeasureDataPoint;

                if (mdp.IsSet)
                {
                    // A luminance-compensated dE76 above 8 fails; a value of 8.34, for example, is
                    // listed as "label - dC 8.3".
                    if (mdp.dE76_Lab_LuminanceCompensated > 8)
                    {
                        DeRange.Add(mdp.Label + " - dC " + mdp.dE76_Lab_LuminanceCompensated.ToString("0.0"));
                    }

                    // Black is matched by label, ignoring case, and judged by absolute luminance:
                    // a Y above 0.52 cd/m² fails.
                    if (String.Equals(mdp.Label, "black", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (mdp.Y > .52)
                        {
                            luminanceRange.Add(mdp.Label + " - " + mdp.Y + " cd/m²");
                        }
                    }
                    else
                    {
                        // Other patches use relative luminance error: a target Yn of 0.50 and a
                        // measured 0.35 give 0.15 / 0.50 = 0.30. That is above 0.2, so it is
                        // listed in P1 percent format as about 30.0%.
                        double percetDifference = Math.Abs(mdp.Target_Yn - mdp.Yn) / mdp.Target_Yn;
                        if (percetDifference > .2)
                        {
                            luminanceRange.Add(mdp.Label + " - " + percetDifference.ToString("P1"));
                        }
                    }

                    // Compares point i against all earlier points, and reports at most
                    // one pair per point.
                    for (int prev = 0; prev < i; prev++)
                    {
                        // Only the upper triangle [prev, i] is read, and the pair is skipped while
                        // the earlier point is unmeasured.
                        if (ComparisionArray[prev, i].Point2.IsSet)
                        {
                            double min = deMinTarget(prev, i);
                            // A pair is reported when the measured dE76 between the two patches
                            // falls below the minimum that deMinTarget derives from their target
                            // separation.
                            if (ComparisionArray[prev, i].dE.dE76_Lab < min)
                            {
                                crossCheck.Add(ComparisionArray[prev, i].Point1.Label + " - " + ComparisionArray[prev, i].Point2.Label + " dE " + ComparisionArray[prev, i].dE.dE76_Lab);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    allAreSet = false;
                }
            }

            this.AllSet = allAreSet;
            // Passed requires every point to be measured and all three lists to be empty; it is
            // decided before the "none" placeholders are added.
            this.Passed = allAreSet && DeRange.Count == 0 && luminanceRange.Count == 0 && crossCheck.Count == 0;

            // A "none" entry keeps each displayed list non-empty.
            if (DeRange.Count == 0) { DeRange.Add("none"); }
            if (luminanceRange.Count == 0) { luminanceRange.Add("none"); }
            if (crossCheck.Count == 0) { crossCheck.Add("none"); }

            DeRangeList = new System.Collections.ObjectModel.ReadOnlyCollection<string>(DeRange);
            LuminanceRangeList = new System.Collections.ObjectModel.ReadOnlyCollection<string>(luminanceRange);
            CrossCheckList = new System.Collections.ObjectModel.ReadOnlyCollection<string>(crossCheck);
        }


        /// <summary>
        /// Minimum measured dE76 allowed between two patches: 10 when their targets are more than
        /// 20 apart, otherwise 0. For example, a target dE of 25 gives 10, so a measured dE of 7 is
        /// reported; a target dE of 15 gives 0.
        /// </summary>
        private double deMinTarget(int row, int col)
        {
            PointComparision comparision = ComparisionArray[row, col];

            if (comparision.Target_dE.dE76_Lab > 20)
            {
                return 10;
            }

            return 0;
        }

        /// <summary>
        /// True when comp holds the two labels in either order; the comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        bool MatchLabels(PointComparision comp, string label1, string label2)
        {
            return ((comp.Point1.Label == label1 && comp.Point2.Label == label2) ||
                    (comp.Point2.Label == label1 && comp.Point1.Label == label2));
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<String> DeRangeList
        {
            get { return this._DeRange; }
            set
            {
                if (value != this._DeRange)
                {
                    this._DeRange = value;
                    this.OnPropertyChanged("DeRangeList");
                }
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<String> LuminanceRangeList
        {
            get { return this._LuminanceRange; }
            set
            {
                if (value != this._LuminanceRange)
                {
                    this._LuminanceRange = value;
                    this.OnPropertyChanged("LuminanceRangeList");
                }
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<String> CrossCheckList
        {
            get { return this._CrossCheck; }
            set
            {
                if (value != this._CrossCheck)
                {
                    this._CrossCheck = value;
                    this.OnPropertyChanged("CrossCheckList");
                }
            }
        }

        public bool AllSet
        {
            get { return this._AllSet; }
            set
            {
                if (value != this._AllSet)
                {
                    this._AllSet = value;
                    this.OnPropertyChanged("AllSet");
                }
            }
        }

        public bool Passed
        {
            get { return this._Passed; }
            set
            {
                if (value != this._Passed)
                {
                    this._Passed = value;
                    this.OnPropertyChanged("Passed");
                }
            }
        }
        protected override void DisposeManaged()
        {
            // Removes only this class's subscription before the base cleanup runs.
            CurrentDataset.DataChanged -= CurrentDataset_DataChanged;
            base.DisposeManaged();
        }
    }
}
