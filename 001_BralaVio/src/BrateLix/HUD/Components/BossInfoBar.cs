using UnityEngine;
using BrateLix.Scene.VO;

namespace BrateLix.HUD.Components
{
    /// <summary>
    /// 首领血条 of the fight HUD: shown with a boss, it follows the boss's hp and hides when the
    /// boss is dead.
    /// </summary>
    public class BossInfoBar : MonoBehaviour
    {
        public UILabel labName;
        public UILabel labHp;
        public UISprite hpBar;

        private MonsterVo _monsterVo;

        public void Show(MonsterVo monsterVo)
        {
            _monsterVo = monsterVo;
            labName.text = monsterVo.name;
            gameObject.SetActive(true);
        }

        void Update()
        {
            if (_monsterVo != null)
            {
                labHp.text = _monsterVo.hp + "/" + _monsterVo.maxHp;
                hpBar.fillAmount = _monsterVo.maxHp > 0 ? (float)_monsterVo.hp / _monsterVo.maxHp : 0f;
                if (_monsterVo.hp <= 0)
                {
                    _monsterVo = null;
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
