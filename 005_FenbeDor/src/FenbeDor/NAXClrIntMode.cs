/*
 * Wraps a colour interpolation mode as an enum value that converts to and from the labels in
 * sLabels, whose order matches the enum.
 */
namespace FenbeDor;

using NCommon;
using RalleRio;
using System;


class NAXClrIntMode
{
    public enum NAXClrIntModeType
    {
        ScRgbLinearInterpolation = 0,
        SRgbLinearInterpolation,
        NAXClrIntModeMax
    };
    public static string[] sLabels = {"ScRgbLinearInterpolation", "SRgbLinearInterpolation" };
    public NAXClrIntModeType mValue;

    public NAXClrIntMode(NAXClrIntModeType pValue)
    {
        mValue = pValue;
    }

    public NAXClrIntMode(int pValue)
    {
        // The cast accepts any int without a range check.
        mValue = (NAXClrIntModeType)pValue;
    }

    public NAXClrIntMode(string pString)
    {
        // Exact, case-sensitive match over the two labels. Any other string, lowercase included,
        // throws ERR_PDF_VALUE_NOT_RECOGNIZED.
        for (uint i = 0; i < 2; i++) {
            if (pString == sLabels[i]) {
                mValue = (NAXClrIntModeType)i;
                return;
            }
        }
        throw new Exception("ERR_PDF_VALUE_NOT_RECOGNIZED");
    }

    public string asString()
    {
        // mValue must be below NAXClrIntModeMax, because it indexes sLabels directly.
        return sLabels[(int)mValue];
    }
}
