/*
 * Shows one clickable map tile. SetData loads the map's thumbnail from the FuBen texture folder
 * and writes its name and its energy1 cost, put into the localized "energy" text in place of
 * %count%. It also writes the best level and hides the LStart11, LStart22 and LStart33 sprites.
 * Clicking the tile opens FubenMsgPanel through HUDManager and passes it the city and map kept by
 * SetData.
 */
using System;

using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Net;
using BrateLix.Resources;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Common;

/// <summary>
/// 副本项
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenItem : GameBehaviour
    {
        /// <summary>
        /// 体力
        /// </summary>
        public UILabel labMp;
        /// <summary>
        /// 图片
        /// </summary>
        public UITexture LBg;
        /// <summary>
        /// 背景
        /// </summary>
        public UISprite LTitleBg;
        /// <summary>
        /// 标题
        /// </summary>
        public UILabel LTitleTxt;
        /// <summary>
        /// 最好等级
        /// </summary>
        public UILabel LBestTxt;
        /// <summary>
        /// 评价星星
        /// </summary>
        public UISprite LStart1;
        /// <summary>
        /// 评价星星
        /// </summary>
        public UISprite LStart2;
        /// <summary>
        /// 评价星星
        /// </summary>
        public UISprite LStart3;
        /// <summary>
        /// 评价星星
        /// </summary>
        public UISprite LStart11;
        /// <summary>
        /// 评价星星
        /// </summary>
        public UISprite LStart22;
        /// <summary>
        /// 评价星星
        /// </summary>
        public UISprite LStart33;
        private MapVO map;
        private CityVO cityvo;

        /// <summary>
        /// 副本信息窗口
        /// </summary>
        private FubenMsgPanel msgPanelCls;
        public override void OnAwake()
        {
            base.OnAwake();
            // A listener is added on wake. The click handler reads cityvo and map, so SetData must
            // run before the first click.
            gameObject.AddComponent<UIEventListener>().onClick = ClickHandler;
        }
        /// <summary>
        /// 设置背景
        /// </summary>
        /// <param name="cityVO"></param>
        /// <param name="vo"></param>
        public void SetData(CityVO cityVO, MapVO vo)
        {
            cityvo = cityVO;
            map = vo;
            LBg.mainTexture = ResourcesManager.Instance.LoadTexture("FuBen/" + vo.thumbnail);
            LTitleTxt.text = vo.name;
            // For example, an energy1 of 6 replaces %count% in the localized text with "6".
            labMp.text = LanguageManager.Instance.GetValueByKey("energy").Replace("%count%", vo.energy1.ToString());
            LBestTxt.text = LanguageManager.Instance.GetValueByKey("bestlevel") + vo.bastLevel;
            LStart11.gameObject.SetActive(false);
            LStart22.gameObject.SetActive(false);
            LStart33.gameObject.SetActive(false);
        }

        private void ClickHandler(GameObject go)
        {
            // The panel is looked up again on each click and shown with the values from the latest
            // SetData.
            msgPanelCls = HUDManager.Instance.ShowWindow("FubenMsgPanel").GetComponent<FubenMsgPanel>();
            msgPanelCls.Show(cityvo, map);
        }
    }
}
