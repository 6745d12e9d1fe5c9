namespace BrateLix.Scene.Weapon
{
    /// <summary>
    /// 武器管理, held by SceneManager.
    /// </summary>
    public class WeaponManager
    {
    }
}
