namespace MeldaVik.Model
{
    /// <summary>
    /// Gibt die Vererbung der Eigenschaften an.
    /// ByLayer: werden vom aktiven Layer übernommen.
    /// ByBlock: Eigenschaften bis zum nächsten Layer, Entity, Block auf der obersten Ebene.
    /// Own: Eigenschaften eigens definieren.
    /// </summary>
    public enum EInheritance
    {
        /// <summary>
        /// The order fixes the values ByLayer 0, ByBlock 1 and Own 2.
        /// </summary>
        ByLayer,
        ByBlock,
        Own
    }
}
