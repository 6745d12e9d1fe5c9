/*
 * Fills one shop row from a ShopGoodsVo: star rating, price by shop type, name and icon. Stars are
 * drawn from an EquipVO built from goods_id before the basic data is checked, so a row without
 * basic data still gets its stars but no price, name or icon.
 */
using UnityEngine;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.Shop;
using BrateLix.Net.Command;
namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ShopItem : MonoBehaviour {
		public UILabel labPrice;
		public UILabel labName;
		public UITexture icon;
		public UISprite price_icon;

		public GameObject btnBuy;
		public GameObject btnTry;

		public BrateLix.Scene.Shop.Vo.ShopGoodsVo shopGoodsVO;

		public void SetData(int type, BrateLix.Scene.Shop.Vo.ShopGoodsVo vO){
			shopGoodsVO=vO;
			EquipVO equipvo = Common.EquipManager.Instance.GetEquipByGoodsInfo (GoodsListManage.Instance.MakeGoodsInfoByTypeId(shopGoodsVO.goods_id));
				
				EquipUtils.ShowStar(transform,equipvo);
			if(shopGoodsVO.basic == null){
				return;
			}
			// Xianshi uses xs_price; Rongyu uses honour with a 50 by 50 honour sprite; every other
			// shop type uses price.
			if(type==(int)ShopConst.SHOP_TYPE.Xianshi){
				
				labPrice.text =shopGoodsVO.xs_price.ToString();
				
			}else{
				if(type==(int)ShopConst.SHOP_TYPE.Rongyu){
					labPrice.text=shopGoodsVO.honour.ToString();
					price_icon.spriteName="honour";
					price_icon.width = 50;
					price_icon.height = 50;
				}else{
					labPrice.text=shopGoodsVO.price.ToString();
				}
				// Equipment outside the Xianshi shop shows btnTry and moves btnBuy to (71, -99,
				// 0).
				if(shopGoodsVO.basic.type==GoodsConst.CTYPE_EUIP){
					btnBuy.transform.localPosition=new Vector3(71,-99,0);
					btnTry.gameObject.SetActive(true);

				}

			}

			labName.text=shopGoodsVO.basic.goods_name;
			icon.mainTexture=shopGoodsVO.basic.goodsIcon();

		}

	}
}
