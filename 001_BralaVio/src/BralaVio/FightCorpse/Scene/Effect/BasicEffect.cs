using BrateLix.Scene.Effect;

namespace BralaVio.FightCorpse.Scene.Effect
{
    /// <summary>
    /// 基础特效: a skill's effect object. The effects are missing art, so none is made.
    /// </summary>
    public class BasicEffect : EffectBase
    {
    }
}
