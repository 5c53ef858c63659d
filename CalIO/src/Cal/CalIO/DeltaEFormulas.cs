namespace Cal.CalIO
{
    /// <summary>
    /// The colour difference formulas.
    /// </summary>
    public enum DeltaEFormulas
    {
        FORMULA_2000,
        FORMULA_1976,
        FORMULA_1994,
        FORMULA_CIE_LUV_1976,
        FORMULA_DATACOLOR,

        /// <summary>
        /// The aliases share values with the formulas, so each pair compares equal and ToString may
        /// give either name.
        /// </summary>
        DeltaE76 = FORMULA_1976,
        DeltaE94 = FORMULA_1994,
        DeltaEuv = FORMULA_CIE_LUV_1976,
        DeltaEu_v_2000 = FORMULA_2000
    }
}
