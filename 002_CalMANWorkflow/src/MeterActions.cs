/*
 * Meter commands, covering full and single reads for grayscale, gamut, colour checker, cube,
 * uniformity, spectrum and ambient, plus set, stop, black read and property actions. NOACTION is
 * zero and the default; SetProperty is 29, and inserting a member renumbers those after it.
 */
namespace CalMAN_Workflow
{
    public enum MeterActions
    {
        NOACTION,
        READALL,
        READCONTINUOUS,
        READGAMUT,
        READGRAYSCALE,
        READGAMUTLUMINANCE,
        READGAMUTSATURATION,
        READCOLORCHECKER,
        READSPECTRUM,
        READSINGLE,
        READSINGLEGRAYSCALE,
        READSINGLEGAMUT,
        READGAMUTLUMINANCESINGLE,
        READGAMUTSATURATIONSINGLE,
        READCOLORCHECKERSINGLE,
        READCUBEALL,
        READCUBERAMP,
        READCUBESINGLE,
        READUNIFORMITYALL,
        READUNIFORMITYSINGLE,
        READSINGLESPECTRUM,
        READAMBIENT_Y_ONLY,
        READAMBIENT,
        ReadNativeWhitepoint,
        SETGAMUT,
        SETGRAYSCALE,
        READLUMINANCE,
        STOP,
        BLACKREAD,
        SetProperty
    }
}
