/*
 * Narrows a bound ReadOnlyObservableCollection of DataHistoryReportPageBase items to those whose
 * runtime type is exactly DataHistory, for one-way WPF bindings; input of any other type gives
 * null and ConvertBack throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows.Data;
using System.Windows;
using System.Globalization;
using CalMAN_Workflow;
using Cal.CalIO;
namespace CalUI
{
	[ValueConversion(typeof(ReadOnlyObservableCollection<DataHistoryReportPageBase>), typeof(List<DataHistoryReportPageBase>))]
	public class DataHistoryOnlyConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			ReadOnlyObservableCollection<DataHistoryReportPageBase> collection = value as ReadOnlyObservableCollection<DataHistoryReportPageBase>;
			if(collection != null)
			{
				// Comparing GetType() for equality, rather than using 'is', keeps out any subclass
				// of DataHistory. ToList builds a separate list, so the result does not follow
				// later changes to the source collection.
				var list = (from DataHistoryOrReportPage in collection
							where DataHistoryOrReportPage.GetType() == typeof(DataHistory)
							select DataHistoryOrReportPage).ToList();
				return list;
			}
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
