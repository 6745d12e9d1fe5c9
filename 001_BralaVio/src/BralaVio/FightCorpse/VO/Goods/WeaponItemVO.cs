namespace BralaVio.FightCorpse.VO.Goods
{
    /// <summary>
    /// A part the weapon window offers for a hole: id is the player's goods id, goods_id the
    /// catalogue id.
    /// </summary>
    public class WeaponItemVO
    {
        public int id;
        public int goods_id;
        public int type;
        public int subtype;
        public string name;
    }
}
