namespace BrateLix.Scene
{
    /// <summary>
    /// 删除怪物委托事件
    /// </summary>
    public delegate void RemoveMonsterDelegateEvent(int id);
}
