/*
 * Holds one font style-simulation value and converts it between the enum, an integer and its text
 * label, using sLabels as the lookup table in both directions.
 */
using System;

namespace FenbeDor
{
    /**
     * @ingroup NXSTYLESIM
     *
     * @brief Enum encapusaltion for enum of style simulations
     *
     * definitions:
     *    - "None";
     *    - "ItalicSimulation";
     *    - "BoldSimulation";
     *    - "BoldItalicSimulation";
     *
     * @see NAXStyleSimulations DravoTiaObjects
     */
    internal class NAXStyleSimulations
    {
        public enum NAXStyleSimulationsType
        {
            None           = 0,
            ItalicSimulation,
            BoldSimulation,
            BoldItalicSimulation,
            NAXStyleSimulationsMax
        };

        public NAXStyleSimulationsType mValue;

        /// <summary>
        /// Indexed by enum value, so the order must match the enum; the Max entry has no label.
        /// </summary>
        public static string[] sLabels =
            {
                "None",
                "ItalicSimulation",
                "BoldSimulation",
                "BoldItalicSimulation"
            };

        public NAXStyleSimulations(NAXStyleSimulationsType pValue)
        {
            mValue = pValue;
        }

        /// <summary>
        /// The integer is cast without a range check, so asString needs it between 0 and 3.
        /// </summary>
        public NAXStyleSimulations(int pValue)
        {
            mValue = (NAXStyleSimulationsType)pValue;
        }

        public NAXStyleSimulations(string pString)
        {
            // Case-sensitive match against each label; "BoldSimulation" matches at i = 2, and any
            // other string throws.
            for (uint i = 0; i < (int)NAXStyleSimulationsType.NAXStyleSimulationsMax; i++)
            {
                if (pString == sLabels[i])
                {
                    mValue = (NAXStyleSimulationsType)i;
                    return;
                }
            }
            throw new Exception("ERR_PDF_VALUE_NOT_RECOGNIZED");
        }

        public string asString()
        {
            return sLabels[(int)mValue];
        }
    }
}
