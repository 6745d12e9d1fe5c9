/*
 * A tip window for one goods record: Initialize attaches a click listener to each of the three
 * buttons, and a click on any of them closes the window. setGoodsInfo keeps the record in
 * _goodsInfo.
 */
using UnityEngine;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
		public class GoodsTipWindow : BrateLix.HUD.Windows.BaseWindow
		{
				public UnityEngine.Transform btn1;
				public UnityEngine.Transform btn2;
				public UnityEngine.Transform btn3;
				
				public UILabel labContent;
				private GoodsInfo _goodsInfo;
		
				public GoodsTipWindow ()
				{
				}
						
				public override void Initialize ()
				{
						// Each call adds a new UIEventListener, so calling Initialize again stacks
						// listeners on the buttons. All three buttons must be assigned beforehand.
						btn1.gameObject.AddComponent<UIEventListener> ().onClick = OnButtonClick;
						btn2.gameObject.AddComponent<UIEventListener> ().onClick = OnButtonClick;
						btn3.gameObject.AddComponent<UIEventListener> ().onClick = OnButtonClick;
				}
		
				public override void OnStart ()
				{
						base.OnStart ();
				}	
		
				void OnButtonClick (GameObject button)
				{
						Close ();
				}

				public void setGoodsInfo(GoodsInfo goodsInfo){
					_goodsInfo = goodsInfo;
				}
		}
}
