using UnityEngine;

namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 角色: a character of the scene (player, monster, NPC), a component on its model.
    /// </summary>
    public class Character : MonoBehaviour
    {
        /// <summary>
        /// 死亡
        /// </summary>
        public virtual void OnDie()
        {
        }

        /// <summary>
        /// 销毁: the model goes with the character.
        /// </summary>
        public virtual void Destroy()
        {
            Object.Destroy(gameObject);
        }
    }
}
