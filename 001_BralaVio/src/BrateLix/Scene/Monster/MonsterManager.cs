/*
 * Loads monster definitions from the protobuf file "monster.txt" into a dictionary keyed by type
 * id and builds a new MonsterVo from a definition and its row for the requested level. InitData
 * must run first, because until then the dictionary is empty and every lookup returns null.
 * GetMonsterVo copies the per-type fields, then the level-dependent stats and skills when the
 * definition has a row for that level. The working fields are shared by all lookups and are
 * overwritten on each call, so they only ever hold the last call's values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Common;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO;

namespace BrateLix.Scene.Monster
{
    public class MonsterManager
    {
        /// <summary>
        /// Created lazily by Instance on first access and then reused for the whole run.
        /// </summary>
        private static MonsterManager _instance;
        /// <summary>
        /// Keyed by monster type id. It starts empty so that lookups made before InitData return
        /// null rather than throwing.
        /// </summary>
        private Dictionary<int, MostXMlVO> monsterDict = new Dictionary<int, MostXMlVO>();
        /// <summary>
        /// Scratch state for GetMonsterVo: this field and the three below are overwritten on every
        /// call and are not read anywhere else.
        /// </summary>
        private MostXMlVO mstXmlVo;
        private MostLevelVO levelVo;
        private string[] skillIds;
        private string[] skillLvs;

        public MonsterManager()
        {
        }

        public static MonsterManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new MonsterManager();
                return _instance;
            }
        }

        public void InitData()
        {
            using (var stream = LocalData.LocalDataManager.Instance.LoadProtoBufFile("monster.txt"))
            {
                // Replaces the whole dictionary instead of merging into it, so calling InitData
                // again drops every entry loaded before.
                monsterDict = ProtoBuf.Serializer.Deserialize<Dictionary<int, MostXMlVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public MonsterVo GetMonsterVo(int typeId)
        {

            // Level 1 is used when no level is given.
            return GetMonsterVo(typeId, 1);
        }

        /// <summary>
        /// Each call returns a newly created MonsterVo, so callers can set id, position and maxHp
        /// on it without changing the stored definition. An unknown type id gives null.
        /// </summary>
        public MonsterVo GetMonsterVo(int typeId, int level)
        {
            if (monsterDict != null && monsterDict.ContainsKey(typeId))
            {
                this.mstXmlVo = this.monsterDict[typeId];
                MonsterVo monsterVo = new MonsterVo();

                monsterVo.type = this.mstXmlVo.type;
                monsterVo.mid = this.mstXmlVo.mid;
                monsterVo.name = this.mstXmlVo.name;
                monsterVo.modleId = this.mstXmlVo.modleId;
                monsterVo.skinId = this.mstXmlVo.skinId;
                // lv is always the requested level, even when the definition has no row for it.
                monsterVo.lv = level;
                monsterVo.att_area = this.mstXmlVo.att_area;
                monsterVo.trace_area = this.mstXmlVo.trace_area;
                monsterVo.speed = this.mstXmlVo.speed;
                monsterVo.att_speed = this.mstXmlVo.att_speed;
                monsterVo.retime = this.mstXmlVo.retime;
                monsterVo.icon = this.mstXmlVo.icon;
                monsterVo.dieHitId = this.mstXmlVo.dieHitId;
                monsterVo.dieSound = this.mstXmlVo.dieSound;
                monsterVo.critHitId = this.mstXmlVo.critHitId;
                monsterVo.hitSound = this.mstXmlVo.hitsound;
                monsterVo.effect = this.mstXmlVo.effect;
                monsterVo.control = this.mstXmlVo.control;
                monsterVo.relSpeed = mstXmlVo.relSpeed;
                monsterVo.deathTime = mstXmlVo.deathTime;
                monsterVo.effectType = mstXmlVo.effectType;
                monsterVo.summon = mstXmlVo.summon;
                monsterVo.brBlood = mstXmlVo.brBlood;
                monsterVo.brNames = mstXmlVo.brNames;
                monsterVo.height = mstXmlVo.height;

                this.levelVo = this.mstXmlVo.GetLevelVO(level);
                // With no row for this level, the anti values, skills, hit, dodge, crit,
                // anti_crit, hp, attack and def all keep MonsterVo's defaults.
                if (this.levelVo != null)
                {
                    monsterVo.anti_1 = this.levelVo.anti_1;
                    monsterVo.anti_2 = this.levelVo.anti_2;
                    monsterVo.anti_3 = this.levelVo.anti_3;
                    monsterVo.anti_4 = this.levelVo.anti_4;
                    monsterVo.anti_5 = this.levelVo.anti_5;
                    monsterVo.anti_6 = this.levelVo.anti_6;
                    // The two lists pair up by position: skillid "1001,1002" with skilllv "3,5"
                    // gives skill 1001 at level 3 and skill 1002 at level 5. An empty string
                    // splits into no entries, so a row without skills gets no skill dictionary.
                    this.skillIds = this.levelVo.skillid.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    this.skillLvs = this.levelVo.skilllv.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Skills are only built when the two counts match. For example, "1001,1002"
                    // with "3" gives no skill dictionary at all instead of a partial one.
                    if (this.skillIds.Length > 0 && this.skillIds.Length == this.skillLvs.Length)
                    {
                        monsterVo.skillDic = new Dictionary<int, MstSkillVO>();
                        MstSkillVO mstSkillVo = null;
                        for (int i = 0; i < this.skillIds.Length; i++)
                        {
                            mstSkillVo = new MstSkillVO();
                            // int.Parse throws on an entry that is not a number.
                            mstSkillVo.id = int.Parse(this.skillIds[i]);
                            mstSkillVo.level = int.Parse(this.skillLvs[i]);
                            // A skill id listed twice, for example "1001,1001", makes Add throw.
                            monsterVo.skillDic.Add(mstSkillVo.id, mstSkillVo);
                        }
                    }
                    monsterVo.hit = this.levelVo.hit;
                    monsterVo.dodge = this.levelVo.dodge;
                    monsterVo.crit = this.levelVo.crit;
                    monsterVo.anti_crit = this.levelVo.anti_crit;
                    // SceneManager.OnAddMonster copies this hp into maxHp, so a newly added
                    // monster starts at full health.
                    monsterVo.hp = this.levelVo.hp;
                    monsterVo.attack = this.levelVo.attack;
                    monsterVo.def = this.levelVo.def;

                }
                return monsterVo;
            }
            return null;
        }
    }
}
