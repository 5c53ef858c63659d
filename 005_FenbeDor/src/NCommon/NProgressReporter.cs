namespace NCommon
{
    /// <summary>
    /// Receives the progress of a long job. The base keeps the last value reported.
    /// </summary>
    internal class NProgressReporter
    {
        public uint mProgress;

        public virtual void setProgress(uint pProgress)
        {
            mProgress = pProgress;
        }
    }
}
