/*
 * Runs the end-of-fuben reward window, where up to three drops are claimed in turn. Show takes the
 * first entry off SceneManager.overDropList and builds a DropVO from its template. It keeps the
 * template items whose ids appear in the entry's item string and displays three of them. Each
 * claim, after a payment check when the price is positive, sends CMD_30005 with the drop's code.
 * Each reply shows the granted goods, counts the claim, and closes the window after three or shows
 * the next drop. While open, the window is registered with DOverDelegate and DropBoxDelegate, and
 * OnClose removes both registrations.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene;
using BrateLix.Resources;
using BrateLix.Net;
using BralaVio.FightCorpse.VO.drop;
using System.Collections.Generic;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class DOverJinXi : BaseWindow
	{
		public GameObject free;
		public GameObject pay;
		public UITexture item1;
		public UITexture item2;
		public UITexture item3;
		public GameObject btnGet;
		public GameObject btnPay;
		public GameObject btnClose;
		public UILabel labTips;
		public UILabel labMsg;
		public UILabel labFTips;
		public UILabel labFMsg;
		public UILabel labItem1;
		public UILabel labItem2;
		public UILabel labItem3;
		private DropVO dropItem;
		/// <summary>
		/// The drop's server key, sent back in the CMD_30005 claim.
		/// </summary>
		private string code = string.Empty;
		/// <summary>
		/// Counts CMD_30005 replies: at 2 the pay view is shown, and at 3 the window closes.
		/// </summary>
		private int getCount = 0;
		private bool isSubmit = false;
		public GameObject qinahuacg_cg;
		public override void OnStart ()
		{
			btnGet.AddComponent<UIEventListener>().onClick = GetHandler;
			btnPay.AddComponent<UIEventListener>().onClick = GetHandler;
			if (btnClose!=null) {
				btnClose.AddComponent<UIEventListener>().onClick = TOnClose;
			}
			// Subscribed before Show so no reply is missed; OnClose unsubscribes.
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			Show();
			DOverDelegate.Instance.Add(RestoreScale);
			DropBoxDelegate.Instance.Add (tClose);
			
			base.OnStart ();
			if(qinahuacg_cg != null)
			{
				this.SetEffectRenderQueue(qinahuacg_cg.transform.parent.gameObject);
			}
		}
		
		private void Show()
		{
			if (SceneManager.Instance.overDropList!= null && SceneManager.Instance.overDropList.Count > 0) {
				// Consumes the head of the shared list; RemoveAt below removes it after copying.
				TDropVO tdv = SceneManager.Instance.overDropList[0];
				DropVO pitem = DropManager.Instance.GetDropVOById(tdv.drop_id);
				dropItem = new DropVO();
				dropItem.id = pitem.id;
				dropItem.msg1 = pitem.msg1;
				dropItem.msg2 = pitem.msg2;
				dropItem.price = pitem.price;

				dropItem.serverKey = tdv.code;
				dropItem.items = new List<ItemVO>();
				string[] data = tdv.itemStr.Split('|');
				// Kept items follow the template's order, not the order in the item string. For
				// example, "9|3|7" keeps the template items with ids 3, 7 and 9 in template order.
				// A piece that is not a number makes int.Parse throw.
				foreach (ItemVO vo in pitem.items)
				{
					for (int i =0;i<data.Length;i++){
						if (vo.id == int.Parse(data[i])){
							dropItem.items.Add(vo);
						}
					}
				}
				SceneManager.Instance.overDropList.RemoveAt(0);
			}
			// The third drop switches to the pay view, and isSubmit is passed on to GetGoodsWin.
			if (getCount == 2) {
				pay.SetActive(true);
				free.SetActive(false);
				isSubmit = true;
			}else
			{
				pay.SetActive(false);
				free.SetActive(true);
				isSubmit = false;
			}
			// The window closes here only if no drop has been loaded yet; later calls with an
			// empty list leave the previous dropItem in place.
			if (dropItem!=null) {
				labTips.text = dropItem.msg1;
				labMsg.text = dropItem.msg2;
				labFTips.text = dropItem.msg1;
				labFMsg.text = dropItem.msg2;
				code = dropItem.serverKey;
				// The drop must keep at least three items, or indexing fails.
				ItemVO item = dropItem.items[0];
				item1.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(item.icon);
				labItem1.text = "x" + item.num;
				item = dropItem.items[1];
				item2.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(item.icon);
				labItem2.text = "x" + item.num;
				item = dropItem.items[2];
				item3.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(item.icon);
				labItem3.text = "x" + item.num;
			}else
			{
				this.Close();
			}
		}
		void RestoreScale()
		{
			transform.localScale = Vector3.one;
		}
		
		private void GetHandler(GameObject go)
		{
			// A positive price goes through PayMentCheck with SubmitHandler as its callback; a
			// free drop submits at once.
			if (dropItem.price > 0)
			{
				SceneManager.Instance.CurrentSence.PayMentCheck(string.Empty, dropItem.price, SubmitHandler);
			}
			else
			{
				SubmitHandler();
			}
		}
		
		private void SubmitHandler()
		{
			CCMD30005 data = new CCMD30005();
			data.code = code;
			SendDataToServer(CMD.CMD_30005, data);
		}
		
		private void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch (cmd)
			{
			case CMD.CMD_30005:
				// The goods window opens only when something was granted, but the claim is counted
				// either way.
				if(data.gotGoodsDic.Values.Count>0){
					GetGoodsWin win  =	ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
					win.SetData(data.gotGoodsDic,isSubmit);
				}
				getCount++;
				if(getCount==3){
					Close();
				}else{
					Show();
				}
				// Hidden by scale rather than closed. RestoreScale, run through DOverDelegate, restores
				// it.
				this.transform.localScale = Vector3.zero;
				break;
			}
		}
		
		/// <summary>
		/// Raises the close event.
		/// </summary>
		/// <param name="button">Button.</param>
		public override void OnClose (GameObject button)
		{
			DropBoxDelegate.Instance.Remove (tClose);
			DOverDelegate.Instance.Remove(RestoreScale);
			// Clears the static AI stop flag so AI resumes once the window closes.
			BaseAIController.isStop = false;
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			base.OnClose (button);
		}
		private void TOnClose(GameObject button)
		{
			tClose();
		}
		/// <summary>
		/// Also registered with DropBoxDelegate, so outside code can end the fuben and close this
		/// window the same way the close button does.
		/// </summary>
		private void tClose()
		{
			// 关闭结束的副本
			FuBenEndTimerWin.Instance.Submit ();
			BaseAIController.isStop = false;
			Close();
		}
	}
}
