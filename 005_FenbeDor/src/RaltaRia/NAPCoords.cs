using NCommon;

namespace RaltaRia {
        /// <summary>
        /// Holds a PDF array; initialize turns the navigator's object into an empty array.
        /// </summary>
        internal class NAPCoords {
            public RaltaRiaNavigator mNav;
            public NAPCoords(RaltaRiaNavigator pNav) {
                mNav = new RaltaRiaNavigator();
                mNav.initWithNavigator(pNav);
            }
            public NAPCoords() {
                mNav = new RaltaRiaNavigator();
            }
            public void initialize() {

                mNav.initializeObject(PDFObjectType.ePDFArray);
            }

        }
}
