namespace RaltaRia
{
    /** 
     * @addtogroup NATIVEPDFOBJECTS
     *  @{
     */

    internal class RaltaRiaBool
    {
        /// <summary>
        /// Stays null until the navigator overload of initialize is called; the constructor sets
        /// nothing.
        /// </summary>
        public RaltaRiaNavigator mNavigator;

        public void initialize(RaltaRiaNavigator pNavigator)
        {
            mNavigator = new RaltaRiaNavigator();
            mNavigator.initWithNavigator(pNavigator);
        }

        public void initialize(bool pValue)
        {
        }

        /**
         * @ingroup PFIND
         * @brief create without having a navigator
         */
        public RaltaRiaBool()
        {
        }
    }

    /** @}*/
}
