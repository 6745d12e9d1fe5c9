using UnityEngine;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Player;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// The player panel of the bag, shop and arena windows: name, level and fighting values in the
    /// labels of the same names under it, and the text of its button (btnChange/Label).
    /// </summary>
    public class PlayerInfoUI : MonoBehaviour
    {
        public void ReFreshData(PlayerBaseVo vo)
        {
            SetText("labName", vo.name);
            SetText("labLevel", "Lv" + vo.level);
            SetText("labAttack", vo.attack.ToString());
            SetText("labHp", vo.maxHp.ToString());
            SetText("labDef", vo.def.ToString());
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
