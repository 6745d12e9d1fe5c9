namespace BrateLix.Scene.Weapon
{
    /// <summary>
    /// 当前武器: the bullets in the clip (CurBullet) and a full clip (TotalBullet).
    /// </summary>
    public class BaseWeapon
    {
        public int CurBullet;
        public int TotalBullet;
    }
}
