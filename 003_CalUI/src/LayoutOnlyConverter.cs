/*
 * Filters a bound ReadOnlyObservableCollection of LayoutReportBase items down to those whose
 * runtime type is exactly Layout, for one-way WPF bindings; input of any other type gives null and
 * ConvertBack throws.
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
	[ValueConversion(typeof(ReadOnlyObservableCollection<LayoutReportBase>), typeof(List<LayoutReportBase>))]
	public class LayoutOnlyConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			ReadOnlyObservableCollection<LayoutReportBase> collection = value as ReadOnlyObservableCollection<LayoutReportBase>;
			if(collection != null)
			{
				// Comparing exact types excludes subclasses of Layout. ToList returns a separate
				// snapshot of the matching items.
				var list = (from LayoutOrReport in collection
							where LayoutOrReport.GetType() == typeof(Layout)
							select LayoutOrReport).ToList();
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
