using UnityEngine;

namespace BralaVio.FightCorpse.HUD.ExtendNGUI
{
    /// <summary>
    /// The dragged skill icon of the skill window; it is switched on when a drag starts.
    /// </summary>
    public class SkillDragDropItem : MonoBehaviour
    {
    }
}
