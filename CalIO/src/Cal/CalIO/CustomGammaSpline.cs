using System.Collections.Generic;

namespace Cal.CalIO
{
    /// <summary>
    /// A measured gamma curve: relative outputs at the stimulus inputs.
    /// </summary>
    public class CustomGammaSpline
    {
        /// <summary>
        /// The lists are kept as given, not copied, and pair up by index.
        /// </summary>
        public CustomGammaSpline(string name, List<double> inputs, List<double> outputs)
        {
            Name = name;
            Inputs = inputs;
            Outputs = outputs;
        }

        public string Name { get; private set; }

        public List<double> Inputs { get; private set; }

        public List<double> Outputs { get; private set; }

        /// <summary>
        /// Starts false and changes only through SetEditable.
        /// </summary>
        public bool Editable { get; private set; }

        public void SetEditable(bool editable)
        {
            Editable = editable;
        }
    }
}
