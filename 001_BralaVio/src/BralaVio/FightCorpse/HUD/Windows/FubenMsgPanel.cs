/*
 * Shows the details of one map inside a city. Show fills the title and message, picks a drop
 * preview texture from the map's drop list, and lays out one monster icon per known id in the
 * map's showMonster string. Awake sets the localized labels and routes all three buttons through
 * ClickHandler. ClickHandler reads _cityVO and _map, so Show must run before a button is used.
 * Entering requests the scene for the stored city and map ids and then calls
 * DelegateFuben.RunClose, which the overridden OnClose also does.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Monster;
using BrateLix.Resources;
using BrateLix.Scene;
using BralaVio.FightCorpse.HUD.DelegateClass;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class FubenMsgPanel : BaseWindow
	{

		public UILabel labTitle;
		public UILabel labMp;
		public UILabel labMsg;
		public GameObject btnInit;
		public GameObject btnClose;
		public GameObject btnClean;
		public Transform boxMonster;
		
		public UITexture imgDrop;
		
		private BrateLix.Scene.VO.map.MapVO _map;
		private BrateLix.Scene.VO.map.CityVO _cityVO;
		private DropVO _drop;
		
		private string[] msts;
		private string mst = string.Empty;
		private BrateLix.Scene.VO.MonsterVo mstVO;
		
		private GameObject mstObj;
		private Transform mstTrans;
		
		/// <summary>
		/// Reused for every icon; only x is recomputed, so y stays at -90.
		/// </summary>
		private Vector3 pos = new Vector3(-390, -90, 0);
		
		
		void Awake ()
		{
			transform.FindChild ("labTitle").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_167");
			transform.FindChild ("btnInit/Label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_168");
			transform.FindChild ("labDrop").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_169");
			transform.FindChild ("btnClean/Label").GetComponent<UILabel> ().text = LanguageManager.Instance.GetValueByKey ("LABLE_170");
			
			btnInit.AddComponent<UIEventListener> ().onClick = ClickHandler;
			btnClean.AddComponent<UIEventListener> ().onClick = ClickHandler;
			btnClose.AddComponent<UIEventListener> ().onClick = ClickHandler;
		}

		public void Show (BrateLix.Scene.VO.map.CityVO cityVO, BrateLix.Scene.VO.map.MapVO vo)
		{
			_cityVO = cityVO;
			_map = vo;
			labTitle.text = _map.name;
			labMp.text = "20/100";
			labMsg.text = _map.msg;
			
			_drop = DropManager.Instance.GetDropVOById (_map.dropid);
			if (_drop != null) {
				// Every item flagged isshow 1 with a known basic good overwrites the texture, so
				// the last such item in the list is the one shown.
				foreach (var item in _drop.items) {
					if (item.isshow == 1) {
						var goods = GoodsListManage.Instance.getBasicGood (item.goods_id);
						if (goods != null) {
							imgDrop.mainTexture = goods.goodsIcon ();
						}
					}
				}
			}
			
			// Ids are comma-separated, and int.Parse throws on an empty entry. The slot follows i,
			// including unknown ids, so a missing monster leaves a gap: i = 2 gives x = -390 + 240
			// = -150.
			msts = _map.showMonster.Split (new char[]{','});
			for (int i = 0; i < msts.Length; i++) {
				mst = msts [i];
				mstVO = MonsterManager.Instance.GetMonsterVo (int.Parse (mst));
				if (mstVO != null) {
					mstObj = ResourcesManager.Instance.InstantiateHUDObject ("FuBenMstItem");
					mstTrans = mstObj.transform;
					mstTrans.FindChild ("icon").GetComponent<UITexture> ().mainTexture = ResourcesManager.Instance.LoadTexture ("mstIcon/" + mstVO.icon);
					mstTrans.parent = boxMonster;
					mstTrans.localScale = Vector3.one;
					pos.x = -390 + i * 120;
					mstTrans.localPosition = pos;
				}
			}
			
		}
		
		public override void OnClose (GameObject button)
		{
			base.OnClose (button);
			DelegateFuben.Instance.RunClose ();
		}
		
		private void ClickHandler (GameObject go)
		{
			// Buttons are told apart by GameObject name, so these strings must match the names of
			// the button objects.
			if (go.name == "btnInit") {
				// The base close only: RunClose is raised once, below, after the request.
				base.OnClose (go);
				SceneManager.Instance.RequestEnterScence (_cityVO.id, _map.id);
				DelegateFuben.Instance.RunClose ();
			} else if (go.name == "btnClean") {
			}else if(go.name == "btnClose"){
				OnClose(go);
			}
		}

	}
}
