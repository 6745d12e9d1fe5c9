namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// The value slots of the main info bar that a window writes to itself: the arena's tries
    /// (挑战次数) are its second slot.
    /// </summary>
    public enum MainInfoType
    {
        TIAOZHAN = 1,
    }
}
