using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Role
{
    /// <summary>
    /// 随机名称: one name of randname.txt, for the role sex it fits.
    /// </summary>
    [ProtoContract]
    public class RandNameVo
    {
        [ProtoMember(1)]
        public string name;

        [ProtoMember(2)]
        public int sex;
    }
}
