using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.TuJian;

namespace BrateLix.Scene.BackPack
{
    /// <summary>
    /// The item catalogue and the collection awards loaded by InitData, and the player's goods.
    /// </summary>
    public class GoodsListManage
    {
        /// <summary>
        /// GoodsInfo.type of the goods: 1 gun, 2 head, 3 gun part, 4 material, 6 cloth, 7 pants, 8 shoes.
        /// </summary>
        public enum GOODS_TYPE
        {
            WEAPON = 1,
            EQUIP = 2,
            XPART = 3,
            NORMAL = 4,
            CHARIOT = 6,
            RING = 7,
            WING = 8,
        }

        public enum NORMAL_SUBTYPE
        {
            OTHER = 0,
        }

        // 物品位置: 背包 / 装备中 (the local server's IN_BACKPACK and ON_EQUIP)
        public const int IN_BACKPACK = 4;
        private const int ON_EQUIP = 1;

        private static GoodsListManage _instance;

        public static GoodsListManage Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GoodsListManage();
                }
                return _instance;
            }
        }

        // 物品配置表[goods_id：GoodsBasic]
        private Dictionary<int, GoodsBasic> _basicDic = new Dictionary<int, GoodsBasic>();
        // 图鉴奖励[goods_id_star：TuJianVO]
        private Dictionary<string, TuJianVO> _tuJianDic = new Dictionary<string, TuJianVO>();
        // 装备属性[Name：EquipPropertyVo]
        private Dictionary<string, EquipPropertyVo> _propertyDic = new Dictionary<string, EquipPropertyVo>();
        // 玩家的物品[id：GoodsInfo]
        private Dictionary<int, GoodsInfo> _goodsList = new Dictionary<int, GoodsInfo>();
        // 训练中的物品
        private List<TrainGoodsVO> _trainGoodsList = new List<TrainGoodsVO>();

        /// <summary>
        /// Each table is replaced whole; a file that fails to load stops the ones after it.
        /// </summary>
        public void InitData()
        {
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("goodsBasic.txt"))
            {
                _basicDic = Serializer.Deserialize<Dictionary<int, GoodsBasic>>(stream);
                stream.Close();
                stream.Dispose();
            }
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("tujian.txt"))
            {
                _tuJianDic = Serializer.Deserialize<Dictionary<string, TuJianVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("equipProperty.txt"))
            {
                _propertyDic = Serializer.Deserialize<Dictionary<string, EquipPropertyVo>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public Dictionary<int, GoodsInfo> GoodsList
        {
            get { return _goodsList; }
        }

        /// <summary>
        /// Null for an id the catalogue does not hold.
        /// </summary>
        public GoodsBasic getBasicGood(int goods_id)
        {
            if (_basicDic.ContainsKey(goods_id))
            {
                return _basicDic[goods_id];
            }
            return null;
        }

        /// <summary>
        /// The stat named name (attack, hit, ...), null for a name the table does not hold.
        /// </summary>
        public EquipPropertyVo getEquipProperty(string name)
        {
            if (_propertyDic.ContainsKey(name))
            {
                return _propertyDic[name];
            }
            return null;
        }

        // 图鉴奖励表, each gun's five stars one after another
        public Dictionary<string, TuJianVO> TuJianVODic
        {
            get { return _tuJianDic; }
        }

        public TuJianVO GetTuJianVO(string key)
        {
            if (_tuJianDic.ContainsKey(key))
            {
                return _tuJianDic[key];
            }
            return null;
        }

        public GoodsInfo getGoodsInfo(int id)
        {
            if (_goodsList.ContainsKey(id))
            {
                return _goodsList[id];
            }
            return null;
        }

        //玩家的武器(类型1)
        public List<GoodsInfo> getWeaponGoodsArr()
        {
            List<GoodsInfo> list = new List<GoodsInfo>();
            foreach (GoodsInfo goodsInfo in _goodsList.Values)
            {
                if (goodsInfo.type == (int)GOODS_TYPE.WEAPON)
                {
                    list.Add(goodsInfo);
                }
            }
            return list;
        }

        /// <summary>
        /// The player's state of each collection award a reply lists.
        /// </summary>
        public void UpdateTuJian(List<TuJianVO> list)
        {
            foreach (TuJianVO vo in list)
            {
                TuJianVO tuJianVO = GetTuJianVO(vo.goods_id + "_" + vo.star);
                if (tuJianVO != null)
                {
                    tuJianVO.status = vo.status;
                }
            }
        }

        public void updateTrainGoods(List<TrainGoodsVO> list)
        {
            _trainGoodsList = list;
        }

        // 背包中的物品
        public Dictionary<int, GoodsInfo> BackPackGoodsList
        {
            get { return GetGoodsByLocation(IN_BACKPACK); }
        }

        // 装备中的物品
        public Dictionary<int, GoodsInfo> CurEquipGoodsList
        {
            get { return GetGoodsByLocation(ON_EQUIP); }
        }

        private Dictionary<int, GoodsInfo> GetGoodsByLocation(int location)
        {
            Dictionary<int, GoodsInfo> dic = new Dictionary<int, GoodsInfo>();
            foreach (GoodsInfo goodsInfo in _goodsList.Values)
            {
                if (goodsInfo.location == location)
                {
                    dic.Add(goodsInfo.id, goodsInfo);
                }
            }
            return dic;
        }

        /// <summary>
        /// The player's goods of a type (and subtype, when it is not negative) in the backpack.
        /// </summary>
        public List<GoodsInfo> GetGoodsIds(int type, int subtype)
        {
            List<GoodsInfo> list = new List<GoodsInfo>();
            foreach (GoodsInfo goodsInfo in BackPackGoodsList.Values)
            {
                if (goodsInfo.type == type && (subtype < 0 || goodsInfo.subtype == subtype))
                {
                    list.Add(goodsInfo);
                }
            }
            return list;
        }

        /// <summary>
        /// The player's stack of the goods goods_id, or null.
        /// </summary>
        public GoodsInfo getOneTypeGoods(int goods_id)
        {
            foreach (GoodsInfo goodsInfo in _goodsList.Values)
            {
                if (goodsInfo.goods_id == goods_id)
                {
                    return goodsInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// One of the goods goods_id as the catalogue describes it, not one the player has (id 0).
        /// </summary>
        public GoodsInfo MakeGoodsInfoByTypeId(int goods_id)
        {
            GoodsInfo goodsInfo = new GoodsInfo();
            goodsInfo.goods_id = goods_id;
            goodsInfo.num = 1;
            GoodsBasic basic = getBasicGood(goods_id);
            if (basic != null)
            {
                goodsInfo.name = basic.goods_name;
                goodsInfo.type = basic.type;
                goodsInfo.subtype = basic.subtype;
            }
            return goodsInfo;
        }
    }
}
