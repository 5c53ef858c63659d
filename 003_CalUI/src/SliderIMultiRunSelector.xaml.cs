/*
 * Provides a user control whose RunTypeList offers seven run types. Each pairs an index with a
 * solid colour brush and a name: white, red, green, blue, cyan, magenta and yellow, built from
 * full-intensity RGB components.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalUI
{
	/// <summary>
	/// Interaction logic for SliderIMultiRunSelector.xaml
	/// </summary>
	public partial class SliderIMultiRunSelector : UserControl
	{
        /// <summary>
        /// Returns the same list instance each time, so changes to the contents of _RunTypeList
        /// show through this property.
        /// </summary>
        public System.Collections.Generic.List<RunTypeDescription> RunTypeList
        {
            get { return _RunTypeList; }
        }

        /// <summary>
        /// Built separately for each control instance; each entry's Index matches its position in
        /// the list, from 0 to 6.
        /// </summary>
        public System.Collections.Generic.List<RunTypeDescription> _RunTypeList = new System.Collections.Generic.List<RunTypeDescription>(new RunTypeDescription[] {
                 new RunTypeDescription(0, new SolidColorBrush(Color.FromRgb(255, 255, 255)), Util.LOC("White"))
                 , new RunTypeDescription(1, new SolidColorBrush(Color.FromRgb(255, 0, 0)), Util.LOC("Red"))
                 , new RunTypeDescription(2, new SolidColorBrush(Color.FromRgb(0, 255, 0)), Util.LOC("Green"))
                 , new RunTypeDescription(3, new SolidColorBrush(Color.FromRgb(0, 0, 255)), Util.LOC("Blue"))
                 , new RunTypeDescription(4, new SolidColorBrush(Color.FromRgb(0, 255, 255)), Util.LOC("Cyan"))
                 , new RunTypeDescription(5, new SolidColorBrush(Color.FromRgb(255, 0, 255)), Util.LOC("Magenta"))
                 , new RunTypeDescription(6, new SolidColorBrush(Color.FromRgb(255, 255, 0)), Util.LOC("Yellow"))});

        public SliderIMultiRunSelector()
		{
			this.InitializeComponent();
		}
    }

    /// <summary>
    /// Plain holder for one run type. Its properties raise no change events, so edits made after
    /// binding do not reach the view.
    /// </summary>
    public class RunTypeDescription
        {
        public int Index {
            get;
            set;
        }
        public SolidColorBrush Brush
        {
            get;
            set;
        }

        public String Name
        {
            get;
            set;
        }

        public RunTypeDescription(int index, SolidColorBrush brush, String name)
        {
            Index = index;
            Brush = brush;
            Name = name;
        }
    }



}
