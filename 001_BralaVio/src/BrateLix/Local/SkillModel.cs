/*
 * Upgrades a player's skill by one level in exchange for gold. HandleCMD routes command 15303 to
 * UpdateSkill and returns the serialized RETURN_DATA. UpdateSkill reads the skill row through
 * GetPlayerSkill and checks the player's level and gold. It then saves the player and skill
 * tables.
 */
using LitJson;
using BrateLix.Net.Command;
using BrateLix.Local.DB;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;


namespace BrateLix.Local
{
    public class SkillModel : BaseModle
    {
        public SkillModel() : base()
        {
        }
        
        public override string HandleCMD (int cmd, BaseCommand data)
		{
			switch(cmd) {
				//技能升级
				case 15303:
					UpdateSkill ((CCMD15303) data);
					break;
			}
			
			return HashtableToString(RETURN_DATA);
		}
		
		public JsonData GetPlayerAllSkill ()
		{
			return M ("skill");
		}
 		
 		public JsonData GetPlayerSkill (int id)
 		{
 			JsonData where = new JsonData ();
 			where ["id"] = id;
 			// Returns the single skill row with the given id.
 			return M ("skill").where (where).find ();
		}
		
		/**
		 * 更升级技能
		 **/
		public void UpdateSkill (CCMD15303 data)
        {
        	int id = data.id;
        	JsonData playerSkill = GetPlayerSkill(id);
        	if(!empty(playerSkill))
        	{
				int nextLevel = intval(playerSkill["level"]) + 1;
				
				// A skill may not exceed the player's level. A level 4 skill on a level 4 player
				// would need level 5, so the upgrade is refused.
				if(PLAYER_LEVEL < nextLevel)
				{
					RETURN_DATA["error"] = L("ROLE_LEVEL_NOT_REACH");
					return ;
				}
				
				SkillVo skillVo = SkillManager.Instance.GetSkillVOByTypeId(intval(playerSkill["skill_id"]));
				LevelVo lv = skillVo.getLevelVo(nextLevel);
				// Missing level data for the next level means the skill is already at its top
				// level.
				if(empty(lv))
				{
					RETURN_DATA["error"]= L("SKILL_UPGRADE_IS_TOP");
					return ;
				}
				
				int gold = lv.gold;
				if(!CheckPlayerGold(gold))
				{
					RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
					return ;
				}
				// Gold is charged and saved before the skill level changes.
				CostPlayerGold(gold);
				M("player").save();
				SendPlayerInfo();
				playerSkill["level"] = nextLevel;
				M("skill").save();
				
				MData skills = new MData();
				skills.add(playerSkill);					
				
				RETURN_DATA ["skills"] = skills;
				// Progress for the skill level task is tagged with the skill's acttype and new
				// level, as "jinengdengji|acttype|level".
				string ascriptionParma = skillVo.acttype + "|" + nextLevel;
				
				string[] tasktype = new string[]{"jineng","jinengdengji|" + ascriptionParma};
				RETURN_DATA ["task"] = CheckTask(tasktype);
			}
			
        }
    }
}
