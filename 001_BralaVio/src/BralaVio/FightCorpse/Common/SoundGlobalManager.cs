namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// Switches the background music and the sound effects off (true) or on (false).
    /// </summary>
    public class SoundGlobalManager
    {
        private static readonly SoundGlobalManager _instance = new SoundGlobalManager();

        public static SoundGlobalManager Instance
        {
            get { return _instance; }
        }

        public void StartUpBg(bool isStop)
        {
            SoundManager.Instance.StopBg = isStop;
        }

        public void StartUpEffect(bool isStop)
        {
            SoundManager.Instance.StopEffect = isStop;
        }
    }
}
