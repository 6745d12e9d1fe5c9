/*
 * Drives one skill button. Clicks reach onClick only while the cooldown overlay is empty, and
 * presses are forwarded through OnPressDelegateEvent. ShowCD fills the overlay and sets a drain
 * rate from the level data's cd, and Update drains the overlay each frame until clicks work again.
 */
using UnityEngine;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SkillButton : MonoBehaviour
    {
        /// <summary>
        /// True only while the button is pressed and is both enabled and active in the hierarchy.
        /// </summary>
        public bool mPressed;

        public ButtonPressDelegateEvent OnPressDelegateEvent;

        public ACTION_TYPE type;

        public int SkillId;

        // 冷却遮罩
        private UISprite cdSprite;
        /// <summary>
        /// Fill drained per second; e.g. cd 4 gives 0.25, so the overlay empties in four seconds.
        /// </summary>
        private float cdSpeed;

        public SkillClickDelegate onClick;

        public LevelVo skillLevelVo;

        public int level = 1;

        public delegate void SkillClickDelegate(SkillButton btn);

        void Awake()
        {
            gameObject.AddComponent<UIEventListener>().onClick = OnBtnClick;
            // Requires a child named cd that has a UISprite.
            cdSprite = transform.FindChild("cd").GetComponent<UISprite>();
        }

        void OnPress(bool pressed)
        {
            if (enabled && gameObject.activeInHierarchy)
            {
                mPressed = pressed;
            }
            else
            {
                mPressed = false;
            }

            if (OnPressDelegateEvent != null)
            {
                OnPressDelegateEvent(mPressed);
            }
        }

        private void OnBtnClick(GameObject btn)
        {
            // Any remaining fill means the cooldown is running, so the click is dropped.
            if (cdSprite.fillAmount > 0f)
            {
                return;
            }

            if (onClick != null)
            {
                onClick(this);
            }
        }

        /// <summary>
        /// 显示冷却
        /// </summary>
        public void ShowCD()
        {
            // skillLevelVo must be set before this call.
            cdSpeed = 1f / skillLevelVo.cd;
            cdSprite.fillAmount = 1f;
        }

        /// <summary>
        /// 隐藏冷却
        /// </summary>
        public void HideCD()
        {
            if (cdSprite != null)
            {
                cdSprite.fillAmount = 0f;
            }
        }

        void Update()
        {
            if (cdSprite.fillAmount > 0f)
            {
                cdSprite.fillAmount -= Time.deltaTime * cdSpeed;
            }
        }
    }
}
