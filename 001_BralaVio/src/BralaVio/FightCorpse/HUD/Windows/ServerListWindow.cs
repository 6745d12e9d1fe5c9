/*
 * Lists game servers and hands the chosen one to OnServerSelDelegate. OnShowData fills the
 * last-login row from last_Server, registers all_Server_List under the key "all" in
 * ServerItemData, and draws it with ShowItem. Each row is named by its server id. OnItemSel parses
 * that name, looks the server up in the list for curType, calls the delegate and then closes the
 * window.
 */
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ServerListWindow : BaseWindow
	{
		//最近登陆
		public  UnityEngine.GameObject btnLastLogin;
		public UILabel labLastLogin;
		public UILabel labLastLoginState;

		/// <summary>
		/// Maps a list type key to its servers; only "all" is added here.
		/// </summary>
		public Dictionary<string, List<ServerInfoVo>> ServerItemData;
		
		//内容父类
		public UnityEngine.Transform itemContent;
		//滑动范围包裹
		public UnityEngine.Transform scroll;

		//当前实例
		private List<UnityEngine.GameObject> curItemList;
		
		public OnServerSelDelegate OnServerSelDelegate;
		
		//当前显示类型
		string curType;
		public List<ServerInfoVo> all_Server_List = new List<ServerInfoVo>();
		public List<ServerInfoVo> recom_Server_List = new List<ServerInfoVo>();
		public ServerInfoVo last_Server = new ServerInfoVo();

		public override void Initialize()
		{

			ServerItemData = new Dictionary<string, List<ServerInfoVo>>();
			curItemList = new List<UnityEngine.GameObject>();
		}
		
		public override void OnStart()
		{
			base.OnStart();
			OnShowData();
		}
		
		public void OnShowData()
		{
			//显示默认数据
			if(last_Server != null)
			{
				labLastLogin.text = last_Server.name;
				
				// isnew is checked first, so a new server shows the new-server label whatever its
				// state; state 2 gets the red-tagged label, and any other state gets the same text
				// as state 1, wrapped in NGUI color tags closed by [-].
				if(last_Server.isnew == 1)
				{
					labLastLoginState.text = "[2dab09]新区[-]";
				}
				else if (last_Server.state == 1)
				{
					labLastLoginState.text = "[2dab09]畅通[-]";
				}
				else if(last_Server.state == 2)
				{
					labLastLoginState.text = "[b13109]爆满[-]";
				}
				else
				{
					labLastLoginState.text = "[2dab09]畅通[-]";
				}
				
				// Clicking the last-login button only closes the window; OnServerSelDelegate is
				// not called.
				btnLastLogin.AddComponent<UIEventListener > ().onClick = OnClose;
			}
			// Dictionary.Add throws ArgumentException if "all" is already present, so this can run
			// only once per Initialize.
			ServerItemData.Add("all",all_Server_List);
			ShowItem("all");
		}


		private void ShowItem(string type){
			curType = type;
			for (int i = 0; i < curItemList.Count; i++){
				// Rows from the previous call are destroyed before a missing key returns, so an
				// unknown type leaves the list empty.
				Destroy(curItemList[i]);
			}
			curItemList.Clear();
			if(!ServerItemData.ContainsKey(type)){
				return;
			}

			List<ServerInfoVo> list = ServerItemData[type];
			int height = 0;
			
			for (int i = 0; i < list.Count; i++)
			{
				UnityEngine.GameObject item = InstantiateHUDObject("ServerItem");
				// The server id in the name is what OnItemSel parses back.
				item.name = list[i].id.ToString();
				item.transform.parent = itemContent.transform;
				height = 0;
				item.transform.localPosition = new UnityEngine.Vector3(height,0,0);
				item.transform.localScale = new UnityEngine.Vector3(1f,1f,1f);
				UILabel sevName = item.transform.FindChild("Name").GetComponent<UILabel>();
				UILabel sevState = item.transform.FindChild("labState").GetComponent<UILabel>();
				
				sevName.text = list[i].name;
				
				if(list[i].isnew == 1)
				{
					sevState.text = "[2dab09]新区[-]";
				}
				else if (list[i].state == 1)
				{
					sevState.text = "[2dab09]畅通[-]";
				}
				else if(list[i].state == 2)
				{
					sevState.text = "[b13109]爆满[-]";
				}
				else
				{
					sevState.text = "[2dab09]畅通[-]";
				}
				
				// Color takes floats in the 0 to 1 range, so the byte values are divided by 255.
				sevName.color = new UnityEngine.Color(34f / 255f, 45f / 255f, 56f / 255f);
				curItemList.Add(item);
				item.AddComponent<UIEventListener>().onClick = OnItemSel;
			}
		}

		private ServerInfoVo GetItemById(int id, string type)
		{
			if(!ServerItemData.ContainsKey(type))
			{
				return null;
			}
			List<ServerInfoVo> list = ServerItemData[type];
			for (int i = 0; i < list.Count; i++) {
				if(list[i].id == id)
				{
					return list[i];
				}
			}
			return null;
		}

		private void OnItemSel(UnityEngine.GameObject item)
		{
			// An id not found among the current list's servers does nothing, and the window stays
			// open.
			ServerInfoVo server = GetItemById(int.Parse(item.name), curType);
			if(server == null)
			{
				return;
			}
			if(this.OnServerSelDelegate != null )
			{
				this.OnServerSelDelegate(server);
			}
			this.OnClose(item);
		}

		public override void OnClose (UnityEngine.GameObject button)
		{
			
			base.OnClose(button);
		}
	}
}
