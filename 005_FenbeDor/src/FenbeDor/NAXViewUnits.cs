namespace FenbeDor;

using System;

/// <summary>
/// Labels are indexed by the enum value; Absolute=0 maps to "Absolute"; XPS allows no other value.
/// </summary>
class NAXViewUnits
{
    public enum NAXViewUnitsType
    {
        Absolute = 0,
        NAXViewUnitsMax
    };
    public static string[] sLabels = { "Absolute" };
    public NAXViewUnitsType mValue;

    public NAXViewUnits(NAXViewUnitsType pValue)
    {
        mValue = pValue;
    }

    public NAXViewUnits(string pString)
    {
        for (uint i = 0; i < sLabels.Length; i++) {
            if (pString == sLabels[i]) {
                mValue = (NAXViewUnitsType)i;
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
