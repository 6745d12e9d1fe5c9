/*
 * Holds the equipment, weapon, material, drop and player-level configuration tables in one lazily
 * created shared instance, and turns goods records into EquipVO objects. InitData fills each table
 * by deserializing a protobuf file from LocalDataManager into the matching field. It then reads
 * the quality names from LanguageManager, so LanguageManager.InitData must run first. Each getter
 * is a keyed lookup that returns null on a missing key, or 0 for the unload cost. Tables without a
 * field initializer stay null until InitData, so their getters throw before it. GetEquipList and
 * GetWeapoinList both refill and return the same _equipList instance.
 */
using System.Collections.Generic;
using System.IO;
using BrateLix.Local.DB;
using BrateLix.LocalData;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Material;
using BralaVio.FightCorpse.VO.Player;

namespace BralaVio.FightCorpse.Common
{
	public class EquipManager
	{
		/// <summary>
		/// Filled at the end of InitData by splitting the QUALITY_NAME text on commas;
		/// GetQualityName indexes it with quality minus one.
		/// </summary>
		private string[] qualityNameList;

		public static int MAX_STRAN_LEVEL = 100;
		/// <summary>
		/// Overwritten on every read of weaponType with the basic record of the current gun body,
		/// so it only reflects the latest read.
		/// </summary>
		private GoodsBasic _basic;
		/// <summary>
		/// Created in InitData and then reused: both list builders clear and refill this one
		/// instance, so a list returned earlier changes under its holder on the next call.
		/// </summary>
		private List<EquipVO> _equipList;
		// 武器模块等级与经验[id：目标等级，value：EQUIP_LEVEL]
		private Dictionary<int, List<EquipLevelVO>> _dictLvl;

		// 武器洞路径[id：目标洞数，value：WEAPON_HOLE	]
		private Dictionary<int, EquipHoleVO> _dictweaponHole = new Dictionary<int, EquipHoleVO>();
		// 武器模块等级与经验[subType_level：EQUIP_LEVEL]
		private Dictionary<string, StrengthVO> _dictStrengthVO;
		// 武器模块中品质与等级的对应经验值[subType_quality_level：EQUIP_STRENGTH_STAR]
		private Dictionary<string, StrengthStarVO> _dictStrgStar;
		// 武器强化	[subType_level：EQUIP_TRAIN]
		private Dictionary<string, EquipTrainVO> _dictTrain;
		// 武器打磨[subType_level：EQUIP_POLISH]
		private Dictionary<string, EquipPolishVO> _dictpolish;
		// 武器打磨星级
		private Dictionary<string, EquipPolishStarVO> _dictpolishStar;
		// 卸下宝石的价格
		private Dictionary<int, WeaponPartUnloadVO> _dictweaponUnloadCost = new Dictionary<int, WeaponPartUnloadVO>();
		// 武器升阶提升的自由点数[武器ID，对象]
		private Dictionary<int, UpPowerAndLevelVO> _dictUpPowerAndLevelVO = new Dictionary<int, UpPowerAndLevelVO>();
		// 武器id对应过期的每分钟时间
		private Dictionary<int, WeaponAndExpVO> _dictWeaponAndExpVO = new Dictionary<int, WeaponAndExpVO>();
		// 材料id对应合成材料对象
		private Dictionary<int, MaterialComposeVO> _dictMaterialComposeVO = new Dictionary<int, MaterialComposeVO>();
		// 材料对应合成列表
		private List<MaterialComposeListVO> _dictMaterialComposeListVO = new List<MaterialComposeListVO>();
		// id对应星级信息
		private Dictionary<string, EquiStarVO> _dictEquiStarVO = new Dictionary<string, EquiStarVO>();
		// 装备层数对应的提升得属性类型和数值
		private Dictionary<string, EquipUpStarProVO> _dictEquipUpStarProVO = new Dictionary<string, EquipUpStarProVO>();
		// 玩家升级需要的经验
		private Dictionary<int, PlayerLevelVO> _dictPlayerLevelVO = new Dictionary<int, PlayerLevelVO>();
		// 掉落装备随机配置(key: dropId_subType)
		private Dictionary<string, DropEquipConfigVO> dropEquipConfigVODict = new Dictionary<string, DropEquipConfigVO>();
		// 掉落随机装备属性值配置(key: rate_subType)
		private Dictionary<string, DropEquipProValueVO> dropEquipProValueVODict = new Dictionary<string, DropEquipProValueVO>();
		// 部位属性随机范围
		private Dictionary<string, EquipPolishPropertiesVO> polishPropertiesVOdict = new Dictionary<string, EquipPolishPropertiesVO>();
		// 可分解装备配置
		private Dictionary<string, DeComposeEquipVO> deComposeEquipVOdict = new Dictionary<string, DeComposeEquipVO>();

		/// <summary>
		/// Created on the first read of Instance; construction loads nothing, so every table stays
		/// empty or null until InitData is called.
		/// </summary>
		private static EquipManager _instance;

		public static EquipManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new EquipManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// 获取可分解装备配置
		/// </summary>
		public DeComposeEquipVO GetDeComposeEquipVO(string key)
		{
			if (deComposeEquipVOdict.ContainsKey(key))
			{
				return deComposeEquipVOdict[key];
			}
			return null;
		}
		/// <summary>
		/// 获取装备部位的属性随机范围
		/// </summary>
		public EquipPolishPropertiesVO GetEquipPolishPropertiesVO(string key)
		{
			if (polishPropertiesVOdict.ContainsKey(key))
			{
				return polishPropertiesVOdict[key];
			}
			return null;
		}

		// 获取人物升级需要获得经验

		public MPlayerLevelAndExp GetMPlayerLevelAndExp( int level){
			// Reads playerLevelAndExpDic, loaded from palyerlevelexp.txt, which is a separate
			// table from the _dictPlayerLevelVO that GetPlayerLevelVO reads from
			// PlayerLevelAndExp.txt; it is null until InitData, so calling earlier throws.
			if (playerLevelAndExpDic.ContainsKey(level))
			{
				return playerLevelAndExpDic[level];
			}
			return null;
		}

		/// <summary>
		/// 获取装备星级相关信息
		/// </summary>
		public EquiStarVO GetEquiStarVO(string key)
		{
			if (_dictEquiStarVO.ContainsKey(key))
			{
				return _dictEquiStarVO[key];
			}
			return null;
		}
		/// <summary>
		/// 获取人物等级经验信息
		/// </summary>
		public PlayerLevelVO GetPlayerLevelVO(int level)
		{
			if (_dictPlayerLevelVO.ContainsKey(level))
			{
				return _dictPlayerLevelVO[level];
			}
			return null;
		}

		/// <summary>
		/// 获取提层的属性类型和属性值
		/// </summary>
		public EquipUpStarProVO GetEquipUpStarProVO(string key)
		{
			if (_dictEquipUpStarProVO.ContainsKey(key))
			{
				return _dictEquipUpStarProVO[key];
			}
			return null;
		}
		/// <summary>
		/// 获取武器过期时间 (分钟)
		/// </summary>
		public WeaponAndExpVO GetWeaponAndExpVO(int level)
		{
			if (_dictWeaponAndExpVO.ContainsKey(level))
			{
				return _dictWeaponAndExpVO[level];
			}
			return null;
		}

		/// <summary>
		/// 获取材料对应的合成列表
		/// </summary>
		public MaterialComposeVO GetMaterialComposeVO(int goods_id)
		{
			if (_dictMaterialComposeVO.ContainsKey(goods_id))
			{
				return _dictMaterialComposeVO[goods_id];
			}
			return null;
		}

		/// <summary>
		/// Returns the live list rather than a copy, so a caller's changes are seen everywhere;
		/// InitData replaces the field, so a reference taken before it still points at the empty
		/// initial list.
		/// </summary>
		public List<MaterialComposeListVO> MaterialComposeListVO
		{
			get { return _dictMaterialComposeListVO; }
		}

		/// <summary>
		/// 获取武器升阶提升的自由点数
		/// </summary>
		public UpPowerAndLevelVO GetUpPowerAndLevelVO(int level)
		{
			if (_dictUpPowerAndLevelVO.ContainsKey(level))
			{
				return _dictUpPowerAndLevelVO[level];
			}
			return null;
		}

		/// <summary>
		/// 获取卸下宝石的价格
		/// </summary>
		public int GetWeaponUnloadCost(int star)
		{
			// The key is a star count and the result is the gold of that row; a missing star
			// yields 0, the same value as a row whose gold is 0.
			if (_dictweaponUnloadCost.ContainsKey(star))
			{
				return _dictweaponUnloadCost[star].gold;
			}
			return 0;
		}

		/// <summary>
		/// 武器模块等级与经验(通过洞的数量)
		/// </summary>
		public EquipHoleVO GetEquipHoleVO(int holeNum)
		{
			if (_dictweaponHole.ContainsKey(holeNum))
			{
				return _dictweaponHole[holeNum];
			}
			return null;
		}

		/// <summary>
		/// 武器模块等级与经验(subType_level)
		/// </summary>
		public StrengthVO GetStrengthVO(string key)
		{
			// The key joins subtype and level into one string as the field comment describes; a
			// key built in a different order or with another separator just misses and returns
			// null.
			if (_dictStrengthVO.ContainsKey(key))
			{
				return _dictStrengthVO[key];
			}
			return null;
		}

		/// <summary>
		/// 武器模块中品质与等级的对应经验值(subType_quality_level)
		/// </summary>
		public StrengthStarVO GetStrengthStarVO(string key)
		{
			if (_dictStrgStar.ContainsKey(key))
			{
				return _dictStrgStar[key];
			}
			return null;
		}


		/// <summary>
		/// 武器强化(subType_level)
		/// </summary>
		public EquipTrainVO GetTrainVO(string key)
		{
			if (_dictTrain.ContainsKey(key))
			{
				return _dictTrain[key];
			}
			return null;
		}
		/// <summary>
		/// //武器模块等级与经验(subType)
		/// </summary>
		public List<EquipLevelVO> GetLevelVOList(int subType)
		{
			if (_dictLvl.ContainsKey(subType))
			{
				return _dictLvl[subType];
			}
			return null;
		}

		/// <summary>
		/// 获取武器打磨星级
		/// </summary>
		public EquipPolishStarVO GetEquipPolishStar(string key)
		{
			if (_dictpolishStar.ContainsKey(key))
			{
				return _dictpolishStar[key];
			}
			return null;
		}

		/// <summary>
		/// 武器打磨(subType_quality_level)
		/// </summary>
		public EquipPolishVO GetEquipPolish(string key)
		{
			if (_dictpolish.ContainsKey(key))
			{
				return _dictpolish[key];
			}
			return null;
		}


		/// <summary>
		/// 武器模块等级
		/// </summary>
		public EquipLevelVO GetLevelVO(int subType, int level)
		{
			// Fetches the subType list, then scans it linearly for the entry whose id equals the
			// requested level, so the list need not be sorted or contiguous; the list is also left
			// in _levelVOs. A missing subType or level returns null.
			_levelVOs = GetLevelVOList(subType);
			if (_levelVOs != null)
			{
				for (int i = 0,n = _levelVOs.Count; i < n; i++)
				{
					EquipLevelVO _el = _levelVOs[i];
					if (_el.id == level)
					{
						return _el;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// get equipment's data with a list
		/// </summary>
		public List<EquipVO> GetEquipList()
		{
			EquipVO equipVO = null;
			// The shared list is cleared first, so each call returns five blank entries.
			_equipList.Clear();
			for (int i = 0; i < 5; i++)
			{
				equipVO = new EquipVO();
				_equipList.Add(equipVO);
			}
			return _equipList;
		}

		private List<EquipLevelVO> _levelVOs;

		/// <summary>
		/// Rebuilds _equipList from the weapon goods that GoodsListManage reports, one EquipVO per
		/// entry, with only id and subtype copied before initProperties runs; an empty goods list
		/// yields an empty list.
		/// </summary>
		public List<EquipVO> GetWeapoinList()
		{
			_equipList.Clear();
			EquipVO equipVO = null;
			List<GoodsInfo> goodsList = GoodsListManage.Instance.getWeaponGoodsArr();
			GoodsInfo goodsInfo = null;

			for(int i = 0, n = goodsList.Count; i < n; i++)
			{
				goodsInfo = goodsList[i];
				equipVO = new EquipVO();
				equipVO.id = goodsInfo.id;
				equipVO.subtype = goodsInfo.subtype;
				equipVO.initProperties();
				_equipList.Add(equipVO);
			}
			return _equipList;
		}

		/// <summary>
		/// 通过id获得装备
		/// </summary>
		public EquipVO GetEquipById(int id)
		{
			// Returns null when GoodsListManage has no goods for this id; otherwise it builds a
			// fresh EquipVO on each call, so changes to the result are not shared.
			GoodsInfo goodsInfo = GoodsListManage.Instance.getGoodsInfo(id);
			EquipVO equipVO = null;

			if (goodsInfo != null)
			{
				equipVO = new EquipVO();
				equipVO.id = goodsInfo.id;
				equipVO.basicId = goodsInfo.goods_id;

				// type, subtype and name are read from equipVO.basic only after basicId has been
				// set from goods_id.
				equipVO.type = equipVO.basic.type;
				equipVO.subtype = equipVO.basic.subtype;

				equipVO.name = equipVO.basic.goods_name;
				equipVO.initProperties();
			}

			return equipVO;
		}

		/// <summary>
		/// Same construction as GetEquipById but from a record the caller already holds, with no
		/// null check, and it passes that record to the initProperties overload instead of calling
		/// the parameterless one.
		/// </summary>
		public EquipVO GetEquipByGoodsInfo(GoodsInfo goodsInfo)
		{
			EquipVO equipVO = new EquipVO();
			equipVO.id = goodsInfo.id;
			equipVO.basicId = goodsInfo.goods_id;

			equipVO.type = equipVO.basic.type;
			equipVO.subtype = equipVO.basic.subtype;

			equipVO.name = equipVO.basic.goods_name;
			equipVO.initProperties(goodsInfo);

			return equipVO;
		}

		public bool isweapon(int type)
		{
			// Only the six type codes 100 through 105 count as weapons; the weaponType fallback of
			// 100 is inside this set.
			if (type == 100 || type == 101 || type == 102 || type == 103 ||  type == 104 || type == 105)
			{
				return true;
			}
			return false;
		}

		public bool isEquip(int type)
		{
			// Matches exactly 1, 2, 5, 6, 7 and 8; 3 and 4 are not included.
			if (type == 1 || type == 2 || type == 5 || type == 6 || type == 7 || type == 8)
			{
				return true;
			}
			return false;
		}

		//当前武器类型
		public int weaponType
		{
			get
			{
				// Resolves the basic goods record of the role's gunBodyId on every read; when
				// there is none, the property returns 100.
				this._basic = GoodsListManage.Instance.getBasicGood(RoleManager.Instance.roleBaseInfo.gunBodyId);
				if (_basic != null)
				{
					return this._basic.subtype;
				}
				return 100;
			}
		}

		//添加到装备缓存列表
		public void AddToEquipList(){
		}
		

		

		/// <summary>
		/// Clamps the zero-based index into the array, so qualities out of range map to the first
		/// or last name instead of throwing. With five names, quality 0 gives index -1 and then 0,
		/// and quality 7 gives index 6 and then 4. Throws if InitData has not run, since
		/// qualityNameList is null until then.
		/// </summary>
		public string GetQualityName(int quality)
		{
			string qualityName = string.Empty;
			int index = quality - 1;
			if(index < 0 )
			{
				index = 0;
			}
			if(qualityNameList.Length <= index )
			{
				index = qualityNameList.Length - 1; 
			}
			
			qualityName = qualityNameList[index];
			return qualityName;
		}

		//掉落装备配置
		public DropEquipConfigVO GetDropEquipConfigVO(string key)
		{
			if (dropEquipConfigVODict.ContainsKey(key))
			{

				return dropEquipConfigVODict[key];

			}
			return null;
		}

		//掉落装备属性值配置
		public DropEquipProValueVO GetDropEquipProValueVO(string key)
		{
			if (dropEquipProValueVODict.ContainsKey(key))
			{

				return dropEquipProValueVODict[key];

			}
			return null;
		}

		private Dictionary<int, MPlayerLevelAndExp> playerLevelAndExpDic;
		//初始化数据
		public void InitData()
		{
			// _equipList is created here, so both list builders fail before InitData runs. Each
			// block below replaces one table with the collection deserialized from its file, and a
			// second InitData call swaps in new instances while older references keep the previous
			// ones.
			_equipList = new List<EquipVO>();
			//可分解装备配置
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("deComposeequip.txt"))
			{
				this.deComposeEquipVOdict = ProtoBuf.Serializer.Deserialize<Dictionary<string, DeComposeEquipVO>>(m);
				m.Close();
				m.Dispose();
			}
			//部位属性随机范围
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("polishProperties.txt"))
			{
				this.polishPropertiesVOdict = ProtoBuf.Serializer.Deserialize<Dictionary<string, EquipPolishPropertiesVO>>(m);
				m.Close();
				m.Dispose();
			}
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("palyerlevelexp.txt"))
			{
				playerLevelAndExpDic = ProtoBuf.Serializer.Deserialize<Dictionary<int, MPlayerLevelAndExp>>(m);
				m.Close();
				m.Dispose();
			}
			//掉落装备随机配置
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("drop_equip_config.txt"))
			{
				this.dropEquipConfigVODict = ProtoBuf.Serializer.Deserialize<Dictionary<string, DropEquipConfigVO>>(m);
				m.Close();
				m.Dispose();
			}

			//掉落随机装备属性值配置
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("drop_equip_pro_value.txt"))
			{
				this.dropEquipProValueVODict = ProtoBuf.Serializer.Deserialize<Dictionary<string, DropEquipProValueVO>>(m);
				m.Close();
				m.Dispose();

			}

			//武器模块等级与经验
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("equipUpgrade.txt"))
			{
				this._dictLvl = ProtoBuf.Serializer.Deserialize<Dictionary<int, List<EquipLevelVO>>>(m);
				m.Close();
				m.Dispose();
			}

			//武器模块等级与经验
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("equipStrength.txt"))
			{
				this._dictStrengthVO = ProtoBuf.Serializer.Deserialize<Dictionary<string, StrengthVO>>(m);
				m.Close();
				m.Dispose();
			}
			//武器升阶获得的经验	

			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("equipStrengthStar.txt"))
			{
				this._dictStrgStar = ProtoBuf.Serializer.Deserialize<Dictionary<string, StrengthStarVO>>(m);
				m.Close();
				m.Dispose();
			}

			//武器强化
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("EquipTrain.txt"))
			{
				this._dictTrain = ProtoBuf.Serializer.Deserialize<Dictionary<string, EquipTrainVO>>(m);
				m.Close();
				m.Dispose();
			}

			//武器打磨
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("EquipPolish.txt"))
			{
				this._dictpolish = ProtoBuf.Serializer.Deserialize<Dictionary<string, EquipPolishVO>>(m);
				m.Close();
				m.Dispose();

			}

			//武器打磨获得的经验
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("EquipPolishStar.txt"))
			{
				this._dictpolishStar = ProtoBuf.Serializer.Deserialize<Dictionary<string, EquipPolishStarVO>>(m);
				m.Close();
				m.Dispose();

			}
			//员模块等级与经验(通过洞的数量)
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("weaponhole.txt"))
			{
				this._dictweaponHole = ProtoBuf.Serializer.Deserialize<Dictionary<int, EquipHoleVO>>(m);
				m.Close();
				m.Dispose();

			}
			// 卸载宝石的价格
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("weaponpartunload.txt"))
			{
				this._dictweaponUnloadCost = ProtoBuf.Serializer.Deserialize<Dictionary<int, WeaponPartUnloadVO>>(m);
				m.Close();
				m.Dispose();

			}
			//武器升阶提升的自由点数
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("uppowerandlevel.txt"))
			{
				this._dictUpPowerAndLevelVO = ProtoBuf.Serializer.Deserialize<Dictionary<int, UpPowerAndLevelVO>>(m);
				m.Close();
				m.Dispose();

			}
			//武器id对应过期的每分钟时间
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("weaponandexp.txt"))
			{
				this._dictWeaponAndExpVO = ProtoBuf.Serializer.Deserialize<Dictionary<int, WeaponAndExpVO>>(m);
				m.Close();
				m.Dispose();

			}
			// 材料id对应的列表对象
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("materialcompose.txt"))
			{
				this._dictMaterialComposeVO = ProtoBuf.Serializer.Deserialize<Dictionary<int, MaterialComposeVO>>(m);
				m.Close();
				m.Dispose();

			}
			// 解析材料对应的合成列表
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("materialComposeList.txt"))
			{
				this._dictMaterialComposeListVO = ProtoBuf.Serializer.Deserialize<List<MaterialComposeListVO>>(m);
				m.Close();
				m.Dispose();

			}
			//id对应星级信息

			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("EquipAndStar.txt"))
			{
				this._dictEquiStarVO = ProtoBuf.Serializer.Deserialize<Dictionary<string, EquiStarVO>>(m);
				m.Close();
				m.Dispose();

			}

			// 装备层数对应的提升得属性类型和数值
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("EquipUpStarPro.txt"))
			{
				this._dictEquipUpStarProVO = ProtoBuf.Serializer.Deserialize<Dictionary<string, EquipUpStarProVO>>(m);
				m.Close();
				m.Dispose();

			}

			// 玩家等级静经验列表
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("PlayerLevelAndExp.txt"))
			{

				this._dictPlayerLevelVO = ProtoBuf.Serializer.Deserialize<Dictionary<int, PlayerLevelVO>>(m);
				m.Close();
				m.Dispose();

			};
			// Runs last and depends on LanguageManager having loaded its text; the comma order
			// fixes which name each quality gets, with quality 1 taking the first entry.
			qualityNameList = LanguageManager.Instance.GetValueByKey("QUALITY_NAME").Split(',');
		}

	}

}
