using UnityEngine;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Sits on the root of a full-screen window that the home opens and names its window.
    /// </summary>
    public class WindowType : MonoBehaviour
    {
        public BaseWindow windowType;
    }
}
