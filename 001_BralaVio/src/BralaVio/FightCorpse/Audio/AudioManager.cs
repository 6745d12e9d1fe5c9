using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.Audio
{
    /// <summary>
    /// Plays sound effects on the object that makes them, unless effects are switched off in the
    /// settings.
    /// </summary>
    public class AudioManager
    {
        private static readonly AudioManager _instance = new AudioManager();

        public static AudioManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The clip is loaded from Sounds/. The clips are art the project does not hold, and the
        /// engine stand-in has no audio output, so nothing is heard.
        /// </summary>
        public void PlaySound(AudioVO vo, GameObject go)
        {
            if (vo == null || go == null || SoundManager.Instance.StopEffect)
            {
                return;
            }
            UnityEngine.Resources.Load(ResourcesManager.AudioClip_Path + vo.name);
        }
    }
}
