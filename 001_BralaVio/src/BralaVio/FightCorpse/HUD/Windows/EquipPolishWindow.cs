using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 装备改造: the equipment grid (PolishEquipListUI) picks an item, and its info panel offers to
    /// refine it. A refine rolls new refine stats for material (15130 type 1) or cash (type 2); the
    /// roll waits beside the kept stats until btnKeep keeps it (type 3) or a new roll replaces it.
    /// </summary>
    public class EquipPolishWindow : BaseWindow
    {
        public EquipInfoPanel equipInfoPanel;
        public GameObject PolishPanle;
        public UILabel labPolishPro;
        public UILabel labNewPolishPro;
        public GameObject btnPolish1;
        public GameObject btnPolish2;
        public GameObject btnKeep;

        private EquipVO weaponVo;

        public override void OnAwake()
        {
            btnPolish1.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("POLISH_BY_MATERIAL");
            btnPolish2.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("POLISH_BY_CASH");
            btnKeep.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("POLISH_KEEP");
            base.OnAwake();

            btnPolish1.AddComponent<UIEventListener>().onClick = OnPolish;
            btnPolish2.AddComponent<UIEventListener>().onClick = OnPolish;
            btnKeep.AddComponent<UIEventListener>().onClick = OnPolish;
            PolishPanle.SetActive(false);
            equipInfoPanel.gameObject.SetActive(false);
            // Both are removed in OnClose.
            DelegateBagWindow.Instance.AddToSelInBag(OnSelGoods);
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        private void OnSelGoods(EquipVO item)
        {
            weaponVo = item;
            PolishPanle.SetActive(false);
            equipInfoPanel.gameObject.SetActive(true);
            equipInfoPanel.ShowTipMsg(weaponVo, WeaponTip.TYPE_FOR_POLISH);
            equipInfoPanel.OnSelectItemDelegateEvent = OnSelectItem;
        }

        private void OnSelectItem()
        {
            PolishPanle.SetActive(true);
            equipInfoPanel.gameObject.SetActive(false);
            ShowPolishInfo();
        }

        /// <summary>
        /// The kept refine stats and the roll; keeping is offered only while there is a roll.
        /// </summary>
        private void ShowPolishInfo()
        {
            GoodsInfo goodsInfo = GoodsListManage.Instance.getGoodsInfo(weaponVo.id);
            labPolishPro.text = GetPolishString(goodsInfo.polishPro);
            labNewPolishPro.text = GetPolishString(goodsInfo.newPolishPro);
            btnKeep.SetActive(!string.IsNullOrEmpty(goodsInfo.newPolishPro));
        }

        /// <summary>
        /// "attack|10,hit|5" as one "name +value" a line.
        /// </summary>
        private string GetPolishString(string polishPro)
        {
            string str = string.Empty;
            if (!string.IsNullOrEmpty(polishPro))
            {
                foreach (string pro in polishPro.Split(','))
                {
                    string[] idAndValue = pro.Split('|');
                    EquipPropertyVo vo = GoodsListManage.Instance.getEquipProperty(idAndValue[0]);
                    str += (vo != null ? vo.CNName : idAndValue[0]) + " +" + idAndValue[1] + "\n";
                }
            }
            return str;
        }

        /// <summary>
        /// btnPolish1 pays with material (type 1), btnPolish2 with cash (type 2), and btnKeep keeps
        /// the roll (type 3).
        /// </summary>
        private void OnPolish(GameObject go)
        {
            CCMD15130 cmd = new CCMD15130();
            cmd.gid = weaponVo.id;
            switch (go.name)
            {
                case "btnPolish1":
                    cmd.type = 1;
                    break;
                case "btnPolish2":
                    cmd.type = 2;
                    break;
                case "btnKeep":
                    cmd.type = 3;
                    break;
            }
            SendDataToServer(CMD.CMD_15130, cmd);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == CMD.CMD_15130)
            {
                ShowPolishInfo();
            }
        }

        public override void OnClose(GameObject button)
        {
            DelegateBagWindow.Instance.RemoveInSelInBag(OnSelGoods);
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
