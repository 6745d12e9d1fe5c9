/*
 * The map-selection window for one city. SetData looks up the city, restores the model saved for
 * it (falling back to 1) and builds a FuBenListItem row for each shown map. It then selects the
 * last open row in the FuBenDetail panel, scrolls toward it and slides the list in. Changing the
 * model through FuBenModelWindow re-renders every row and selects the first one. Starting a map
 * records the level, saves the scroll offset and model under the city id, and asks SceneManager to
 * enter the map. The window listens for server command 30003 from OnAwake until OnClose.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Net;
using BrateLix.Resources;
using BrateLix.Scene.VO;
using BrateLix.Net.Command;
using BrateLix.LocalData;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.NewStep;

/// <summary>
/// 副本面板
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenWindow : BaseWindow
    {
        /// <summary>
        /// The key prefix for the saved scroll offset. OnStarFuBen appends "_" and the city id, so
        /// city 5 gives FUBEN_LAST_VIEW_POS_5.
        /// </summary>
        public static string FUBEN_LAST_VIEW_POS = "FUBEN_LAST_VIEW_POS";
        /// <summary>
        /// 标题
        /// </summary>
        public UILabel titleTxt;
        /// <summary>
        /// 副本详情
        /// </summary>
        public FuBenDetail fuBenDetail;
        /// <summary>
        /// 副本列表
        /// </summary>
        public GameObject mapList;
        /// <summary>
        /// 副本列表
        /// </summary>
        public UIScrollView FubenListScrollView;
        /// <summary>
        /// 模式
        /// </summary>
        public UIButton btnModel;
        /// <summary>
        /// 奖励
        /// </summary>
        public UIButton btnAward;
        private CityVO cityVo;
        private List<MapVO> mapArr;
        private FuBenListItem selectItem;
        /// <summary>
        /// The 1-based model used for every row, for the detail panel and for the level recorded on
        /// start.
        /// </summary>
        public int selModel = 1;
        private List<FuBenListItem> fuBenListItemList;

        public override void OnAwake()
        {
            // These paths must match the window's prefab hierarchy, or the lookups find nothing.
            transform.FindChild("Anchor_Left/MapList/top/btnAward/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_39");
            transform.FindChild("Anchor_Left/MapInfo/Power/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_40");
            transform.FindChild("Anchor_Left/MapInfo/Monster/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_41");
            transform.FindChild("Anchor_Left/MapInfo/Dorp/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_42");
            transform.FindChild("Anchor_Left/MapInfo/btnStart/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_43");
            transform.FindChild("Anchor_Left/MapInfo/filghtFriend/spAdd/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_44");
            
            btnModel.gameObject.AddComponent<UIEventListener>().onClick = OnSelModel;
            btnAward.gameObject.AddComponent<UIEventListener>().onClick = OnShowFuBenAward;
            // FuBenDetail only forwards the map id. This window performs the scene entry in
            // OnStarFuBen.
            fuBenDetail.OnStarFuBenDelegateEvent = OnStarFuBen;
            fuBenListItemList = new List<FuBenListItem>();
            base.OnAwake();
            // This subscription is removed in OnClose.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }
        public override void OnStart()
        {
            //检测是否引导模式
            NewStepManager.Instance.CheckNewStep();
            base.OnStart();

        }
        public void SetData(int city_id)
        {
            // Stays hidden until a row is clicked, because FuBenDetail.SetData reactivates it. The
            // detail panel also gets mapList so its friend flow can slide this list.
            fuBenDetail.gameObject.SetActive(false);
            fuBenDetail.mapList = this.mapList;
            cityVo = MapManager.Instance.GetCityVOById(city_id);
            if (cityVo != null)
            {
                if (cityVo.IsSpecCity)
                {
                    btnAward.gameObject.SetActive(false);
                }
                selModel = LocalDataManager.Instance.GetFuBenModel(cityVo.id);
                // A stored 0 or any value above 3 falls back to model 1.
                if (selModel == 0 || selModel > 3)
                    selModel = 1;
                // Runs before this call builds any rows, so on the first SetData it only sets
                // selModel and the button label. The rows below use selModel directly.
                OnSelFuBenModel(selModel);
                titleTxt.text = cityVo.name;
                mapArr = cityVo.maps;
                int openCount = 0;
                UITable mapTable = FubenListScrollView.transform.FindChild("content").GetComponent<UITable>();
                FuBenListItem curItem = null;
                foreach (MapVO map in mapArr)
                {
                    if (map.isShow)
                    {
                        GameObject go = InstantiateHUDObject("FubenListItem");
                        Transform trans = go.transform;
                        go.AddComponent<UIDragScrollView>().scrollView = this.FubenListScrollView;
                        trans.parent = mapTable.transform;
                        // Every row starts at the same local position. Setting repositionNow on
                        // the UITable below lays them out.
                        trans.localPosition = new Vector3(-15, -44, 0);
                        trans.localScale = Vector3.one;
                        curItem = go.GetComponent<FuBenListItem>();
                        fuBenListItemList.Add(curItem);
                        curItem.SetData(map, selModel);
                        // Each row object is named by its map id.
                        go.name = map.id.ToString();
                        curItem.OnClickFuBenListItem = ClickFuBenListItem;
                        // The last open row ends up selected, and openCount counts open rows.
                        if (curItem.isOpened || curItem.isPass)
                        {
                            selectItem = curItem;
                            openCount++;
                        }
                    }
                }
                mapTable.repositionNow = true;
                FubenListScrollView.ResetPosition();
                // The detail panel is filled only when at least one row is open or passed.
                // Otherwise it stays hidden.
                if (selectItem != null)
                {
                    ClickFuBenListItem(selectItem, selectItem.mapVO);
                }
                // Scrolls so open rows past the third come into view, at 88 units per row. For
                // example, 5 open rows move the content by (5 - 3) * 88 = 176.
                if (openCount > 3)
                {
                    openCount -= 3;

                    FubenListScrollView.MoveRelative(new Vector3(0, openCount * 88, 0));
                }
            }
            // Slides the list in from two screen widths to the left to x = -232 over 0.5 seconds.
            // This runs even when the city id is not found.
            mapList.transform.localPosition = new Vector3(-2 * Screen.width, 0, 0);
            TweenPosition.Begin(mapList, 0.5f, new Vector3(-232, 0, 0));
            // The award badge comes from NoticeManager for this city and is checked again on
            // command 30003.
            btnAward.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.ChecFubenNotice(cityVo);
        }

        void OnSelModel(GameObject item)
        {
            FuBenModelWindow win = ShowWindow("FuBenModelWindow").GetComponent<FuBenModelWindow>();
            win.OnSelFuBenModel = OnSelFuBenModel;
            // passLevel sets how many model buttons are enabled, and selModel sets which one is
            // checked.
            win.SetData(cityVo.passLevel, selModel);
        }
        /// <summary>
        /// 点击副本
        /// </summary>
        /// <param name="item"></param>
        /// <param name="vo"></param>
        void ClickFuBenListItem(FuBenListItem item, MapVO vo)
        {
            // Only one row is highlighted at a time: the previous row is reset before the new one
            // is marked.
            if (selectItem != null)
            {
                selectItem.Select(false);
            }
            selectItem = item;
            fuBenDetail.SetData(vo,selModel);
            selectItem.Select(true);
        }
        /// <summary>
        /// 选择副本模式
        /// </summary>
        /// <param name="modle"></param>
        void OnSelFuBenModel(int modle)
        {
            selModel = modle;
            // Models 1 to 3 map to language keys LABEL16 to LABEL18, the same keys
            // FuBenModelWindow puts on its buttons. For example, model 2 reads LABEL17.
            modle = modle + 15;
            btnModel.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL" + modle);
            // Each row re-renders under the new model. The first row in the list is then selected
            // and shown in the detail panel, whatever its open state.
            int index = 0;
            foreach (FuBenListItem item in fuBenListItemList)
            {
                item.OnChangeModel(selModel);
                if (index == 0)
                {
                    ClickFuBenListItem(item, item.mapVO);
                }
                index++;
            }
            FubenListScrollView.ResetPosition();
        }
        /// <summary>
        /// 显示大奖
        /// </summary>
        /// <param name="go"></param>
        void OnShowFuBenAward(GameObject go)
        {
            FuBenAwardWindow win = ShowWindow("FuBenAwardWindow").GetComponent<FuBenAwardWindow>();
            win.SetData(cityVo);
        }
        /// <summary>
        /// 开始副本
        /// </summary>
        /// <param name="mapId"></param>
        public void OnStarFuBen(int mapId)
        {
            // CurFubenLevel is read by FuBenEndTimerWin when it reports the fight result.
            SceneManager.Instance.CurFubenLevel = selModel;
            // A transform's own position maps to zero in its local space, so pos works out to the
            // negated local position of the world origin in the scroll view's space. Only its y is
            // saved, keyed by city id.
            Vector3 pos = FubenListScrollView.transform.InverseTransformPoint(FubenListScrollView.transform.position);
            Vector3 end = FubenListScrollView.transform.InverseTransformPoint(Vector3.zero);
            pos = pos - end;
            LocalDataManager.Instance.SaveValue(FUBEN_LAST_VIEW_POS + "_" + cityVo.id, pos.y);
            LocalDataManager.Instance.SaveFuBenModel(cityVo.id,selModel);
            SceneManager.Instance.RequestEnterScence(cityVo.id,mapId);
        }


        void OnReceiveServerData(int cmd, BrateLix.Net.Command.BaseCommand data)
        {
            switch (cmd)
            {
                // Only command 30003 is handled here, and it re-checks the award badge.
                case 30003:
                    btnAward.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.ChecFubenNotice(cityVo);
                    break;
            }
        }

        public override void OnClose(UnityEngine.GameObject button)
        {
            // Removes the subscription added in OnAwake before the base close runs.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
