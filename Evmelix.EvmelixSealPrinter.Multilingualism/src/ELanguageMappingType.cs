namespace Evmelix.EvmelixSealPrinter.Multilingualism
{
    /// <summary>
    /// enum class for different mapping types
    /// </summary>
    public enum ELanguageMappingType {ControlLabel, List, Message, FileName};
}
