using System;

namespace Cal.CalIO
{
    /// <summary>
    /// No valid licence stands behind the application or the feature asked for.
    /// </summary>
    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException()
            : base("No valid licence is installed.")
        {
        }

        public InvalidLicenseException(string message)
            : base(message)
        {
        }
    }
}
