namespace PDF
{
    /** 
     * @addtogroup NATIVEPDFOBJECTS
     *  @{
     */

    internal class PDFBool
    {
        /// <summary>
        /// Stays null until the navigator overload of initialize is called; the constructor sets
        /// nothing.
        /// </summary>
        public PDFNavigator mNavigator;

        public void initialize(PDFNavigator pNavigator)
        {
            mNavigator = new PDFNavigator();
            mNavigator.initWithNavigator(pNavigator);
        }

        public void initialize(bool pValue)
        {
        }

        /**
         * @ingroup PFIND
         * @brief create without having a navigator
         */
        public PDFBool()
        {
        }
    }

    /** @}*/
}
