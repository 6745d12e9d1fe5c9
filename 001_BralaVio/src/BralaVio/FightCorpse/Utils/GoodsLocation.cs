namespace BralaVio.FightCorpse.Utils
{
    /// <summary>
    /// 物品位置 (GoodsInfo.location), as the local server's ON_EQUIP has it.
    /// </summary>
    public static class GoodsLocation
    {
        // 装备中
        public const int Equiping = 1;
    }
}
