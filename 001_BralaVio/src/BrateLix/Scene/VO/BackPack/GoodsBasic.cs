/*
 * Static definition of one goods type, deserialized with protobuf-net. It holds identity, display,
 * trade and price fields, base and maximum stats, and an optional list of parts. Tag numbers are
 * not contiguous, and other_data, bind and step have no ProtoMember tag, so deserialization leaves
 * them at their initial values. Helper members derive an icon texture, a part lookup, a quality
 * label and an equipment check from these fields.
 */
using System.Collections.Generic;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Goods;
using ProtoBuf;

namespace BrateLix.Scene.VO.BackPack
{
    [ProtoContract]
    public class GoodsBasic
    {
        [ProtoMember(1)]
        public int goods_id;
        [ProtoMember(2)]
        public string goods_name = string.Empty;
        [ProtoMember(3)]
        public int type;
        [ProtoMember(4)]
        public int subtype;
        [ProtoMember(5)]
        public string icon = string.Empty;
        [ProtoMember(6)]
        public int useLevel;
        [ProtoMember(7)]
        public string modelId = string.Empty;
        [ProtoMember(8)]
        public string texture = string.Empty;
        [ProtoMember(9)]
        public string initParts = string.Empty;
        /// <summary>
        /// Untagged, so it stays empty after deserialization.
        /// </summary>
        public string other_data = string.Empty;

        [ProtoMember(17)]
        public int career;
        [ProtoMember(18)]
        public int color;//1绿，2蓝，3金
        [ProtoMember(19)]
        public int baseAttack;
        [ProtoMember(21)]
        public int baseRate;
        [ProtoMember(22)]
        public int baseClip;
        [ProtoMember(23)]
        public int baseDef;
        [ProtoMember(24)]
        public int baseHP;
        [ProtoMember(25)]
        public int reloadSpeed;
        [ProtoMember(26)]
        public int reloadMinSpeed;
        [ProtoMember(28)]
        public string intro = string.Empty;
        [ProtoMember(29)]
        public int trade;
        [ProtoMember(30)]
        public int sell;
        [ProtoMember(31)]
        public int sell_price;
        [ProtoMember(32)]
        public int isdrop;
        [ProtoMember(33)]
        public int price_type;
        [ProtoMember(34)]
        public int price;
        [ProtoMember(35)]
        public int sex;       
        [ProtoMember(36)]
        public int level;
        [ProtoMember(37)]
        public int forza;
        [ProtoMember(38)]
        public int agile;
        [ProtoMember(39)]
        public int wit;
        [ProtoMember(40)]
        public int attrition;
        [ProtoMember(41)]
        public int suitId;
        [ProtoMember(42)]
        public int maxHole;
        [ProtoMember(43)]
        public int maxStren;
        [ProtoMember(44)]
        public int maxQuality;
        [ProtoMember(45)]
        public int maxOverlap;

        /// <summary>
        /// May be null; GetPartById checks for that.
        /// </summary>
        [ProtoMember(46)]
        public List<PartVO> parts;
        [ProtoMember(47)]
        public int sellLPrice;
        [ProtoMember(48)]
        public int sellHPrice;
        [ProtoMember(49)]
        public int baseDodge;
        [ProtoMember(50)]
        public int baseDex;

        [ProtoMember(51)]
        public int baseTenacity;

        	
		[ProtoMember(52)]
        public int baseSpeed;		//攻速
        [ProtoMember(53)]
        public int crit;			//暴击率
        [ProtoMember(54)]
        public int crit_hurt;       //暴击伤害

        [ProtoMember(58)]
        public int power;			//副武器伤害
		[ProtoMember(59)]
        public int handAtt;			//徒手伤害
		[ProtoMember(60)]
        public int tired;			//体力消耗
		[ProtoMember(61)]
        public int penetration;		//穿透能力
		[ProtoMember(62)]
        public int energy;			//精力加成
		[ProtoMember(63)]
        public int PolishProNum;		//光环属性条数
		[ProtoMember(64)]
        public int BKBullet;			//炸弹子弹替换
		[ProtoMember(65)]
        public int WS_S_Time;		//瞄准时间
		[ProtoMember(66)]
        public int WS_N_Time;		//反应时间
		[ProtoMember(67)]
        public float range;			//武器射程
        [ProtoMember(68)]
		public int maxHp;
        [ProtoMember(69)]
		public int maxDef;
        [ProtoMember(70)]
		public int maxHit;
        [ProtoMember(71)]
		public int maxDodge;
        [ProtoMember(72)]
		public int maxCrit;
        [ProtoMember(73)]
		public int maxTen;
        [ProtoMember(74)]
		public int maxAttack;
        
		#region =====================

        /// <summary>
        /// bind and step are untagged and stay 0 after deserialization.
        /// </summary>
        public int bind;
        /// <summary>
        /// 物品所占格的数量
        /// </summary>
        public int step;

        #endregion

        public GoodsBasic()
        {
        }

        /// <summary>
        /// Asks ResourcesManager for the texture named by icon on every call; nothing is cached
        /// here.
        /// </summary>
        public UnityEngine.Texture goodsIcon()
        {
            return ResourcesManager.Instance.LoadGoodsIcon(icon);
        }

        /// <summary>
        /// Scans parts in order and returns the first whose goods_id equals partId; returns null
        /// when parts is null or nothing matches.
        /// </summary>
        public PartVO GetPartById(int partId)
        {
            if (parts != null)
            {
                foreach (PartVO part in parts)
                {
                    if (partId == part.goods_id)
                    {
                        return part;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Maps color to a Chinese colour name: 1 green, 2 blue, 3 gold, and 4 and 5 both white.
        /// Any other value, including 0, gives an empty string.
        /// </summary>
        public string quality
        {
            get
            {
                switch (color)
                {
                    case 1:
                        return "绿色";
                    case 2:
                        return "蓝色";
                    case 3:
                        return "金色";
                    case 4:
                        return "白色";
                    case 5:
                        return "白色";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// True only for type 1, 2, 3, 6, 7 or 8; type 4 or 5, for example, returns false.
        /// </summary>
        public bool isEquip()
        {
            if (type == 1 || type == 2 || type == 3 || type == 6 || type == 7 || type == 8)
            {
                return true;
            }

            return false;
        }
    }
}
