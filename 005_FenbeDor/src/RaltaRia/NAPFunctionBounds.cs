namespace RaltaRia
{
    /**
     * @ingroup PPFUNC
     *
     * @brief Encapsulate PDF Function Bounds array
     *
     * @see RaltaRiaNavigator
     */
    internal class NAPFunctionBounds
    {
        public RaltaRiaNavigator mNav;

        public NAPFunctionBounds(RaltaRiaNavigator pNav)
        {
            // Works on its own navigator, set from pNav.
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        /**
        * @ingroup PPFUNC
        * @brief create without having a navigator
        */
        public NAPFunctionBounds()
        {
            // The array exists only after initialize is called.
            mNav = new RaltaRiaNavigator();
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
