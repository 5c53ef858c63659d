/*
 * Holds a fixed library version (1.0.0, release state 3, build 27) and decides whether a license
 * string permits a given product. Initialize stores the license text in a static field that every
 * instance shares. Each decide call parses that text with NAKey and then runs a chain of checks:
 * parse result, key type, product, major version, a key type that must match the release state,
 * and a serial limit. If Initialize was never called, decide parses an empty string instead.
 */
namespace FenbeDor
{
    internal class NALibrary
    {
        public int NALibrary_kMajor;

        public int NALibrary_kMinor;

        public int NALibrary_kRev;

        public int NALibrary_kReleaseState;

        public int NALibrary_kBuild;

        /// <summary>
        /// Static, so the last Initialize call applies to every NALibrary instance.
        /// </summary>
        public static string data;

        /// <summary>
        /// Release state 3 lands in the default branch of decide, so with these values a key of
        /// type 1 is rejected.
        /// </summary>
        public NALibrary()
        {
            this.NALibrary_kMajor = 1;
            this.NALibrary_kMinor = 0;
            this.NALibrary_kRev = 0;
            this.NALibrary_kReleaseState = 3;
            this.NALibrary_kBuild = 27;
        }

        public int getMajor()
        {
            return this.NALibrary_kMajor;
        }

        public int getMinor()
        {
            return this.NALibrary_kMinor;
        }

        public int getRevision()
        {
            return this.NALibrary_kRev;
        }

        public int getReleaseState()
        {
            return this.NALibrary_kReleaseState;
        }

        public int getBuild()
        {
            return this.NALibrary_kBuild;
        }

        /// <summary>
        /// Only stores the text; nothing is parsed or checked until decide runs.
        /// </summary>
        public static void Initialize(string license)
        {
            NALibrary.data = license;
        }

        /// <summary>
        /// Returns true only when every check below passes; most checks return false as soon as
        /// they fail.
        /// </summary>
        public bool decide(uint kProductType)
        {
            // A null license becomes an empty string, so readFromString always receives a string.
            if (NALibrary.data == null)
            {
                NALibrary.data = "";
            }
            bool flag = true;
            NAKey nAKey = new NAKey();
            // Any non-zero result from readFromString counts as a parse failure.
            if (nAKey.readFromString(NALibrary.data) != 0)
            {
                flag = false;
                return flag;
            }

            uint serial = nAKey.getSerial();
            uint num = nAKey.getType();
            // Type 15 is rejected before the product is even looked at.
            if (num == 15)
            {
                flag = false;
                return flag;
            }

            if (!nAKey.isValidProductForThisKey(kProductType))
            {
                flag = false;
                return flag;
            }
            // With kMajor 1, only a key major of 0 is below it, and 0 is not 2, so that key fails.
            // Key majors 1 and 2 pass.
            if (nAKey.getMajor() < this.NALibrary_kMajor && nAKey.getMajor() != 2)
            {
                flag = false;
                return flag;
            }

            // Release states 0 to 2 accept only type 1 keys; every other state accepts every type
            // except 1.
            switch (this.NALibrary_kReleaseState)
            {
                case 0:
                case 1:
                case 2:
                    {
                        if (nAKey.getType() != 1)
                        {
                            flag = false;
                        }
                        break;
                    }
                default:
                    {
                        if (nAKey.getType() == 1)
                        {
                            flag = false;
                        }
                        break;
                    }
            }
            // The serial limit is applied only if the earlier checks passed. A serial of 10000
            // passes and 10001 fails.
            if (flag)
            {
                if (nAKey.getSerial() > 10000)
                {
                    flag = false;
                }
                else
                {
                    nAKey.getSerial();
                }
            }
            return flag;
        }
    }
}
