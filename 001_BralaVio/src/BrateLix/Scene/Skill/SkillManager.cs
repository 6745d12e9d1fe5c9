/*
 * Keeps the skill configuration and the player's own skills in one lazily created singleton.
 * InitData must run first: it fills _list from the cSkill.txt protobuf file, keyed by skill type
 * id, and every config lookup reads it. UpdateSkill turns server skill records into per-player
 * clones stored by instance id. It then calls GetEquipSkill to rebuild the active and passive id
 * lists from them. Lookups by type id read the config, and lookups by instance id read the player
 * map.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.Scene.VO.Skill;
using ProtoBuf;
using BrateLix.LocalData;
using System.IO;

namespace BrateLix.Scene.Skill
{
    public class SkillManager {
		private static SkillManager _instance=null;
			
		public static SkillManager Instance
		{
			get{
				if( SkillManager._instance==null)
					SkillManager._instance = new SkillManager();
				
				return SkillManager._instance;
				
			}
			
		}

		private Dictionary<int,SkillVo> _list;

		private int _currentSkillId;

		private int _selectId;

		private List<int> _skillIdList = new List<int>();

		private List<int> _bdIdList = new List<int>();


		/// <summary>
		/// Player-owned skills keyed by instance id (SkillVo.id); each is a clone of a config entry
		/// carrying the player's level and status.
		/// </summary>
		private Dictionary<int,SkillVo> _playerSkillList = new Dictionary<int, SkillVo>();

		private SkillVo _skillVO;
		

		public void InitData()
		{
			using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("cSkill.txt"))
			{
				 _list = Serializer.Deserialize<Dictionary<int, SkillVo>>(stream);
				stream.Close();
				stream.Dispose();
			}
		}

		public Dictionary<int,SkillVo> SkillDic
		{
			get{
				return _list;
			}
		}

        public SkillVo GetSkillVOByTypeId(int id)
		{
			if(_list.ContainsKey(id))
			{
                return _list[id];
			}
			return null;
		}

        public LevelVo GetLevelVo(SkillVo vo, int level)
		{
			if(vo != null)
			{
				if(vo.levs.ContainsKey(level))
				{
					return vo.levs[level];
				}
			}
			return null;
		}


        public LevelVo GetLevelVo(int typeid, int level)
		{
			return GetLevelVo(GetSkillVOByTypeId(typeid),level);
		}	

        /// <summary>
        /// Takes an instance id, not a type id, and returns the level entry for the level the
        /// player owns, or null when the player lacks the skill.
        /// </summary>
        public LevelVo GetLevelVo(int id)
        {
            _skillVO = GetPlayerSkillById(id);
            if (_skillVO != null)
            {
                return _skillVO.getLevelVo(_skillVO.level);
            }
            return null;
        }

		/// <summary>
		/// 使用的技能 ID列表
		/// </summary>
		/// <value>The skill identifier list.</value>
		public List<int> skillIds
		{
			get{
				return _skillIdList;
			}
		}
		
		/// <summary>
		/// 使用的被动技能 ID列表
		/// </summary>
		/// <value>The b d skill identifier list.</value>
		public List<int> bdSkillIds
		{
			get{
				return _bdIdList;
			}
		}

		//取已装备的被动技能
        public List<BrateLix.Scene.VO.Skill.SkillVo> bdSkills()
        {
			if(_bdIdList != null && _bdIdList.Count > 0)
			{
                List<BrateLix.Scene.VO.Skill.SkillVo> sList = new List<SkillVo>();
                SkillVo skillvo = null;
				foreach(int id in _bdIdList)
				{
					skillvo =GetPlayerSkillById(id);
					sList.Add(skillvo);
				}

				return sList;
			}
			return null;
		}



		public int currentSkillId
		{
			get{
				return _currentSkillId;
			}
			set{
				_currentSkillId = value;
			}
		}


        /// <summary>
        /// Looks _currentSkillId up in the config as a type id.
        /// </summary>
        public SkillVo currentSkill
		{

			get{
				return GetSkillVOByTypeId(_currentSkillId);
			}
		}
		
		public int selectId
		{
			get{
				return _selectId;
			}
			set{
				_selectId = value;
			}
		}		
		
		
		public void reset(int skillId)
		{
            SkillVo skill = GetSkillVOByTypeId(skillId);
            if (skill != null)
            {
                
            }
            
			currentSkillId = 0;
		}
		
		public object parseStr(string str)
		{

			return null;
		}
		
        /// <summary>
        /// Records whose skill_id is missing from the config, or whose level has no entry in levs,
        /// are skipped. Example: skill_id 101, level 3, id 7 clones config 101 and, if level 3
        /// exists, stores the clone under key 7.
        /// </summary>
        public void UpdateSkill(List<SkillVo> skillList)
        {//技能VO
            if (skillList == null)
            {
                return;
            }

            foreach (SkillVo item in skillList)
            {
                if (_list.ContainsKey(item.skill_id))
                {
                    SkillVo temp = _list[item.skill_id].Clone();
                    if (temp.levs.ContainsKey(item.level))
                    {
                        temp.id = item.id;
                        temp.level = item.level;
                        temp.status = item.status;

                        // Upsert by instance id, so a repeated record replaces the earlier clone.
                        if (_playerSkillList.ContainsKey(temp.id))
                        {
                            _playerSkillList[temp.id] = temp;
                        }
                        else
                        {
                            _playerSkillList.Add(temp.id, temp);
                        }

                    }
                }
            }
			
			
			GetEquipSkill();
		}
		
		
		
		/// <summary>
		/// Status 1 marks an equipped skill. acttype 1 sends it to the active list, and any other
		/// acttype to the passive list. Both lists are cleared first, so unequipped skills drop
		/// out.
		/// </summary>
		public void GetEquipSkill()
		{
			
			_skillIdList.Clear();
			_bdIdList.Clear();
			foreach(SkillVo skill in  _playerSkillList.Values)
			{
				if(skill.status == 1)
				{
					if(skill.acttype == 1)
					{
						_skillIdList.Add(skill.id);
					}
					else
					{
						_bdIdList.Add(skill.id);
					}
				}
			}
			
			
		}

        public SkillVo GetPlayerSkillById(int id)
		{
			if(_playerSkillList.ContainsKey(id))
			{
				return _playerSkillList[id];
			}

			return null;
		}

	}
}
