using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Pay;
using BralaVio.FightCorpse.VO.LiBao;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// 礼包窗口: shows one gift pack (ShopManager.ShowLiBaoWin). The pack is bought in the store
	/// through PayManager; only a paid answer asks the server for the goods (30007).
	/// </summary>
	public class LiBaoBaseWin : BaseWindow
	{
		// 礼包物品
		public Transform goodsList;

		public GameObject btnBuy;

		protected LiBaoVO liBaoVO;

		public override void OnStart()
		{
			btnBuy.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_221");
			btnBuy.AddComponent<UIEventListener>().onClick = OnBuy;
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			base.OnStart();
		}

		/// <summary>
		/// Each record of goods ("goodsId|num" or "goodsId|num|star") shows as an icon with its
		/// count. Ids 1 to 5 (gold, cash, energy, love, exp) are not in the catalogue and show the
		/// icon of their id.
		/// </summary>
		public void SetData(LiBaoVO vo)
		{
			liBaoVO = vo;
			int index = 0;
			foreach (string goodsRecord in vo.goods.Split(','))
			{
				string[] goodsInfo = goodsRecord.Split('|');
				int goodsId = int.Parse(goodsInfo[0]);
				WeaponItem item = InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
				item.transform.parent = goodsList;
				item.transform.localPosition = new Vector3(index * 91, 0, 0);
				item.transform.localScale = Vector3.one;
				if (GoodsListManage.Instance.getBasicGood(goodsId) != null)
				{
					item.SetData(EquipManager.Instance.GetEquipByGoodsInfo(GoodsListManage.Instance.MakeGoodsInfoByTypeId(goodsId)));
				}
				else
				{
					item.icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_" + goodsId);
				}
				item.labCount.text = "x" + goodsInfo[1];
				index++;
			}
		}

		private void OnBuy(GameObject button)
		{
			PayManager.Instance.Pay(liBaoVO.identifier, OnPaid);
		}

		/// <summary>
		/// 付款成功才发货
		/// </summary>
		private void OnPaid(string paykey, string security)
		{
			CCMD30007 data = new CCMD30007();
			data.id = liBaoVO.id;
			SendDataToServer(CMD.CMD_30007, data);
		}

		private void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch (cmd)
			{
				case CMD.CMD_30007:
					Close();
					if (data.gotGoodsDic.Values.Count > 0)
					{
						GetGoodsWin win = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
						win.SetData(data.gotGoodsDic);
					}
					break;
			}
		}

		public override void OnClose(GameObject button)
		{
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			base.OnClose(button);
		}
	}
}
