/*
 * Draws one task row: name with progress, award slots, and a button styled by the task's state.
 * setData parses the award string the same way as the detail window, then styles the row. A new
 * task gets a marker sprite, a finished task gets a claim button calling TaskManager.GetTaskAward,
 * and every other state gets a grey, disabled button. The row does not listen for the server reply
 * itself.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class TaskItem : MonoBehaviour
    {
        public UILabel labName;
        public UISprite bg;
        public UISprite icon;

        public GameObject[] award;

        public Transform btnViewInfo;

        [HideInInspector]
        public TaskVO taskVO;
        /// <summary>
        /// The button label is localized before the null check, so a null task still gets the label
        /// but nothing else.
        /// </summary>
        public void setData(TaskVO vO)
        {
            btnViewInfo.transform.FindChild("labText").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_220");
           taskVO=vO;
           if (taskVO == null)
           {
               return;
           }
            labName.text = taskVO.title + " [33ffff](" + taskVO.num + "/" + taskVO.total_num + ")[-]";
           foreach (GameObject value in award)
           {
               value.SetActive(false);
           }

           // Entries are "type|value" joined by commas, with goods as "goods|id|…" showing the
           // fourth field if present, else the third; award needs a slot for every entry.
           string[] arr = taskVO.award.Split(',');
           string[] award_arr=null;
           string awardType;
           int index=0;
           Transform trans;
           foreach (string temp in arr){
               trans=award[index].transform;
               trans.gameObject.SetActive(true);
               award_arr = temp.Split('|');
               awardType=award_arr[0];
               if (awardType == "goods")
               {
                   int goodsId = int.Parse(award_arr[1]);
                   trans.FindChild("icon").gameObject.SetActive(false);
                   GameObject goods = trans.FindChild("goods").gameObject;
                   goods.SetActive(true);
                   // The goods button is named after its id so OnShowGoodsInfo can parse it back.
                   goods.name = goodsId.ToString();
                   goods.GetComponent<UIEventListener>().onClick = OnShowGoodsInfo;
                   GoodsBasic basic = GoodsListManage.Instance.getBasicGood(goodsId);
                   GameObject icon = goods.transform.FindChild("icon").gameObject;
                   icon.GetComponent<UITexture>().mainTexture = basic.goodsIcon();
                   goods.AddComponent<UIButton>().tweenTarget = icon;

                   if (award_arr.Length > 3)
                   {
                       trans.FindChild("labValue").GetComponent<UILabel>().text = award_arr[3];
                   }
                   else
                   {
                       trans.FindChild("labValue").GetComponent<UILabel>().text = award_arr[2];
                   }
               }
               else
               {
                   trans.FindChild("goods").gameObject.SetActive(false);
                   trans.FindChild("icon").GetComponent<UISprite>().spriteName = awardType;
                   trans.FindChild("labValue").GetComponent<UILabel>().text = award_arr[1];
               }
               index++;
           }

            // Only TASK_NEW and TASK_FINISH get their own styling; every other state falls to the
            // disabled branch.
            if (taskVO.state == TaskState.TASK_NEW)
            {
                icon.spriteName = "redeg01";
            }
            else if (taskVO.state == TaskState.TASK_FINISH)
            {
                bg.spriteName = "challengemb01";
                icon.spriteName = "challengebt03";
                btnViewInfo.FindChild("Background").GetComponent<UISprite>().spriteName = "bt01";
                (btnViewInfo.FindChild("labText").GetComponent<UILabel>()).text = LanguageManager.Instance.GetValueByKey("GET_TASK_AWRAD");
                (btnViewInfo.FindChild("labText")).transform.localPosition = new Vector3(0,2,0);
                btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = OnGetTaskAward;
            }
            else
            {
                // A listener with no click handler plus a disabled UIButton makes the button do
                // nothing for tasks that are neither new nor finished.
                btnViewInfo.gameObject.AddComponent<UIEventListener>().onClick = null;
                btnViewInfo.FindChild("Background").GetComponent<UISprite>().spriteName = "bt02";
                icon.spriteName = "challengebt02";
                btnViewInfo.GetComponent<UIButton>().enabled = false;
            }
            // Pressing the whole row tweens its background sprite.
            gameObject.GetComponent<UIButton>().tweenTarget = bg.gameObject;
        }

     
        /// <summary>
        /// Only sends the claim request; this row does not change taskVO.state itself.
        /// </summary>
        private void OnGetTaskAward(GameObject button)
        {
            TaskManager.Instance.GetTaskAward(taskVO.id);
        }

        public void OnShowGoodsInfo(GameObject button)
        {
            int id = int.Parse(button.name);
            EquipUtils.ShowGoodsTipsByGoodsId(id);
        }
    }
}
