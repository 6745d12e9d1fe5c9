
/*
 * Holds one BaseRoleVo through a property backed by a private field, with no logic of its own.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    // 角色信息
    public class BaseRoleItem
    {
        private BrateLix.Scene.VO.BaseRoleVo _baseRoleVo;
        [UnityEngine.SerializeField]
        public BrateLix.Scene.VO.BaseRoleVo BaseRoleVo
        {
            get { return _baseRoleVo; }
            set { _baseRoleVo = value; }
        }
    }
}
