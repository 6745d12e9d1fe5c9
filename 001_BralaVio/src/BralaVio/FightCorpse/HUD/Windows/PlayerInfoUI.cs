using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// The player panel of the bag, shop and arena windows: name, level and fighting values in the
    /// labels of the same names under it, the worn goods in the WeaponItem cells under equipBox,
    /// its button (btnChange), which turns the bag to the player's values and back, and the role
    /// preview (the RehandlingPlayer of player), turned by a drag. A click on a worn item goes to
    /// DelegateBagWindow's on-body event.
    /// </summary>
    public class PlayerInfoUI : MonoBehaviour
    {
        private RehandlingPlayer rehandlingPlayer;

        void Awake()
        {
            Transform btnChange = transform.FindChild("btnChange");
            if (btnChange != null)
            {
                btnChange.gameObject.AddComponent<UIEventListener>().onClick = OnChangeType;
            }
            Transform player = transform.FindChild("player");
            if (player != null)
            {
                rehandlingPlayer = player.GetComponent<RehandlingPlayer>();
                player.gameObject.AddComponent<UIEventListener>().onDrag = OnDragPlayer;
            }
        }

        public void ReFreshData(PlayerBaseVo vo)
        {
            SetText("labName", vo.name);
            SetText("labLevel", "Lv" + vo.level);
            SetText("labAttack", vo.attack.ToString());
            SetText("labHp", vo.maxHp.ToString());
            SetText("labDef", vo.def.ToString());
            ShowEquipList();
            if (rehandlingPlayer != null)
            {
                rehandlingPlayer.playerBaseVo = vo;
                rehandlingPlayer.ShowPlayer();
            }
        }

        public void ShowBtnTxt(string txt)
        {
            SetText("btnChange/Label", txt);
        }

        /// <summary>
        /// The goods changed or were put on or off: the values may have changed with them.
        /// </summary>
        public void ShowPlayerEquip()
        {
            ReFreshData(RoleManager.Instance.roleBaseInfo);
        }

        public void OnEquipGoodsCallBack()
        {
            ReFreshData(RoleManager.Instance.roleBaseInfo);
        }

        public void Dispose()
        {
            Destroy(this);
        }

        /// <summary>
        /// The worn goods, weapon first, one a cell; the cells left over are emptied.
        /// </summary>
        private void ShowEquipList()
        {
            Transform equipBox = transform.FindChild("equipBox");
            if (equipBox == null)
            {
                return;
            }
            List<GoodsInfo> list = new List<GoodsInfo>(GoodsListManage.Instance.CurEquipGoodsList.Values);
            list.Sort((a, b) => a.type - b.type);
            for (int i = 0; i < equipBox.childCount; i++)
            {
                WeaponItem item = equipBox.GetChild(i).GetComponent<WeaponItem>();
                EquipVO vo = i < list.Count ? EquipManager.Instance.GetEquipByGoodsInfo(list[i]) : null;
                item.SetData(vo);
                item.ClickItemDelegateEvent = DelegateBagWindow.Instance.RunSelOnBody;
            }
        }

        private void OnDragPlayer(GameObject go, Vector2 delta)
        {
            rehandlingPlayer.OnDragMove(delta);
        }

        private void OnChangeType(GameObject button)
        {
            DelegateBagWindow.Instance.RunChangeType();
        }

        private void SetText(string path, string text)
        {
            Transform t = transform.FindChild(path);
            if (t != null)
            {
                t.GetComponent<UILabel>().text = text;
            }
        }
    }
}
