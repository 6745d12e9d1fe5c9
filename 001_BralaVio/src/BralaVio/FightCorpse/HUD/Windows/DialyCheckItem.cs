/*
 * Drives one cell of the daily check-in grid. SetData shows the reward icon and count, makes the
 * cell clickable only when its status is 可检查, and marks it as checked when the status is 2.
 * SetCheked removes the click handler and shows the checked look.
 */
using UnityEngine;
using BrateLix.Scene.DialyCheck;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class DialyCheckItem : MonoBehaviour
	{

		//图片
		public UITexture icon;

		public UILabel labNum;

		public UISprite bgSprite;

		public GameObject btnChecked;
	
		[HideInInspector]
		public DialyCheckVO dialyCheckVO;

		public DialyCheckItem()
		{
		}
		
		public void SetData(DialyCheckVO vo)
		{
			dialyCheckVO = vo;
			btnChecked.SetActive(false);
			
			GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(dialyCheckVO.goods);
			if (goodsBasic != null)
			{
				icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(goodsBasic.icon);
			}
			else
			{
				// When no goods record is found, the icon is loaded by the name "icon_" plus the
				// goods id.
				icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon("icon_" + dialyCheckVO.goods);
			}
			icon.width = 106;
			icon.height = 106;
			labNum.text = " x" + dialyCheckVO.num;


			//默认可以点木有效果,不能点
			GetComponent<UIButton>().enabled = false;
			if (dialyCheckVO.status == DialyCheckStatus.可检查)
			{
				bgSprite.spriteName = "registeritk02";
				GetComponent<UIButton>().tweenTarget = icon.gameObject;
				// This is the only branch that enables the button.
				GetComponent<UIButton>().enabled = true;
			}
			else if (dialyCheckVO.status == 2)
			{
				SetCheked();
			}
		}
		
		public void SetCheked()
		{
			UIEventListener uiel = this.GetComponent<UIEventListener>();
			if(uiel != null){
				uiel.onClick = null;
			}
			
			bgSprite.spriteName = "bbznk02";
			
			btnChecked.SetActive(true);
			
			GetComponent<UIButton>().enabled = false;
			
			labNum.text = " ";
			
			// A dark tint marks the reward as already taken.
			icon.color = new Color(0.28444445f,0.23137255f,0.23137255f,1);
			
		}

	}
}
