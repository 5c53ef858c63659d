namespace FenbeDor;

using System;

/// <summary>
/// Labels are indexed by the enum value; Absolute=0 maps to "Absolute"; XPS allows no other value.
/// </summary>
class NAXMappingMode
{
    public enum NAXMappingModeType
    {
        Absolute = 0,
        NAXMappingModeMax
    };
    public static string[] sLabels = { "Absolute" };
    public NAXMappingModeType mValue;

    public NAXMappingMode(NAXMappingModeType pValue)
    {
        mValue = pValue;
    }

    public NAXMappingMode(string pString)
    {
        for (uint i = 0; i < sLabels.Length; i++) {
            if (pString == sLabels[i]) {
                mValue = (NAXMappingModeType)i;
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
