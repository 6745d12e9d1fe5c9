using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Utils;

namespace BrateLix.Scene.BackPack
{
    /// <summary>
    /// 背包管理: keeps the player's goods (GoodsListManage.GoodsList) as the server's replies change
    /// them, and puts equipment on and off (15030).
    /// </summary>
    public class BagPackManager : BaseManager
    {
        private static BagPackManager _instance;

        /// <summary>
        /// 物品列表刷新 after every goods update.
        /// </summary>
        public DelegateEvent OnRefreshGoodsList;

        /// <summary>
        /// 穿脱装备返回
        /// </summary>
        public DelegateEvent OnEquipGoodsCallBack;

        public static BagPackManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BagPackManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The 15030 reply lists no goods: the worn one and the one it swapped out change place
        /// here.
        /// </summary>
        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == CMD.CMD_15030)
            {
                SCMD15030 reply = (SCMD15030)data;
                SetLocation(reply.oldId, GoodsListManage.IN_BACKPACK);
                SetLocation(reply.id, reply.type == 1 ? GoodsLocation.Equiping : GoodsListManage.IN_BACKPACK);
                if (OnRefreshGoodsList != null)
                {
                    OnRefreshGoodsList();
                }
                if (OnEquipGoodsCallBack != null)
                {
                    OnEquipGoodsCallBack();
                }
            }
        }

        private void SetLocation(int id, int location)
        {
            GoodsInfo goodsInfo = GoodsListManage.Instance.getGoodsInfo(id);
            if (goodsInfo != null)
            {
                goodsInfo.location = location;
            }
        }

        /// <summary>
        /// Each goods replaces the one with its id; goods with none left are taken out.
        /// </summary>
        public void UpdateGoodsInfo(List<GoodsInfo> list)
        {
            Dictionary<int, GoodsInfo> goodsList = GoodsListManage.Instance.GoodsList;
            foreach (GoodsInfo goodsInfo in list)
            {
                if (goodsInfo.num > 0)
                {
                    goodsList[goodsInfo.id] = goodsInfo;
                }
                else
                {
                    goodsList.Remove(goodsInfo.id);
                }
            }
            if (OnRefreshGoodsList != null)
            {
                OnRefreshGoodsList();
            }
        }

        //穿装备
        public void EquipGoods(int id)
        {
            SendEquip(id, 1);
        }

        //脱装备
        public void UnEquipGoods(int id)
        {
            SendEquip(id, 0);
        }

        private void SendEquip(int id, int equip)
        {
            CCMD15030 cmd = new CCMD15030();
            cmd.gid = id;
            cmd.equip = equip;
            SendDataToServer(CMD.CMD_15030, cmd);
        }
    }
}
