namespace FenbeDor;

using System;

/// <summary>
/// Labels are indexed by the enum value; Pad=0 maps to "Pad".
/// </summary>
class NAXSpreadMethod
{
    public enum NAXSpreadMethodType
    {
        Pad = 0,
        Reflect,
        Repeat,
        NAXSpreadMethodMax
    };
    /// <summary>
    /// Order must follow the enum. NAXSpreadMethodMax has no label, so asString accepts only values
    /// below it.
    /// </summary>
    public static string[] sLabels = { "Pad", "Reflect", "Repeat" };
    public NAXSpreadMethodType mValue;

    public NAXSpreadMethod(NAXSpreadMethodType pValue)
    {
        mValue = pValue;
    }

    /// <summary>
    /// Exact, case-sensitive match, so "Reflect" gives 1. Anything else throws.
    /// </summary>
    public NAXSpreadMethod(string pString)
    {
        for (uint i = 0; i < sLabels.Length; i++) {
            if (pString == sLabels[i]) {
                mValue = (NAXSpreadMethodType)i;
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
