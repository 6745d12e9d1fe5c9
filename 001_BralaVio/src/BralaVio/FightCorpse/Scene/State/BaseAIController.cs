namespace BralaVio.FightCorpse.Scene.State
{
    /// <summary>
    /// The fight's computer players; isStop holds them all while a window is in the way.
    /// </summary>
    public class BaseAIController
    {
        public static bool isStop;
    }
}
