using BrateLix.Scene.VO.Player;

namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 主角管理: the logged-in player's record, as the server's last reply gave it.
    /// </summary>
    public class RoleManager
    {
        private static readonly RoleManager _instance = new RoleManager();

        public PlayerBaseVo roleBaseInfo;

        /// <summary>
        /// 主角信息更新
        /// </summary>
        public DelegateEvent OnMainRoleInfoUpdateDelegateEvent;

        public static RoleManager Instance
        {
            get { return _instance; }
        }

        public void setRoleBaseInfo(PlayerBaseVo playerBaseVo)
        {
            roleBaseInfo = playerBaseVo;
            if (OnMainRoleInfoUpdateDelegateEvent != null)
            {
                OnMainRoleInfoUpdateDelegateEvent();
            }
        }

        /// <summary>
        /// Back in the home the player is whole again: a fight leaves hp below maxHp.
        /// </summary>
        public void ResetPlayerData()
        {
            roleBaseInfo.hp = roleBaseInfo.maxHp;
        }
    }
}
