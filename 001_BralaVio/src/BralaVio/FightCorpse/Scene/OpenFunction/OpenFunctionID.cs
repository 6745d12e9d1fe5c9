namespace BralaVio.FightCorpse.Scene.OpenFunction
{
    /// <summary>
    /// Lock ids of openfunction.txt: 1 to 8, 16 and 17 are the home's 3D objects, 9 to 15 the
    /// buttons of the home window.
    /// </summary>
    public enum OpenFunctionID
    {
        HOME_WEAPON_PART = 1,
        HOME_POLISH = 2,
        HOME_MAP = 3,
        HOME_BET = 4,
        HOME_SKILL = 5,
        HOME_COMBAT = 6,
        HOME_FRIEND = 7,
        HOME_MATERIALS = 8,
        HOME_TASK = 9,
        HOME_MAIL = 10,
        HOME_DIALY = 11,
        HOME_ARENA = 12,
        HOME_CHALLENGE = 13,
        HOME_SHOP = 14,
        HOME_MAGIC = 15,
        HOME_BACKPACK = 16,
        HOME_STREN = 17,
    }
}
