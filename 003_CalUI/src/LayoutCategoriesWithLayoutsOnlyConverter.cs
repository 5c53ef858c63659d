/*
 * Filters a bound ReadOnlyObservableCollection of LayoutCategory items down to those whose
 * CalContextCount is above zero, for one-way WPF bindings; input of any other type gives null and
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
	[ValueConversion(typeof(ReadOnlyObservableCollection<LayoutCategory>), typeof(List<LayoutCategory>))]
	public class LayoutCategoriesWithLayoutsOnlyConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			ReadOnlyObservableCollection<LayoutCategory> collection = value as ReadOnlyObservableCollection<LayoutCategory>;
			if(collection != null)
			{
				// The range variable has the same name as the LayoutCategory type. The result is a
				// new list, so it does not change when a category's count changes later; only a
				// fresh call to Convert picks that up.
				var list = (from LayoutCategory in collection
							where LayoutCategory.CalContextCount > 0
							select LayoutCategory).ToList();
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
