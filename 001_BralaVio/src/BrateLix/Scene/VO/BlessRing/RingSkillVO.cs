namespace BrateLix.Scene.VO.BlessRing
{
    /// <summary>
    /// No protobuf attributes; typeStr and info stay null until assigned.
    /// </summary>
    public class RingSkillVO
    {
        /// <summary>
        /// 技能封印ID , DBSkillBind 表 
        /// </summary>
        public int typeId;
        /// <summary>
        /// 技能名称
        /// </summary>
        public string typeStr;
        /// <summary>
        /// 技能等级
        /// </summary>
        public int lv;
        /// <summary>
        /// 可闻过祝福之环提升的技能
        /// </summary>
        public string info;
    }
}
