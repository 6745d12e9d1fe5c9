using UnityEngine;
using BrateLix.Scene.VO.Player;

namespace BrateLix.HUD.Components
{
    /// <summary>
    /// 主角信息条 of the fight HUD: the player's name, level and hp, redrawn each frame as the
    /// fight changes the hp.
    /// </summary>
    public class PlayerInfoBar : MonoBehaviour
    {
        public UILabel labName;
        public UILabel labLevel;
        public UILabel labHp;
        public UISprite hpBar;

        [HideInInspector]
        public PlayerBaseVo playerVo;

        void Update()
        {
            if (playerVo != null)
            {
                labName.text = playerVo.name;
                labLevel.text = playerVo.level.ToString();
                labHp.text = playerVo.hp + "/" + playerVo.maxHp;
                hpBar.fillAmount = playerVo.maxHp > 0 ? (float)playerVo.hp / playerVo.maxHp : 0f;
            }
        }
    }
}
