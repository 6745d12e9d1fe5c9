/*
 * Shows one row of the map list for the selected model. SetData reads the energy, status and star
 * fields for model 1, 2 or 3 and derives isOpened and isPass from the status. It then sets the
 * row's labels, lock icon, stars and click handler to match. OnChangeModel reruns SetData with the
 * stored map. Only open rows get a click handler, which reports the row and its map through
 * OnClickFuBenListItem. Select swaps the background sprite to mark the current row.
 */
using UnityEngine;
using BrateLix.Scene;
using BrateLix.Net;
using BrateLix.Scene.VO;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;

/// <summary>
/// 副本列表子项
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Raised with the clicked row and its map. FuBenWindow uses it to move the highlight and fill
    /// the detail panel.
    /// </summary>
    public delegate void ClickFuBenListItemDelegateEvent(FuBenListItem item,MapVO mapVO);
    public class FuBenListItem : MonoBehaviour
    {
        /// <summary>
        /// 名字
        /// </summary>
        public UILabel labName;
        /// <summary>
        /// 体力值
        /// </summary>
        public UILabel labPower;
        /// <summary>
        /// 新
        /// </summary>
        public UILabel labNew;
        /// <summary>
        /// 锁定
        /// </summary>
        public UILabel labLock;
        /// <summary>
        /// 通过
        /// </summary>
        public UILabel labPass;
        /// <summary>
        /// 未开放
        /// </summary>
        public UILabel labClose;
        /// <summary>
        /// 锁定信息
        /// </summary>
        public UILabel labLockMsg;
        /// <summary>
        /// 锁定图标
        /// </summary>
        public UISprite spLock;
        /// <summary>
        /// 背景
        /// </summary>
        public UISprite bg;
        /// <summary>
        /// 星星集合
        /// </summary>
        public GameObject[] Stars;
        /// <summary>
        /// Stored by SetData and reused by OnChangeModel and OnClickItem, so SetData must run
        /// first.
        /// </summary>
        [HideInInspector]
        public MapVO mapVO;
        [HideInInspector]
        public ClickFuBenListItemDelegateEvent OnClickFuBenListItem;
        /// <summary>
        /// 副本是否开启
        /// </summary>
        [HideInInspector]
        public bool isOpened = false;
        /// <summary>
        /// 是否可以进入
        /// </summary>
        [HideInInspector]
        public bool isPass = false;

        // Use this for initialization
        void Awake()
        {
            // These labels are localized once at wake. SetData only shows or hides them.
            labPass.text = LanguageManager.Instance.GetValueByKey("LABLE_210");
            labNew.text = LanguageManager.Instance.GetValueByKey("LABLE_209");
            labLock.text = LanguageManager.Instance.GetValueByKey("LABLE_211");
        }

        public void OnChangeModel(int model)
        {
            SetData(mapVO, model);
        }
        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="vO"></param>
        public void SetData(MapVO vO,int model)
        {
            mapVO = vO;
            labName.text = vO.name;
            foreach (GameObject go in Stars)
            {
                go.SetActive(false);
            }
            // Both flags are reset before the switch, so a model outside 1 to 3 leaves the row
            // closed and labPower keeps its old text.
            isOpened = false;
            isPass = false;
            switch (model)
            {
                case 1:
                    labPower.text = LanguageManager.Instance.GetValueByKey("FUBEN_WINDOW_POWER") + vO.energy1;
                    // A status above 0 opens the row, and a status above 1 also marks it passed.
                    // For example, status_1 = 1 gives open but not passed, and status_1 = 2 gives
                    // both.
                    if (vO.status_1 > 0)
                        isOpened = true;
                    if (vO.status_1 > 1)
                        isPass = true;
                    break;
                case 2:
                    labPower.text = LanguageManager.Instance.GetValueByKey("FUBEN_WINDOW_POWER") + vO.energy2;
                    if (vO.status_2 > 0)
                        isOpened = true;
                    if (vO.status_2 > 1)
                        isPass = true;
                    break;
                case 3:
                    labPower.text = LanguageManager.Instance.GetValueByKey("FUBEN_WINDOW_POWER") + vO.energy3;
                    if (vO.status_3 > 0)
                        isOpened = true;
                    if (vO.status_3 > 1)
                        isPass = true;
                    break;
            }
            // The listener is reused across SetData calls, so changing the model does not stack
            // listeners.
            var listener = GetComponent<UIEventListener>();
            if (listener == null)
            {
                listener = gameObject.AddComponent<UIEventListener>();
                
            }
            if (isOpened)
            {
                if (isPass)
                {
                    labPass.gameObject.SetActive(true);
                    int num = 0;
                    switch (model)
                    {
                        case 1:
                            num = mapVO.star_1;
                            break;
                        case 2:
                            num = mapVO.star_2;
                            break;
                        case 3:
                            num = mapVO.star_3;
                            break;
                    }
                    // Lights the first num stars, capped at Stars.Length. For example, star_2 = 2
                    // with three stars under model 2 shows two.
                    for (int i = 0; i < num; i++)
                    {
                        if (i < Stars.Length)
                        {
                            Stars[i].SetActive(true);
                        }
                    }
                    labNew.gameObject.SetActive(false);
                }
                else
                {
                    labPass.gameObject.SetActive(false);
                    labNew.gameObject.SetActive(true);                    
                }
                labPower.gameObject.SetActive(true);
                labClose.gameObject.SetActive(false);
                labLockMsg.gameObject.SetActive(false);                
                spLock.gameObject.SetActive(false);
                // Resets the background to the unselected sprite. FuBenWindow then marks one row
                // with Select(true).
                Select(false);
                listener.onClick = OnClickItem;
            }
            else
            {
                labPass.gameObject.SetActive(false);
                labNew.gameObject.SetActive(false);
                labPower.gameObject.SetActive(false);
                labClose.gameObject.SetActive(true);
                spLock.gameObject.SetActive(true);
                // Closed rows get their own background sprite and no click handler, so clicking
                // cannot select them.
                bg.spriteName = "instance03";
               listener.onClick = null;
            }
           
        }
        /// <summary>
        /// Only swaps the background sprite and keeps no selected state of its own.
        /// </summary>
        public void Select(bool selected)
        {
            if (selected)
            {
                bg.spriteName = "listselbg";
            }
            else
            {
                bg.spriteName = "instance02";
            }
        }
       void OnClickItem(GameObject item)
        {
            if(OnClickFuBenListItem!=null){
               this.OnClickFuBenListItem(this,mapVO);
            }
        }

      
    }
}
