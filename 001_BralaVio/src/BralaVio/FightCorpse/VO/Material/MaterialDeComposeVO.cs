namespace BralaVio.FightCorpse.VO.Material
{
    /// <summary>
    /// A material a break-down gave: its goods id and count.
    /// </summary>
    public class MaterialDeComposeVO
    {
        public int goods_id;
        public int num;
    }
}
