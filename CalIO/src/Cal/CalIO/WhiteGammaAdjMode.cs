namespace Cal.CalIO
{
    public enum WhiteGammaAdjMode
    {
        /// <summary>
        /// First member, so it is the zero value and the default of this enum.
        /// </summary>
        NoMode,
        White,
        Gamma
    }
}
