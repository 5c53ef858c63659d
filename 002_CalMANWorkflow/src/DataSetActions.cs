/*
 * Actions on a data set; NOACTION is zero and so the default.
 */
namespace CalMAN_Workflow
{
    public enum DataSetActions
    {
        NOACTION,
        EXPORT,
        EXPORT_ECDIS_MAP,
        SetCubeRamp,
        SetRunType,
        Clear
    }
}
