/*
 * Keeps the displayed field value in step with an XYZ_CalDataSet's pattern cursor: when the source
 * is an XYZ_CalDataSet it listens to CursorMoved and recomputes PropertyValue through the base
 * SetFieldValue each time the cursor moves, and again on every source change.
 */
using Cal.CalIO;
using CalBinding;
using System;
using System.Collections.Generic;

namespace CalMAN_Workflow
{
    public class CalDataSetDataSource : BaseCalDataSource
    {
        protected override void DoPropertySourceChagned(DependencyPropertyChangedEventArgs e)
        {
            // The old data set is detached before the new one is attached, so a data set that has
            // been swapped out no longer drives this field.
            if (e.OldValue != null && e.OldValue is XYZ_CalDataSet)
            {
                (e.OldValue as XYZ_CalDataSet).CursorMoved -= new PatternCursorEventHandler(CalDataSetDataSource_CursorMoved);
            }
            if (e.NewValue is ICalDataSourceProvider && e.NewValue != null && e.NewValue is XYZ_CalDataSet)
            {
                (e.NewValue as XYZ_CalDataSet).CursorMoved += new PatternCursorEventHandler(CalDataSetDataSource_CursorMoved);
            }
            SetFieldValue();
        }

        private void CalDataSetDataSource_CursorMoved(Object sender, PatternCursorEventArgs e)
        {
            SetFieldValue();
        }

        /// <summary>
        /// Display names come from Localizer.GetDataDisplayName, but only while the cache is empty;
        /// with no source and no cache this returns null rather than an empty list.
        /// </summary>
        public override List<KeyValuePair<String, String>> PropertyNames
        {
            get
            {
                if (_PropertyNames == null && CurrentDataSource != null)
                {
                    _PropertyNames = new List<KeyValuePair<String, String>>();
                    foreach (var pn in CurrentDataSource.PropertyNames)
                    {
                        _PropertyNames.Add(new KeyValuePair<string, string>(pn, Localizer.GetDataDisplayName(pn)));
                    }
                }
                return _PropertyNames;
            }

        }

        protected override void DisposeManaged()
        {
            base.DisposeManaged();
            var ds = CurrentDataSource as XYZ_CalDataSet;
            if (ds != null)
            {
                ds.CursorMoved -= CalDataSetDataSource_CursorMoved;
            }
        }
    }
}
