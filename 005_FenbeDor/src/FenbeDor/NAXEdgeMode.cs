/*
 * Wraps the edge mode as an enum with the single value Aliased, convertible to and from its label.
 */
namespace FenbeDor;

using NCommon;
using RalleRio;
using System;


class NAXEdgeMode
{
    public enum NAXEdgeModeType
    {
        Aliased = 0,
        NAXEdgeModeMax
    };
    public static string[] sLabels = {"Aliased" };
    public NAXEdgeModeType mValue;

    public NAXEdgeMode(NAXEdgeModeType pValue)
    {
        mValue = pValue;
    }

    public NAXEdgeMode(int pValue)
    {
        mValue = (NAXEdgeModeType)pValue;
    }

    public NAXEdgeMode(string pString)
    {
        // Only the exact string Aliased is accepted; anything else throws.
        for (uint i = 0; i < 1; i++) {
            if (pString == sLabels[i]) {
                mValue = (NAXEdgeModeType)i;
                return;
            }
        }
        throw new Exception("ERR_PDF_VALUE_NOT_RECOGNIZED");
    }

    public string asString()
    {
        // Any mValue other than 0 falls outside sLabels and throws IndexOutOfRangeException.
        return sLabels[(int)mValue];
    }
}
