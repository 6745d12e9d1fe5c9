namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    /// <summary>
    /// What a click in the bag does: show the item, pick it to sell, to break down, or compose.
    /// </summary>
    public enum CURMODE
    {
        NORMAL,
        SALE,
        DECOM,
        COMPOSE,
    }
}
