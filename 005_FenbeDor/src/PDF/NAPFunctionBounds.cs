namespace PDF
{
    /**
     * @ingroup PPFUNC
     *
     * @brief Encapsulate PDF Function Bounds array
     *
     * @see PDFNavigator
     */
    internal class NAPFunctionBounds
    {
        public PDFNavigator mNav;

        public NAPFunctionBounds(PDFNavigator pNav)
        {
            // Works on its own navigator, set from pNav.
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /**
        * @ingroup PPFUNC
        * @brief create without having a navigator
        */
        public NAPFunctionBounds()
        {
            // The array exists only after initialize is called.
            mNav = new PDFNavigator();
        }

        /**
         * @brief Creates a completly empty array.
         */
        public void initialize()
        {
            // The array starts with no entries.
            mNav.initializeObject(PDFObjectType.ePDFArray);
        }
    }
}
