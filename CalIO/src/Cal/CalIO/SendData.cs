using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// Sends measured data to a display that calibrates itself from it.
    /// </summary>
    public class SendData : IOCommand
    {
        private readonly CalDataSet dataSet;

        public SendData(CalDataSet dataSet, IOptions options)
        {
            this.dataSet = dataSet;
            Options = options;
        }

        public IOptions Options { get; private set; }

        public override void Execute(CalContext context)
        {
            // Without a data set or a display, nothing is sent.
            if (dataSet != null && context.DisplayResponse != null)
            {
                // Only points with IsSet are sent, so points not yet measured are left out.
                context.DisplayResponse.ReceiveData(dataSet.Measurements.Where(point => point.IsSet).ToArray());
            }
        }
    }
}
