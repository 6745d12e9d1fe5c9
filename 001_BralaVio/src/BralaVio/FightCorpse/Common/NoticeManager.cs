/*
 * Computes notice flags by scanning state that other managers keep: equipped weapons and backpack
 * parts, player tasks, mail, friend applications and dungeon awards. Each check method first
 * clears its own public flags, sets them from the scan and returns whether any is set, so the
 * fields only show the result of the latest call. GetAllNotice instead asks the server, through
 * the inherited SendDataToServer, for messages after the last chat message id.
 */
using System.Collections.Generic;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Chat;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Mail;
using BrateLix.Scene.Map;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.VO.Equip;
namespace BralaVio.FightCorpse.Common
{
	public class NoticeManager : BaseManager
	{
		
		public bool TASK_NOTICE1;
		
		public bool TASK_NOTICE2;
		
		public bool TASK_NOTICE3;
		
		public bool MAIL_NOTICE1;//可领取
		
		public bool MAIL_NOTICE2;//可阅读
		
		public bool FRIEND_NOTICE1;
		public bool FUBEN_AWARD_NOTICE1;

		private static readonly NoticeManager _instance = new NoticeManager();
		
		public static NoticeManager Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Returns true as soon as an equipped weapon has an empty slot among its first hole_num
		/// holes and CheckParts finds a fitting backpack part; that check does not depend on which
		/// slot is empty.
		/// </summary>
		public bool CheckWeaponPart()
		{
			foreach(GoodsInfo goodsInfo in GoodsListManage.Instance.CurEquipGoodsList.Values)
			{
				EquipVO vo = EquipManager.Instance.GetEquipById(goodsInfo.id);
				if(vo.isWeapon()){
					for(int i = 0; i < vo.hole_num; i++)
					{
						if(vo.holes[i] == null){
							if(CheckParts(vo))
								return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A backpack XPART counts only if no installed part shares its subtype and its goods_id is
		/// listed in the weapon's basic parts. For example, with a subtype-3 part installed,
		/// another subtype-3 part is skipped even if listed. The list is built only for its count.
		/// </summary>
		private bool CheckParts(EquipVO weaponVo)
		{
			Dictionary<int,GoodsInfo> dic = GoodsListManage.Instance.BackPackGoodsList;
			List<GoodsInfo> list = new List<GoodsInfo>();

			foreach(GoodsInfo goodsInfo in dic.Values)
			{
				if(goodsInfo.type == (int)GoodsListManage.GOODS_TYPE.XPART){
					bool hasSameSubtype = false;
					for(int i = 0; i < weaponVo.holes.Length;i++)
					{
						GoodsInfo holePartInfo = weaponVo.holes[i];
						if(holePartInfo != null)
						{
							if(holePartInfo.subtype == goodsInfo.subtype)
							{
								hasSameSubtype = true;
								break;
							}
						}
					}

					if(!hasSameSubtype){
						foreach(var part in weaponVo.basic.parts)
						{
							if(part.goods_id == goodsInfo.goods_id){
								list.Add(goodsInfo);
								break;
							}
						}
					}
				}

			}
			return list.Count > 0;
		}

		/// <summary>
		/// Only new or finished tasks raise a flag, one flag per type for daily, challenge and
		/// achievement tasks; other types are ignored.
		/// </summary>
		public bool CheckTaskNotice()
		{
			TASK_NOTICE1 = false;
			TASK_NOTICE2 = false;
			TASK_NOTICE3 = false;
			foreach(TaskVO taskVO in TaskManager.Instance.playerTaskDic.Values)
			{
				if(taskVO.state == TaskState.TASK_NEW || taskVO.state == TaskState.TASK_FINISH)
				{
					if(taskVO.type == TaskType.DIALY)
					{
						TASK_NOTICE1 = true;
					}else if(taskVO.type == TaskType.CHALLENGE)
					{
						TASK_NOTICE2 = true;
					}else if(taskVO.type == TaskType.ACHIEVEMENT)
					{
						TASK_NOTICE3 = true;
					}
				}
			}
			return TASK_NOTICE1 || TASK_NOTICE2 || TASK_NOTICE3;
		}

		public bool CheckMailNotice()
		{
			MAIL_NOTICE1 = false;
			MAIL_NOTICE2 = false;
			foreach(MailVO mailVO in MailManager.Instance.mailList.Values)
			{
				if(mailVO.state != MailState.AWARD)
				{
					if(mailVO.type == 2)
					{
						MAIL_NOTICE1 = true;
					}else if(mailVO.type == 1)
					{
						MAIL_NOTICE2 = true;
					}
				}
			}
			return MAIL_NOTICE1 || MAIL_NOTICE2;
		}

		public bool ChecFriendNotice()
		{
			FRIEND_NOTICE1 = false;
			foreach(FriendVO vo in FriendManager.Instance.applyList.Values)
			{
				//申请状态
				if(vo.state == 0 )
				{
					FRIEND_NOTICE1 = true;
				}
			}
			return FRIEND_NOTICE1;
		}

		public bool ChecFubenNotice(CityVO cityVO)
		{
			FUBEN_AWARD_NOTICE1 = false;
			
			List<FuBenAwardVO> fubenAwardList = MapManager.Instance.GetFuBenAwardList(cityVO.id);
			foreach(FuBenAwardVO vo in fubenAwardList)
			{
				
				// Stops at the first award whose status is not 2 and whose star requirement the
				// city's curStar meets. With curStar 2, a star-2 award of status 0 sets the flag,
				// and a star-3 award does not.
				if(vo.status != 2 && cityVO.curStar >= vo.star)
				{
					FUBEN_AWARD_NOTICE1 = true;
					break;
				}
			}
			return FUBEN_AWARD_NOTICE1;
		}

		//查看所以未归档的消息
		public void GetAllNotice()
		{
			CCMD15500 cmd = new CCMD15500();
			cmd.type = 1;
			cmd.id = ChatManager.Instance.lastMessageId;
			SendDataToServer(15500,cmd);
		}
	}
	
}
