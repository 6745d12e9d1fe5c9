using BrateLix.LocalData;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// Whether the background music and the sound effects are switched off; the settings are kept
    /// in the local data.
    /// </summary>
    public class SoundManager
    {
        private static readonly SoundManager _instance = new SoundManager();

        public static SoundManager Instance
        {
            get { return _instance; }
        }

        private const string STOP_BG = "STOP_BG";
        private const string STOP_EFFECT = "STOP_EFFECT";

        public bool StopBg
        {
            get { return LocalDataManager.Instance.GetIntValue(STOP_BG) == 1; }
            set { LocalDataManager.Instance.SaveValue(STOP_BG, value ? 1 : 0); }
        }

        public bool StopEffect
        {
            get { return LocalDataManager.Instance.GetIntValue(STOP_EFFECT) == 1; }
            set { LocalDataManager.Instance.SaveValue(STOP_EFFECT, value ? 1 : 0); }
        }
    }
}
