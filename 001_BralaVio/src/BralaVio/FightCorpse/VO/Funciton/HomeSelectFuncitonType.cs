namespace BralaVio.FightCorpse.VO.Funciton
{
    /// <summary>
    /// Lock ids of the home window's side buttons (the same ids as OpenFunctionID).
    /// </summary>
    public enum HomeSelectFuncitonType
    {
        HOME_FRIEND = 7,
        HOME_TASK = 9,
        HOME_MAIL = 10,
        HOME_DIALY = 11,
        HOME_ARENA = 12,
        HOME_CHALLENGE = 13,
        HOME_SHOP = 14,
    }
}
