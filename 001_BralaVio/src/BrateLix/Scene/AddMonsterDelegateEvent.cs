using BrateLix.Scene.VO;

namespace BrateLix.Scene
{
    /// <summary>
    /// 添加怪物委托事件
    /// </summary>
    public delegate void AddMonsterDelegateEvent(MonsterVo monsterVo);
}
