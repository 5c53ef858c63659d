/*
 * Wraps a fill rule, EvenOdd or NonZero, as an enum value converted to and from the matching
 * sLabels entry.
 */
namespace FenbeDor;

using NCommon;
using RalleRio;
using System;


class NAXFillRule
{
    public enum NAXFillRuleType
    {
        EvenOdd = 0,
        NonZero,
        NAXFillRuleMax
    };
    public static string[] sLabels = {"EvenOdd", "NonZero" };
    public NAXFillRuleType mValue;

    public NAXFillRule(NAXFillRuleType pValue)
    {
        mValue = pValue;
    }

    public NAXFillRule(int pValue)
    {
        // The int is cast without any range check.
        mValue = (NAXFillRuleType)pValue;
    }

    public NAXFillRule(string pString)
    {
        // Example: NonZero matches at index 1 and becomes NAXFillRuleType.NonZero, while unmatched
        // strings throw.
        for (uint i = 0; i < 2; i++) {
            if (pString == sLabels[i]) {
                mValue = (NAXFillRuleType)i;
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
