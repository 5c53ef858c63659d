/*
 * Gamut editor runs: a basic or full colour set, or one single colour.
 */
namespace CalMAN_Workflow
{
    public enum EditorGamutRun
    {
        Basic_WRGB, Full_WRGBCMY, White, Red, Green, Blue, Cyan, Magenta, Yellow
    }
}
