/*
 * ShopManager is a singleton that loads three protobuf tables, "shop.txt", "cashshop.txt" and
 * "libao.txt", into dictionaries keyed by int id. It exposes two of them as read-only properties
 * and opens LiBao windows filled from the third. InitData must run before any lookup, because the
 * dictionaries are null until it does. getShopGoods sends a request with command 15018.
 */
using System.Collections.Generic;
using ProtoBuf;
using BralaVio.FightCorpse.VO.LiBao;
using BrateLix.LocalData;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Scene.VO.BackPack;
using BrateLix;
using BralaVio.FightCorpse.HUD.Windows;

namespace BrateLix.Scene.Shop
{
    public class ShopManager : BaseManager
    {
        /// <summary>
        /// A public static field that is created when the type is first used. Unlike a readonly
        /// field, it can be reassigned.
        /// </summary>
        public static ShopManager Instance = new ShopManager();

        public List<ShopGoodsVo> shopGoodsList = new List<ShopGoodsVo>();
        public List<CashShopVO> cashShopList = new List<CashShopVO>();

        private Dictionary<int, ShopGoodsVo> _shopGoodsVoDic;

        private Dictionary<int, CashShopVO> _cashShopVODic;

        private Dictionary<int, LiBaoVO> _liBaoVODic;

        #region 接受服务器返回数据

        /// <summary>
        /// 接受服务器返回数据
        /// </summary>
        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 15018:
                    break;
            }
        }
        #endregion

        public void InitData()
        {
            using (var stream = LocalData.LocalDataManager.Instance.LoadProtoBufFile("shop.txt"))
            {
                // Each call to InitData replaces all three dictionaries instead of merging into
                // them.
                _shopGoodsVoDic = ProtoBuf.Serializer.Deserialize<Dictionary<int, ShopGoodsVo>>(stream);
                stream.Close();
                stream.Dispose();
            }


            using (var stream = LocalData.LocalDataManager.Instance.LoadProtoBufFile("cashshop.txt"))
            {
                _cashShopVODic = ProtoBuf.Serializer.Deserialize<Dictionary<int, CashShopVO>>(stream);
                stream.Close();
                stream.Dispose();
            }


            using (var stream = LocalData.LocalDataManager.Instance.LoadProtoBufFile("libao.txt"))
            {
                _liBaoVODic = ProtoBuf.Serializer.Deserialize<Dictionary<int, LiBaoVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public Dictionary<int, ShopGoodsVo> ShopGoodsVoDic
        {
            get { return _shopGoodsVoDic; }
        }

        public Dictionary<int, CashShopVO> CashShopVODic
        {
            get { return _cashShopVODic; }
        }

        #region 服务器请求


        public void getShopGoods()
        {
            CCMD15018 data = new CCMD15018();
            SendDataToServer(15018, data);
        }

        #endregion

        public LiBaoVO GetLiBaoVO(int id)
        {
            // Throws if InitData has not run, since _liBaoVODic is still null. An unknown id
            // returns null.
            if (_liBaoVODic.ContainsKey(id))
            {
                return _liBaoVODic[id];
            }
            return null;
        }

        public void ShowLiBaoWin(int id, string name)
        {
            // Needs a current scene, and the window opened under this name must carry a
            // LiBaoBaseWin component.
            LiBaoBaseWin win = SceneManager.Instance.CurrentSence.ShowWindow(name).GetComponent<LiBaoBaseWin>();

            var vo = GetLiBaoVO(id);

            // For an unknown id, the window receives null.
            win.SetData(vo);

        }
    }

}
