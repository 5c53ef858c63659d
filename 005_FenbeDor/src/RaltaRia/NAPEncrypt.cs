namespace RaltaRia
{
    /**
     * @ingroup PPENCR
     *
     * @brief Encapsulate PDF Encrypt Dictionary.
     *
     * @see RaltaRiaNavigator
     */
    internal class NAPEncrypt
    {
        public RaltaRiaNavigator mNav;

        public NAPEncrypt(RaltaRiaNavigator pNav)
        {
            // Works on its own navigator, set from pNav.
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        /**
        * @ingroup PPENCR
        * @brief create without having a navigator
        */
        public NAPEncrypt()
        {
            // The dictionary exists only after initialize is called.
            mNav = new RaltaRiaNavigator();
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
