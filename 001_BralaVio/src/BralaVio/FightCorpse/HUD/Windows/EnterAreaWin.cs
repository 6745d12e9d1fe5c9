/*
 * Slides a message across the screen. SetMessage places the window two screen widths to the left,
 * and after the delay MoveIn tweens it to the centre. MoveOut then tweens it two widths to the
 * right 1.3 s later, and SetDisable hides it 1.3 s after that.
 */
using UnityEngine;
using BrateLix.HUD.Windows;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class EnterAreaWin : BaseWindow
    {
        /// <summary>
        /// 文字
        /// </summary>
        public UILabel labMessage;

        /// <summary>
        /// 构造
        /// </summary>
        public EnterAreaWin()
        { 
        }      

        /// <summary>
        /// 启动
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            NGUITools.BringForward(gameObject);
        }

        /// <summary>
        /// 设置文字
        /// </summary>
        /// <param name="msg"></param>
        public void SetMessage(string msg)
        {
            SetMessage(msg, 0);
        }

        /// <summary>
        /// 设置文字
        /// </summary>
        /// <param name="msg"></param>
        public void SetMessage(string msg, float delay)
        {
            gameObject.SetActive(true);
            transform.localPosition = new Vector3(-2 * Screen.width, 0, 0);
            labMessage.text = msg;
            // Invoke names methods by string, so renaming MoveIn, MoveOut or SetDisable breaks the
            // chain without a compile error. Example with delay 0.5: it slides in at 0.5 s, slides
            // out at 1.8 s and is hidden at 3.1 s. A second call schedules a second chain without
            // cancelling the first.
            Invoke("MoveIn", delay);
        }

        /// <summary>
        /// 移动进
        /// </summary>
        private void MoveIn()
        {
            TweenPosition.Begin(gameObject, 0.3f, Vector3.zero);
            Invoke("MoveOut", 1.3f);
        }

        /// <summary>
        /// 移动出
        /// </summary>
        private void MoveOut()
        {
            TweenPosition.Begin(gameObject, 0.3f, new Vector3(2 * Screen.width, 0, 0));
            Invoke("SetDisable", 1.3f);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        private void SetDisable()
        {
            gameObject.SetActive(false);
        }
       
        /// <summary>
        /// 移除
        /// </summary>
        public override void OnClose(GameObject button)
        {
            // Cancels whichever steps are still pending so none of them runs after closing.
            CancelInvoke("SetDisable");
            CancelInvoke("MoveIn");
            CancelInvoke("MoveOut");
            base.OnClose(button);
        }

           
    }
}
