namespace PDF
{
    /**
     * @ingroup PPENCR
     *
     * @brief Encapsulate PDF Encrypt Dictionary.
     *
     * @see PDFNavigator
     */
    internal class NAPEncrypt
    {
        public PDFNavigator mNav;

        public NAPEncrypt(PDFNavigator pNav)
        {
            // Works on its own navigator, set from pNav.
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /**
        * @ingroup PPENCR
        * @brief create without having a navigator
        */
        public NAPEncrypt()
        {
            // The dictionary exists only after initialize is called.
            mNav = new PDFNavigator();
        }

        /**
         * @brief Creates a completly empty dictionary.
         */
        public void initialize()
        {
            // The dictionary starts with no keys.
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }
    }
}
