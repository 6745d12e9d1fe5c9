using BrateLix.Scene.VO;

namespace BrateLix.Scene
{
    /// <summary>
    /// 玩家召唤委托事件
    /// </summary>
    public delegate void OnPlayerConjureDelegateEvent(MonsterVo monsterVo);
}
