using System.Collections.Generic;
using System.Reflection;
using System.Text;
using ProtoBuf;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Common;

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
        public int maxExp;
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
        public int def;
        public int hp;
        // 技能: the player's skill the goods carry
        public List<SkillVo> skillList = new List<SkillVo>();
        // 角色形象: the parts of the gun and the sex the look is for
        public int gunBodyId;
        public int mufflerId;
        public int cartridgeId;
        public int buttstockId;
        public int saggingId;
        public int finderAdapterId;
        public int guardTimberId;
        public int sex;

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

        /// <summary>
        /// Type, subtype and name from the catalogue entry of basicId; an id the catalogue does not
        /// hold leaves them as they are.
        /// </summary>
        public void loadBasic()
        {
            if (basic != null)
            {
                type = basic.type;
                subtype = basic.subtype;
                name = basic.goods_name;
            }
        }

        public void initProperties(GoodsInfo goodsInfo)
        {
            type = goodsInfo.type;
            subtype = goodsInfo.subtype;
            def = goodsInfo.def;
            hp = goodsInfo.hp;
            skillList.Clear();
            SkillVo skillVo = SkillManager.Instance.GetPlayerSkillById(goodsInfo.skillId);
            if (skillVo != null)
            {
                skillList.Add(skillVo);
            }
            num = goodsInfo.num;
            level = goodsInfo.level;
            star = goodsInfo.star;
            quality = goodsInfo.quality;
            location = goodsInfo.location;
            stren_num = goodsInfo.stren_num;
            exp = goodsInfo.exp;
            maxExp = goodsInfo.max_exp;
            attack = goodsInfo.attack;
            hit = goodsInfo.hit;
            crit = goodsInfo.crit;
            crit_hurt = goodsInfo.crit_hurt;
            bullet_num = goodsInfo.bullet_num;
            penetration = goodsInfo.penetration;
            randPro = goodsInfo.randPro;
            // holes is "pid|pid|pid|pid", 0 for an empty hole; a weapon that never had a part has
            // none.
            string[] holeIds = string.IsNullOrEmpty(goodsInfo.holes) ? new string[0] : goodsInfo.holes.Split('|');
            for (int i = 0; i < holes.Length; i++)
            {
                holes[i] = i < holeIds.Length ? GoodsListManage.Instance.getGoodsInfo(int.Parse(holeIds[i])) : null;
            }
        }

        // 可强化: the catalogue gives the goods a strengthen limit
        public bool CanStren()
        {
            return basic != null && basic.maxStren > 0;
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
            return type == (int)GoodsListManage.GOODS_TYPE.WEAPON;
        }

        // 穿戴的: guns, armour and fashion
        public bool isEquip()
        {
            return type == 1 || type == 2 || (type >= 5 && type <= 8);
        }

        public bool isMaterial()
        {
            return type == (int)GoodsListManage.GOODS_TYPE.NORMAL;
        }

        // 药品 (the energy pack's subtype of the materials)
        public bool isMedicinal()
        {
            return type == (int)GoodsListManage.GOODS_TYPE.NORMAL && subtype == 8;
        }

        // 防具: head, cloth, pants and shoes
        public bool isDefEquip()
        {
            return type == 2 || (type >= 6 && type <= 8);
        }

        // 时装
        public bool isFasion()
        {
            return type == 5;
        }

        // 枪的配件
        public bool isPart()
        {
            return type == (int)GoodsListManage.GOODS_TYPE.XPART;
        }

        /// <summary>
        /// The catalogue's name of the goods, or name when the catalogue does not hold it.
        /// </summary>
        public string NameString
        {
            get { return basic != null ? basic.goods_name : name; }
        }

        public string QualityString
        {
            get { return EquipManager.Instance.GetQualityName(quality); }
        }

        /// <summary>
        /// The stats above 0, one "name : value" a line.
        /// </summary>
        public string getProperyString()
        {
            StringBuilder builder = new StringBuilder();
            append(builder, "LABEL21", attack);
            append(builder, "LABEL22", hp);
            append(builder, "LABEL23", def);
            append(builder, "LABEL24", hit);
            append(builder, "LABEL26", crit);
            append(builder, "LABEL28", penetration);
            append(builder, "LABEL30", bullet_num);
            append(builder, "LABEL32", crit_hurt);
            return builder.ToString();
        }

        private void append(StringBuilder builder, string key, int value)
        {
            if (value > 0)
            {
                builder.Append(LanguageManager.Instance.GetValueByKey(key));
                builder.Append(" : ");
                builder.Append(value);
                builder.Append("\n");
            }
        }
    }
}
