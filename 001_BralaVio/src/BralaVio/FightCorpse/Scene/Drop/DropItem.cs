using UnityEngine;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.Scene.Drop
{
    /// <summary>
    /// 掉落物: what a dead monster leaves on the ground, an item of the map's drop list (itemVo)
    /// or a chest (dropVo) that opens DropBoxWindow. The player picks it by walking over it.
    /// </summary>
    public class DropItem : MonoBehaviour
    {
        public ItemVO itemVo;

        public DropVO dropVo;

        // 拾取距离
        private float pickDistance = 3f;

        void Update()
        {
            Character player = SceneManager.Instance.CurrentSence.Player;
            if (player != null && !player.IsDead && Vector3.Distance(player.transform.position, transform.position) < pickDistance)
            {
                Pick();
            }
        }

        public void Pick()
        {
            if (dropVo != null)
            {
                SceneManager.Instance.CurrentSence.ShowWindow("DropBoxWindow").GetComponent<DropBoxWindow>().Show(this);
            }
            else
            {
                DropManager.Instance.PickDrop(itemVo);
            }
            Destroy(gameObject);
        }
    }
}
