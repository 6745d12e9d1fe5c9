/*
 * Fills a scrollable table once on awake with one item for each equip returned by EquipManager. It
 * shows or hides the window by shifting it 10000 units in x and y rather than deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows {
	public class FullBagWindow : BrateLix.HUD.Windows.BaseWindow
	{
		private GameObject obj;
		private WeaponItemUI weaponCls;
		private Transform parent;
		/// <summary>
		/// Show subtracts this offset and Hide adds it, so calls must alternate; two Shows in a row
		/// move the window twice.
		/// </summary>
		private Vector3 vet3=new Vector3(10000, 10000, 0);
		private UIScrollView view;
		private List<EquipVO> list;
		private UITable table;
		public override void OnAwake ()
		{
			base.OnAwake ();
			this.transForm=transform;
			Init();
		}
		private void Init(){
			parent=transform.FindChild("box/Grid");
			view=transform.FindChild("box").GetComponent<UIScrollView>();
			table = parent.GetComponent<UITable>();
			list=EquipManager.Instance.GetEquipList();
			foreach (var equip in list)
			{
				obj=ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");
				weaponCls = obj.AddComponent<WeaponItemUI>();
				weaponCls.reFlush(equip);
				obj.transform.parent=parent;
				obj.AddComponent<UIDragScrollView>().scrollView=view;
			}
			// The table lays out the items on its next update, and ResetPosition returns the
			// scroll view to its start.
			table.repositionNow = true;
			view.ResetPosition();
		}
		public void Show(){
			this.transForm.localPosition-=vet3;
		}
		public void Hide(){
			this.transForm.localPosition+=vet3;
		}
	}
}
