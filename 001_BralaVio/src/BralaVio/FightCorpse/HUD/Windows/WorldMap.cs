using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 世界地图: one entry per city of MapManager. An opened city shows its dungeon list in
    /// FuBenWindow; a city the player has not opened yet only tells that it is locked.
    /// </summary>
    public class WorldMap : BaseWindow
    {
        /// <summary>
        /// 城市列表
        /// </summary>
        public UITable cityList;

        public override void OnStart()
        {
            Transform trans = null;
            foreach (CityVO city in MapManager.Instance.CityDic.Values)
            {
                GameObject go = InstantiateHUDObject("WorldMapCity");
                // The entry is named after its city id, which the click reads back.
                go.name = city.id.ToString();
                trans = go.transform;
                trans.parent = cityList.transform;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                trans.FindChild("labName").GetComponent<UILabel>().text = city.name;
                trans.FindChild("spLock").gameObject.SetActive(!city.isOpened);
                go.AddComponent<UIEventListener>().onClick = OnClickCity;
            }
            cityList.repositionNow = true;
            base.OnStart();
        }

        /// <summary>
        /// 选择城市
        /// </summary>
        void OnClickCity(GameObject item)
        {
            CityVO city = MapManager.Instance.GetCityVOById(int.Parse(item.name));
            if (!city.isOpened)
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("LABLE_211"));
                return;
            }
            FuBenWindow win = ShowWindow("FuBenWindow").GetComponent<FuBenWindow>();
            win.SetData(city.id);
        }
    }
}
