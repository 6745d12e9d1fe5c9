using ProtoBuf;

namespace BrateLix.Scene.VO.Skill
{
    /// <summary>
    /// One level of a skill; gold is the cost of upgrading to this level.
    /// </summary>
    [ProtoContract]
    public class LevelVo
    {
        [ProtoMember(1)]
        public int gold;
        [ProtoMember(2)]
        public float cd;
        [ProtoMember(3)]
        public string deatil = string.Empty;
        [ProtoMember(4)]
        public int playerLevel;
    }
}
