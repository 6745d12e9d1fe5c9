namespace BralaVio.FightCorpse.Audio
{
    /// <summary>
    /// A sound effect: its id and the clip name under Sounds/.
    /// </summary>
    public class AudioVO
    {
        public int id;
        public string name;
    }
}
