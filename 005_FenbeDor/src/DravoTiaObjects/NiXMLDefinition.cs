namespace DravoTiaObjects
{
    /// <summary>
    /// Indices of XMLString.gVocabulary, for XMLString.compare(uint).
    /// </summary>
    internal enum NiXMLDefinition : uint
    {
        DocumentStructure_Outline = 11,
        Story = 56
    }
}
