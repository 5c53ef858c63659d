/*
 * Event data for a chart value change: the affected measured point, the dependent value path name,
 * and the new dependent and independent values.
 */
using System;
using System.Xml.Serialization;
using Cal.CalIO;
using System.Xml.XPath;


namespace CalMAN_Workflow
{
    public class ChartValueChangedEventArgs:  EventArgs
    {
        public MeasureDataPoint DataPoint { get; set; }
        public string DependentPathName{get;set;}
        public double NewDependentValue { get; set; }
        public double NewInDependentValue { get; set; }
    }
}
