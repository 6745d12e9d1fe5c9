/*
 * Lists the star rewards of one city and lets the player claim them. SetData shows the star
 * progress and rebuilds the reward rows from MapManager, skipping entries whose status is 2. When
 * a row fires its claim callback, a 30003 request is sent. The 30003 reply reruns SetData on the
 * same city and shows any goods received. The server listener is added in OnStart and removed in
 * OnClose.
 */
using UnityEngine;
using System.Collections.Generic;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BrateLix.Resources;
using BrateLix.Net;
using BrateLix.Net.Command;

namespace BralaVio.FightCorpse.HUD.Windows{
	public class FuBenAwardWindow : BaseWindow {
		public UIScrollView listView;
		public UITable listContent;
		public UILabel labGetTitle;
		public UILabel labProg;
		public UISlider sliderProg;

		[HideInInspector]
		public CityVO cityVO;
		/// <summary>
		/// Tracks the rows this window created, so SetData can destroy them before rebuilding.
		/// </summary>
		List<FubenAwardItem> fubenAwardItemList = new List<FubenAwardItem>();

		public override void OnAwake () {
			labGetTitle.text = Common.LanguageManager.Instance.GetValueByKey("FUBEN_GET_STAR");
			base.OnAwake();
		}

		public override void OnStart () {
			base.OnStart();
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
		}

		public void SetData(CityVO vo)
		{
			cityVO = vo;

			labProg.text = cityVO.curStar + "/" + cityVO.totalStar;
			// The cast makes this a float division: 6 of 9 stars gives 0.667 and the label "6/9".
			sliderProg.value = (float)cityVO.curStar /cityVO.totalStar;

			List<FuBenAwardVO> awardList = MapManager.Instance.GetFuBenAwardList(cityVO.id);
			foreach(FubenAwardItem item in fubenAwardItemList)
			{
				Destroy(item.gameObject);
			}
			fubenAwardItemList.Clear();
			foreach(FuBenAwardVO aVo in awardList)
			{
				// Rewards with status 2 get no row at all.
				if(aVo.status != 2)
					AddFuBenAwardItem(aVo);
			}

			listContent.repositionNow = true;
			listView.ResetPosition();
		}
		
		//添加奖励子项
		void AddFuBenAwardItem(FuBenAwardVO vo)
		{
			GameObject obj = ResourcesManager.Instance.InstantiateHUDObject("FubenAwardItem");
			FubenAwardItem item = obj.GetComponent<FubenAwardItem>();
			item.SetData(cityVO,vo,listView);
			
			item.transform.parent = listContent.transform;
			// This starting position is temporary; the table repositions the rows when SetData
			// sets repositionNow.
			item.transform.localPosition = new Vector3(0,-50,0);
			item.transform.localScale = Vector3.one;

			item.gameObject.AddComponent<UIDragScrollView>().scrollView = listView;

			// The row calls back here with its own FuBenAwardVO, which supplies the cityid and
			// star for the request.
			item.OnGetAwardDelegateEvent = OnGetAward;

			fubenAwardItemList.Add(item);
		}

		void OnGetAward(FuBenAwardVO fuBenAwardVO)
		{
			CCMD30003 data = new CCMD30003();
			data.cityId = fuBenAwardVO.cityid;
			data.star = fuBenAwardVO.star;
			
			SendDataToServer(30003,data);
		}

		void OnReceiveServerData(int cmd , BaseCommand data)	
		{
			switch(cmd)
			{
				case 30003:
				{
					// Rebuilds from the stored cityVO, so SetData must have run before a claim
					// could be sent.
					SetData(cityVO);
					if(data.gotGoodsDic.Values.Count > 0)
					{
						GetGoodsWin win = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
						win.SetData(data.gotGoodsDic);
					}
				}break;
			}
		}

		public override void OnClose (GameObject button) {
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			base.OnClose(button);
		}
	}
}
