/*
 * Fills and drives the detail panel for one selected map. SetData writes the map's name, the
 * role's current and maximum energy, a recommended level and a drop list chosen by the model
 * number, then shows icons for up to three listed monsters. When Unity calls Start, the panel
 * slides in from the right. The start button only forwards the map id through
 * OnStarFuBenDelegateEvent, which the owner must assign. The helper button slides the
 * owner-supplied mapList off screen and opens a friend-picking window. That window's close
 * callback slides the list back and rewires the button, and its select callback stores the chosen
 * friend in FriendManager and swaps the button's avatar.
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
using BrateLix.Scene.Characters;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Monster;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Common;

/// <summary>
/// 副本详细界面
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenDetail : MonoBehaviour
    {
        /// <summary>
        /// 体力值
        /// </summary>
        public UILabel labPower;
        /// <summary>
        /// 副本名
        /// </summary>
        public UILabel labName;
        /// <summary>
        /// 推荐等级
        /// </summary>
        public UILabel labRCLevel;
        /// <summary>
        /// 介绍
        /// </summary>
        public UILabel labInfo;
        /// <summary>
        /// 怪物列表
        /// </summary>
        public UITexture[] Monsters;
        /// <summary>
        /// 掉落列表
        /// </summary>
        public UITexture[] Drop;
        /// <summary>
        /// 开始按钮
        /// </summary>
        public GameObject btnStart;
        /// <summary>
        /// 援兵按钮
        /// </summary>
        public GameObject btnFriend;
        /// <summary>
        /// 副本列表
        /// </summary>
        public GameObject mapList;
        /// <summary>
        /// Holds the map from the last SetData call. OnStart sends its id, so SetData must run
        /// before the start button is used.
        /// </summary>
        [HideInInspector]
        public MapVO mapVO;
        [HideInInspector]
        public StarFuBenDelegateEvent OnStarFuBenDelegateEvent;
        /// <summary>
        /// The friend window opened by OnAddFriend, kept so its callbacks and curFriendId can be
        /// set right after it is shown.
        /// </summary>
        SelectFriendWindow selectFriendWindow;
        // Use this for initialization
        void Awake()
        {
            // Clears any helper chosen before, so a freshly woken panel starts with no helper and
            // OnAddFriend passes no current friend id.
            FriendManager.Instance.fightFriendVO = null;
            // Both buttons must already carry a UIEventListener, because this uses GetComponent
            // rather than AddComponent.
            btnStart.GetComponent<UIEventListener>().onClick = OnStart;
            btnFriend.GetComponent<UIEventListener>().onClick = OnAddFriend;
        }
        // Use this for initialization
        void Start()
        {
            // Parks the panel two screen widths to the right, then tweens it over 0.5 seconds to x
            // = 235, so it slides in from off screen. With a width of 1280, for example, it starts
            // at x = 2560.
            transform.localPosition = new Vector3(2 * Screen.width, 0, 0);
            TweenPosition.Begin(gameObject, 0.5f, new Vector3(235, 0, 0));
        }
        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="vO"></param>
        public void SetData(MapVO vO,int model)
        {
            // Model 1, 2 or 3 picks bastLevel and dropid, middle and dropid1, or difficult and
            // dropid2. Any other value keeps the defaults below.
            mapVO = vO;
            labName.text = vO.name;
            // Energy is read from RoleManager when SetData runs. For example, energy 30 with
            // max_energy 60 shows "30/60".
            labPower.text = RoleManager.Instance.roleBaseInfo.energy + "/" + RoleManager.Instance.roleBaseInfo.max_energy;
            // These defaults apply when model is not 1, 2 or 3: the label shows level 1 and the
            // drop block below is skipped.
            int rcLevel = 1;
            DropVO dropvo = null;
            switch (model)
            {
                case 1:
                    rcLevel = vO.bastLevel;
                    dropvo = DropManager.Instance.GetDropVOById(mapVO.dropid);
                    break;
                case 2:
                    rcLevel = vO.middle;
                    dropvo = DropManager.Instance.GetDropVOById(mapVO.dropid1);
                    break;
                case 3:
                    rcLevel = vO.difficult;
                    dropvo = DropManager.Instance.GetDropVOById(mapVO.dropid2);
                    break;
            }
            labRCLevel.text = LanguageManager.Instance.GetValueByKey("FUBEN_WINDOW_RE_LEVEL") + rcLevel;
            labInfo.text = vO.msg;
            // Every drop and monster slot is hidden first, through its parent object, so slots
            // from an earlier SetData call do not linger. Only slots filled below are shown again.
            foreach (UITexture tex in Drop) {
                tex.transform.parent.gameObject.SetActive(false);
            }
            foreach (UITexture tex in Monsters) {
                tex.transform.parent.gameObject.SetActive(false);
            }
            MonsterVo vom = null;
            if (dropvo != null)
            {
                // Each shown item with a known goods entry takes the next slot, up to the slots
                // there are.
                int index = 0;
                foreach (BralaVio.FightCorpse.VO.drop.ItemVO item in dropvo.items)
                {
                    if (item.isshow == 1 && index < Drop.Length)
                    {
                            BrateLix.Scene.VO.BackPack.GoodsBasic goodbase = BrateLix.Scene.BackPack.GoodsListManage.Instance.getBasicGood(item.goods_id);
                            if (goodbase != null)
                            {
                                Drop[index].mainTexture = goodbase.goodsIcon();
                                Drop[index].transform.parent.gameObject.SetActive(true);
                                index++;
                            }
                    }
                }
            }
            // showMonster is a comma-separated id list, and each entry is parsed with int.Parse.
            // Only entries 0 to 2 are read. Entry i always goes to Monsters[i], so an unknown id
            // leaves its slot hidden instead of shifting later monsters forward. For example,
            // "5,9,12,7" fills slots 0 to 2 from ids 5, 9 and 12 and ignores 7.
            string[] str = mapVO.showMonster.Split(',');
            for (int i = 0; i < str.Length;i++ )
            {
                if (i > 2) break;
                string id = str[i];
                vom = MonsterManager.Instance.GetMonsterVo(int.Parse(id));
                if (vom != null)
                {
                    Monsters[i].mainTexture = ResourcesManager.Instance.LoadTexture("mstIcon/" + vom.icon);
                    Monsters[i].transform.parent.gameObject.SetActive(true);
                }
            }
            // Makes the panel visible after it is filled. FuBenWindow hides it in its own SetData
            // until a row is selected.
            if(!gameObject.activeInHierarchy){
                gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 开始副本
        /// </summary>
        /// <param name="go"></param>
        void OnStart(GameObject go)
        {
            // Only reports the chosen map id. Entering the map is left to the delegate's owner,
            // FuBenWindow.OnStarFuBen.
            if (OnStarFuBenDelegateEvent != null)
            {
                this.OnStarFuBenDelegateEvent(mapVO.id);
            }
        }
        /// <summary>
        /// 添加援兵
        /// </summary>
        /// <param name="go"></param>
        void OnAddFriend(GameObject go)
        {
            // Unhooks the button while the friend window is open so further clicks do not open it
            // again. OSelFriendClose restores the handler.
            btnFriend.GetComponent<UIEventListener>().onClick = null;
            // Slides the map list two screen widths to the left in 0.2 seconds, clearing room for
            // the friend window.
            TweenPosition.Begin(mapList, 0.2f, new Vector3(-2 * Screen.width, 0, 0));
            selectFriendWindow = SceneManager.Instance.CurrentSence.ShowWindow("SelectFriendWindow").GetComponent<SelectFriendWindow>();
            selectFriendWindow.OnCloseEvent = OSelFriendClose;
            selectFriendWindow.OnSelectFriendDelegateEvent = OSelFriend;
            // Passes the current helper's player_id so the window knows it. With no helper,
            // curFriendId is left as the window set it.
            if (FriendManager.Instance.fightFriendVO != null)
            {
                selectFriendWindow.curFriendId = FriendManager.Instance.fightFriendVO.player_id;
            }
        }
        void OSelFriendClose()
        {
            // Returns the list to x = -232, the same spot FuBenWindow tweens it to when it opens.
            TweenPosition.Begin(mapList, 0.2f, new Vector3(-232, 0, 0));
            btnFriend.GetComponent<UIEventListener>().onClick = OnAddFriend;
        }
        void OSelFriend(BrateLix.Scene.VO.Friend.FriendVO friendVO)
        {
            // A null friendVO clears the helper and brings back the spAdd icon. Otherwise the
            // avatar child is shown, with sprite avatar1 when sex is 1 and avatar2 for any other
            // value. Both children are found by name and must exist under the button.
            FriendManager.Instance.fightFriendVO = friendVO;
            if (FriendManager.Instance.fightFriendVO != null)
            {
                btnFriend.transform.FindChild("spAdd").gameObject.SetActive(false);
                btnFriend.transform.FindChild("avatar").gameObject.SetActive(true);
                if (FriendManager.Instance.fightFriendVO.sex == 1)
                {
                    btnFriend.transform.FindChild("avatar").GetComponent<UISprite>().spriteName = "avatar1";
                }
                else
                {
                    btnFriend.transform.FindChild("avatar").GetComponent<UISprite>().spriteName = "avatar2";
                }
            }
            else
            {
                btnFriend.transform.FindChild("spAdd").gameObject.SetActive(true);
                btnFriend.transform.FindChild("avatar").gameObject.SetActive(false);
            }

        }

    }
}
