using System.Reflection;
using ProtoBuf;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// An item as the equipment views show it: basicId is the catalogue id, id the player's goods
    /// id. Only basicId is stored in a table (the role weapons of roleBasic.txt).
    /// </summary>
    [ProtoContract]
    public class EquipVO
    {
        public int id;
        [ProtoMember(1)]
        public int basicId;
        public int type;
        public int subtype;
        public string name = string.Empty;

        public int num;
        public int level;
        public int star;
        public int quality;
        public int location;
        public int stren_num;
        public int exp;
        public int attack;
        public int hit;
        public int crit;
        public int crit_hurt;
        public int bullet_num;
        public int penetration;
        public string randPro = string.Empty;
        // 枪的孔: the number open and the parts in them
        public int hole_num;
        public GoodsInfo[] holes = new GoodsInfo[4];

        /// <summary>
        /// The catalogue entry of basicId, null for an id the catalogue does not hold.
        /// </summary>
        public GoodsBasic basic
        {
            get { return GoodsListManage.Instance.getBasicGood(basicId); }
        }

        /// <summary>
        /// Fills the fields from the player's goods of this id; an id not in the goods list leaves
        /// them as they are.
        /// </summary>
        public void initProperties()
        {
            GoodsInfo goodsInfo = GoodsListManage.Instance.getGoodsInfo(id);
            if (goodsInfo != null)
            {
                initProperties(goodsInfo);
            }
        }

        public void initProperties(GoodsInfo goodsInfo)
        {
            num = goodsInfo.num;
            level = goodsInfo.level;
            star = goodsInfo.star;
            quality = goodsInfo.quality;
            location = goodsInfo.location;
            stren_num = goodsInfo.stren_num;
            exp = goodsInfo.exp;
            attack = goodsInfo.attack;
            hit = goodsInfo.hit;
            crit = goodsInfo.crit;
            crit_hurt = goodsInfo.crit_hurt;
            bullet_num = goodsInfo.bullet_num;
            penetration = goodsInfo.penetration;
            randPro = goodsInfo.randPro;
        }

        /// <summary>
        /// The stat of the player's goods named as the server names it (attack, hit, def, ...); 0
        /// for an id not in the goods list or a name the goods do not have.
        /// </summary>
        public float GetPropertyValue(string name)
        {
            GoodsInfo goodsInfo = GoodsListManage.Instance.getGoodsInfo(id);
            FieldInfo field = typeof(GoodsInfo).GetField(name);
            if (goodsInfo == null || field == null || field.FieldType != typeof(int))
            {
                return 0;
            }
            return (int)field.GetValue(goodsInfo);
        }

        public bool isWeapon()
        {
            return type == 1;
        }

        // 穿戴的: guns, armour and fashion
        public bool isEquip()
        {
            return type == 1 || type == 2 || (type >= 5 && type <= 8);
        }

        public bool isMaterial()
        {
            return type == 4;
        }

        // 药品 (the energy pack's subtype of the materials)
        public bool isMedicinal()
        {
            return type == 4 && subtype == 8;
        }
    }
}
