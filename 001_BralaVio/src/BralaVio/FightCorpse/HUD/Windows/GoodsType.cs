namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Kinds of the goods a fight drops (ItemVO.type): the drop table gives goods as 6; parts and
    /// materials are the catalogue's XPART and NORMAL kinds.
    /// </summary>
    public enum GoodsType
    {
        Piece = 3,
        Material = 4,
        Equip = 6,
    }
}
