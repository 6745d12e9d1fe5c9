/*
 * Shows the materials produced by decomposition in a fixed 4×4 grid of 16 slots, created once in
 * OnAwake. ShowSelGoodsList clears every slot, then fills slots from the first one in dictionary
 * order. Each filled slot stores its goods id in its object name, and OnShowMaterialTip parses
 * that name to open the goods tip.
 */
using UnityEngine;

using BrateLix.HUD.Windows;
using BrateLix.Resources;
using System.Collections.Generic;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO.Material;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// De compose material window.
	/// </summary>
	public class DeComposeMaterialWindow : BaseWindow
	{
		/// <summary>
		/// Parent transform for the grid slots; positions are relative to it.
		/// </summary>
		public Transform listTr;

		/// <summary>
		/// The sel goods U ilist.
		/// </summary>
		private List<GameObject> selGoodsUIList = new List<GameObject>();
		
		/// <summary>
		/// Called when [awake].
		/// </summary>
		public override void OnAwake()
		{
			base.transform.FindChild("Anchor/SelGoodsContent/btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_60");
			base.transform.FindChild("bg/decomTitle/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_61");
			
			base.OnAwake();

			int col = 0;
			int row = 0;
			for (int i = 0; i < 16; i++) {
				var go = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");

				var item = go.transform;
				// Slots are laid out four per row, 96 units apart. For example, i = 5 gives col 1
				// and row 1, at (96, -96).
				col = i % 4;
				row = i / 4;
				item.transform.parent = listTr.transform;
				item.transform.localPosition = new Vector3(96 * col, -row * 96, 0);
				item.transform.localScale = Vector3.one;
				// The listener is added here so ShowSelGoodsList only has to set or clear onClick.
				item.gameObject.AddComponent<UIEventListener>();
				selGoodsUIList.Add(go.gameObject);

			}
		}
		
		/// <summary>
		/// Called when [start].
		/// </summary>
		public override void OnStart()
		{
			// Runs the new-step check before the base start, then plays this window's sound,
			// looked up by id.
			BralaVio.FightCorpse.Scene.NewStep.NewStepManager.Instance.CheckNewStep();
			
			base.OnStart();

			BralaVio.FightCorpse.Audio.AudioVO av = BralaVio.FightCorpse.Audio.SoundsManager.Instance.GetAudioVoById(1139);

			BralaVio.FightCorpse.Audio.AudioManager.Instance.PlaySound(av, gameObject);
		}
		
		/// <summary>
		/// Shows the sel goods list.
		/// </summary>
		public void ShowSelGoodsList(Dictionary<int, MaterialDeComposeVO> dic)
		{
			// Every slot is cleared first, so entries from an earlier call don't stay visible when
			// the new dictionary is smaller.
			for (int i = 0; i < selGoodsUIList.Count; i++)
			{
				Transform item = selGoodsUIList[i].transform;
				EquipUtils.ShowStar(item, null);
				item.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
				item.FindChild("labCount").GetComponent<UILabel>().text = string.Empty;
				item.FindChild("labID").GetComponent<UILabel>().text = string.Empty;

				item.GetComponent<UIEventListener>().onClick = null;
			}
			
			int countI = 0;
			// Slot index follows dictionary order; the dictionary must hold at most 16 entries,
			// one per slot.
			foreach (MaterialDeComposeVO vo in dic.Values)
			{
				GoodsBasic baseVo = GoodsListManage.Instance.getBasicGood(vo.goods_id);
				Transform item = selGoodsUIList[countI].transform;
				// The slot's name carries the goods id so OnShowMaterialTip can read it back.
				item.name = vo.goods_id.ToString();
				item.FindChild("icon").GetComponent<UITexture>().mainTexture = baseVo.goodsIcon();
				item.FindChild("labCount").GetComponent<UILabel>().text = vo.num.ToString();
				item.GetComponent<UIEventListener>().onClick = OnShowMaterialTip;

				countI++;
			}
		}
		
		#region 材料
		
		/// <summary>
		/// Ons the show material tip.
		/// </summary>
		/// <param name="btn">Button.</param>
		private void OnShowMaterialTip(GameObject btn)
		{
			// int.Parse relies on the numeric name set in ShowSelGoodsList.
			int goodId = int.Parse(btn.name);
			EquipUtils.ShowGoodsTipsByGoodsId(goodId);
		}
		#endregion
	}
}
