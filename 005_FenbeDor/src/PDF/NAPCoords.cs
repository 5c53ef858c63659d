/*
 * Holds one PDFNavigator that is either copied from a given navigator or starts empty, and
 * initialize makes its object a PDF array.
 */
using NCommon;

namespace PDF {
        internal class NAPCoords {
            public PDFNavigator mNav;
            public NAPCoords(PDFNavigator pNav) {
                mNav = new PDFNavigator();
                mNav.initWithNavigator(pNav);
            }
            public NAPCoords() {
                mNav = new PDFNavigator();
            }
            public void initialize() {

                mNav.initializeObject(PDFObjectType.ePDFArray);
            }

        }
}
