namespace BrateLix.Scene.Animations
{
    /// <summary>
    /// 动画控制: the base of the characters' animation controls.
    /// </summary>
    public class BaseAnimationCtrl
    {
    }
}
