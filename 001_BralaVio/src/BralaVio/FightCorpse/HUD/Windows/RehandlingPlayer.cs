/*
 * Builds and manages a character model shown inside the GUI from playerBaseVo, which must be set
 * before ShowPlayer runs. ShowPlayer replaces any existing model with a fresh role dressed in the
 * VO's clothing and weapon parts, moves it onto the GUI layer and picks its animator by weapon
 * subtype. ChangeEquip, SetPlayerTop and OnDragMove then act on that model. ChangeEquip builds the
 * model first if needed, while the other two rely on ShowPlayer having run.
 */
using UnityEngine;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Player;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Role;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class RehandlingPlayer : GameBehaviour
    {
        GameObject player;
        Transform playerTrans;

        public PlayerBaseVo playerBaseVo;

        public void ShowPlayer()
        {
            if (player != null)
            {
                Destroy(player);
            }
            // Starts from the base role for id 1 and the player's sex, then overwrites the body
            // and weapon part ids before loading them.
            RoleVO roleVo = RoleBasicConfig.Instance.GetBasicRoleById(1, playerBaseVo.sex);
            roleVo.bodyUp.basicId = playerBaseVo.Cloth;
            roleVo.bodyUp.loadBasic();
            roleVo.weapon.basicId = playerBaseVo.gunBodyId;
            roleVo.weapon.gunBodyId = playerBaseVo.gunBodyId;
            roleVo.weapon.mufflerId = playerBaseVo.mufflerId;
            roleVo.weapon.cartridgeId = playerBaseVo.cartridgeId;
            roleVo.weapon.buttstockId = playerBaseVo.buttstockId;
            roleVo.weapon.saggingId = playerBaseVo.saggingId;
            roleVo.weapon.finderAdapterId = playerBaseVo.finderAdapterId;
            roleVo.weapon.guardTimberId = playerBaseVo.guardTimberId;

            roleVo.weapon.loadBasic();
            player = RoleUtils.CreateRole(roleVo);
            player.transform.localPosition = Vector3.zero;
            player.transform.localRotation = Quaternion.Euler(Vector3.zero);
            player.tag = "Player";
            // playerTrans must be set here, before SetAnimatorController reads it.
            playerTrans = player.transform;
            // Assigning parent keeps the world pose, so the local position, scale and rotation are
            // set again below.
            playerTrans.parent = transform;
            NGUITools.SetChildLayer(player.transform, LayerType.LayerGUI);
            SetAnimatorController(roleVo.weapon.subtype);
            playerTrans.localPosition = new Vector3(0, -210, -150);
            // The model is scaled by 220 and turned 180 degrees about Y for display in GUI units.
            playerTrans.localScale = Vector3.one * 220;
            playerTrans.Rotate(0, 180, 0);
            playerTrans.FindChild("Shadow(Clone)/Shadow").GetComponent<Projector>().ignoreLayers = (1 << LayerType.LayerGUI | 1 << 18);
        }

        public void SetPlayerTop(float z)
        {
            Vector3 v3 = playerTrans.localPosition;
            v3.z = z;
            playerTrans.localPosition = v3;
        }

        void SetAnimatorController(int subtype)
        {
            string animationName = SceneManager.Instance.WeaponManager.GetAnimationControll(subtype, playerBaseVo.sex);
			Animator anim = playerTrans.GetComponent<Animator>();
            if (anim != null)
            {
                anim.runtimeAnimatorController = ResourcesManager.Instance.InstantiateAnimatorController(animationName);
            }
        }

        public void WearFashion(int id)
        {
        }

        public void ChangeEquip(EquipVO vo)
        {
            if(player==null){
                ShowPlayer();
            }
            vo.sex = playerBaseVo.sex;
            RoleUtils.ChangeRole(vo, player);
            // The GUI layer is applied again so that any objects ChangeRole placed under the model
            // also take it.
            NGUITools.SetChildLayer(player.transform, LayerType.LayerGUI);
        }

        /// <summary>
        /// 旋转玩家模型
        /// </summary>
        /// <param name="delta"></param>
        public void OnDragMove(Vector2 delta)
        {
            // Each unit of horizontal drag turns the model -0.5 degrees about the parent's Y axis,
            // e.g. delta.x 40 turns it 20 degrees the other way. Multiplying on the left applies
            // the turn in parent space.
            playerTrans.localRotation = Quaternion.Euler(0f, delta.x * -0.5f, 0f) * playerTrans.localRotation;
        }
    }
}
