namespace BralaVio.FightCorpse.VO.Net
{
    /// <summary>
    /// 枪械类型: the fire action (skillid) and the reload action (changeClipId) of a weapon type.
    /// </summary>
    public class WeaponTypeVO
    {
        public int type;
        public int skillid;
        public int changeClipId;
    }
}
