namespace Cal.CalIO
{
    /// <summary>
    /// The user's measurement preferences that every context shares.
    /// </summary>
    public interface IUI_OptionsSource
    {
        DeltaEFormulas DeltaEFormula { get; set; }

        DeltaEFormulas CubeDeltaEFormula { get; set; }

        ICC_Types ICC_Type { get; set; }

        ICC_Versions ICC_Version { get; set; }

        bool Popups { get; set; }

        bool ClearDataOnSeries { get; set; }
    }
}
