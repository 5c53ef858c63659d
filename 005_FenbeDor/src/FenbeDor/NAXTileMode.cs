namespace FenbeDor;

using System;

/// <summary>
/// Labels are indexed by the enum value; None=0 maps to "None".
/// </summary>
class NAXTileMode
{
    public enum NAXTileModeType
    {
        None = 0,
        Tile,
        FlipX,
        FlipY,
        FlipXY,
        NAXTileModeMax
    };
    /// <summary>
    /// Order must follow the enum. NAXTileModeMax has no label, so asString accepts only values
    /// below it.
    /// </summary>
    public static string[] sLabels = { "None", "Tile", "FlipX", "FlipY", "FlipXY" };
    public NAXTileModeType mValue;

    public NAXTileMode(NAXTileModeType pValue)
    {
        mValue = pValue;
    }

    /// <summary>
    /// Exact, case-sensitive match, so "FlipY" gives 3. Any other text throws.
    /// </summary>
    public NAXTileMode(string pString)
    {
        for (uint i = 0; i < sLabels.Length; i++) {
            if (pString == sLabels[i]) {
                mValue = (NAXTileModeType)i;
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
