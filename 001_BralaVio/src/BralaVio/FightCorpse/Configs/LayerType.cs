using UnityEngine;

namespace BralaVio.FightCorpse.Configs
{
    /// <summary>
    /// The layers of the interface: GUI for the windows, UIEffect for the models and effects shown
    /// over them.
    /// </summary>
    public static class LayerType
    {
        public static readonly int LayerGUI = LayerMask.NameToLayer("GUI");
        public static readonly int LayerUIEffect = LayerMask.NameToLayer("UIEffect");
    }
}
