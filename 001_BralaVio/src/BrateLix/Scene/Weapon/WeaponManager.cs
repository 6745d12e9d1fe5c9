namespace BrateLix.Scene.Weapon
{
    /// <summary>
    /// 武器管理, held by SceneManager.
    /// </summary>
    public class WeaponManager
    {
        /// <summary>
        /// The animator controller (under Animations) of the gun type subtype held by a role of
        /// sex sex.
        /// </summary>
        public string GetAnimationControll(int subtype, int sex)
        {
            return "player" + sex + "_" + subtype;
        }
    }
}
