/*
 * Runs the role-creation screen. OnAwake loads the full random-name list from a protobuf file and
 * builds two preset roles that differ only in sex. OnSelRole picks a preset, filters the names to
 * that sex, fills a random name and slides the button bar in. Creating fires the begin-animation
 * delegate and then, after a delay, hands the selected role to OnCreateRoleDelegateEvent. The
 * window sends no network request itself. isTryAgian lets a repeat click skip the animation and
 * delay.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.VO.Role;
using System.Collections.Generic;
using System.IO;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.VO;
using BrateLix.Resources;
using BrateLix.LocalData;
using ProtoBuf;
using System;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// 播放动画
	/// </summary>
	public delegate void BeginCreateRoleDelegateEvent();
	
	/// <summary>
	/// 创建角色核心
	/// </summary>
	public delegate void CreateRoleDelegateEvent(BaseRoleVo baseRoleVo);
	
	/// <summary>
	/// 创建角色
	/// </summary>
	public class CreateRoleWindow : BaseWindow
	{
		/// <summary>
		/// 角色名称
		/// </summary> 
		public UILabel roleName;
		
		/// <summary>
		/// 自动角色名称
		/// </summary>
		public UIButton autoRoleName;
		
		/// <summary>
		/// 创建角色
		/// </summary>
		public UIButton createRoleBtn;
		
		///	<summary>
		///	下移的容器
		///	</summary>
		public GameObject barPanle;	
		
		/// <summary>
		/// 打开门
		/// </summary>
		[HideInInspector]
		public BeginCreateRoleDelegateEvent OnOpenDoorDelegateEvent;
		
		/// <summary>
		/// 创建角色
		/// </summary>
		[HideInInspector]
		public BeginCreateRoleDelegateEvent OnBeginCreateRoleDelegateEvent;
		
		/// <summary>
		/// 创建角色核心
		/// </summary>
		[HideInInspector]
		public CreateRoleDelegateEvent OnCreateRoleDelegateEvent;
		
		
		/// <summary>
		/// 渐变音效
		/// </summary>
		[HideInInspector]
		public DelegateEvent OnFadeCameraDelegateEvent;
		
		/// <summary>
		/// Null until OnSelRole runs; both click handlers check selIndex before this field is used.
		/// </summary>
		private BaseRoleVo selBaseRole;
		
		/// <summary>
		/// 服务端报错但是流程以及播放了 
		/// </summary>
		public bool isTryAgian = false;

		/// <summary>
		/// Holds only the names whose sex matches the current selection, rebuilt by each OnSelRole
		/// from allRolesName.
		/// </summary>
		private List<RandNameVo> rolesName = new List<RandNameVo>();
		
		private List<RandNameVo> allRolesName = new List<RandNameVo>();
		
		private List<BaseRoleVo> baseRoleList = new List<BaseRoleVo>();
		
		/// <summary>
		/// -1 means no role has been chosen; OnStart resets it to -1 each time the window starts.
		/// </summary>
		private int selIndex = -1;
		
		/// <summary>
		/// 选择完成特效时间
		/// </summary>
		public float beginEffectTime = 3f;


		/// <summary>
		/// 黑屏时间
		/// </summary>
		public float beginBlackTime = 8f;
		
		public override void OnAwake ()
		{
			
			//创建角色
			(base.transform.FindChild("Anchor/offset/createRoleBtn/Label").GetComponent<UILabel>()).text = LanguageManager.Instance.GetValueByKey("LABLE_95");
			//昵称
			(base.transform.FindChild("Anchor/offset/Label").GetComponent<UILabel>()).text = LanguageManager.Instance.GetValueByKey("LABLE_96");
			
			// The two labels are localized before the base OnAwake runs.
			base.OnAwake ();
			
			//随机名称
			using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("randname.txt"))
			{
				// The using block disposes the stream even if deserialization throws.
				allRolesName = Serializer.Deserialize<List<RandNameVo>>(stream);
				stream.Close();
				stream.Dispose ();
			}
			
			// List order matters: index 0 must be sex 2 and index 1 sex 1, because OnSelRole maps
			// sex to an index.
			BaseRoleVo baseRole = new BaseRoleVo();
			baseRole.Career = 1;
			baseRole.Realm = 100;
			baseRole.Sex = 2;
			baseRoleList.Add(baseRole);
			
			
			baseRole = new BaseRoleVo();
			baseRole.Career = 1;
			baseRole.Realm = 100;
			baseRole.Sex = 1;
			baseRoleList.Add(baseRole);
			
			
			autoRoleName.gameObject.AddComponent<UIEventListener>().onClick = OnAutoRoleName;
			createRoleBtn.gameObject.AddComponent<UIEventListener>().onClick = OnCreateRole;
			
			// The bar starts offset to y = -100; ShowBarPanle tweens it to the origin.
			barPanle.transform.localPosition = new Vector3(0, -100, 0);

		}


		public override void OnStart ()
		{
			base.OnStart ();
			
			selIndex = -1;
			
			// The door delegate fires 0.1 s after start through a name-based Invoke.
			Invoke("OnOpenDoor",0.1f);
		}

		private void OnOpenDoor()
		{
			if(OnOpenDoorDelegateEvent !=null)
			{
				OnOpenDoorDelegateEvent();
			}
		}
		
		
		public void ShowBarPanle()
		{
			// Reassigns the handlers that hideBarPanle cleared, so hide and show can alternate.
			autoRoleName.gameObject.GetComponent<UIEventListener>().onClick = OnAutoRoleName;
			createRoleBtn.gameObject.GetComponent<UIEventListener>().onClick = OnCreateRole;
			
			autoRoleName.enabled = true;
			createRoleBtn.enabled = true;
			
			TweenPosition.Begin(barPanle,0.35f,Vector3.zero);
		}
		
		public void hideBarPanle()
		{
			autoRoleName.enabled = false;
			createRoleBtn.enabled = false;
			
			autoRoleName.gameObject.GetComponent<UIEventListener>().onClick = null;
			createRoleBtn.gameObject.GetComponent<UIEventListener>().onClick = null;
			
			// While the bar is hidden at y = -300 its buttons are disabled and have no click
			// handlers.
			TweenPosition.Begin(barPanle,0.35f,new Vector3(0,-300f,0));
		}
		
		#region 自动角色名称
		
		private void OnAutoRoleName(GameObject button)
		{
			//未选择角色
			if(selIndex == -1)
			{
				AlertMessageTip(LanguageManager.Instance.GetValueByKey("PLEASE_SEL_ROLE"));
				return;
			}
			// Random.Range with ints excludes its upper bound, so any index from 0 to Count-1 can
			// be picked. rolesName must be non-empty here.
			roleName.text = rolesName[UnityEngine.Random.Range(0, rolesName.Count)].name;
		}
		
		#endregion
		
		#region 创建角色
		
		private void OnCreateRole(GameObject button)
		{
			//未选择角色
			if(selIndex == -1)
			{
				AlertMessageTip(LanguageManager.Instance.GetValueByKey("PLEASE_SEL_ROLE"));
				return;
			}
			
			// The typed label text is used as the role name as it stands.
			selBaseRole.Name = roleName.text;
			//选择角色 创建角色请求  还没有请求   所以就不删除也不关闭
			if(!isTryAgian)
			{
				//第一次点
				if (OnBeginCreateRoleDelegateEvent != null)
				{
					OnBeginCreateRoleDelegateEvent();
				}
				// The send waits beginEffectTime + 0.2 s (3.2 s with the default) so the selection
				// effect can finish first.
				Invoke("SendCreateRole",beginEffectTime+0.2f);
			}
			else
			{
				//第二次点了
				SendCreateRole();
			}
		}
		
		
		/// <summary>
		/// 渐变音效
		/// </summary>
		private void DoFadeCamera()
		{
			if (OnFadeCameraDelegateEvent != null)
			{
				OnFadeCameraDelegateEvent();
			}
		}
		/// <summary>
		/// 创建角色
		/// </summary>
		private void SendCreateRole()
		{
			// Set before raising the event, so a later click calls SendCreateRole at once;
			// OnSelRole clears it again.
			isTryAgian = true;
			if(OnCreateRoleDelegateEvent != null)
			{
				OnCreateRoleDelegateEvent(selBaseRole);
			}
		}
		
		#endregion
		
		
		#region 选择角色
		
		public void OnSelRole(int sex)
		{
			isTryAgian = false;
			
			rolesName.Clear();
			int curSex = 0;
			
			// Any value other than 2 selects index 1 with sex 1.
			if (sex == 2)
			{
				selIndex = 0;
				curSex = 2;
			}
			else
			{
				selIndex = 1;
				curSex = 1;
			}
			
			selBaseRole = baseRoleList[selIndex];
			
			foreach (RandNameVo item in allRolesName)
			{
				if (item.sex == curSex)
				{
					rolesName.Add(item);
				}
			}
			
			// Passing null is fine because OnAutoRoleName does not use its argument. selIndex is
			// already set, so no tip appears.
			OnAutoRoleName(null);
			
			ShowBarPanle();
		}
		
		#endregion
		
	}
}
