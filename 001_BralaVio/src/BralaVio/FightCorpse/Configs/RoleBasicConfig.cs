using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.Configs
{
    /// <summary>
    /// The look each career and sex starts with, from roleBasic.txt, loaded by InitData.
    /// </summary>
    public class RoleBasicConfig
    {
        private static readonly RoleBasicConfig _instance = new RoleBasicConfig();

        public static RoleBasicConfig Instance
        {
            get { return _instance; }
        }

        // 角色初始形象[career_sex：RoleVO]
        private Dictionary<string, RoleVO> _roleDic = new Dictionary<string, RoleVO>();

        public void InitData()
        {
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("roleBasic.txt"))
            {
                _roleDic = Serializer.Deserialize<Dictionary<string, RoleVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        /// <summary>
        /// The key is "career_sex", e.g. "1_2"; an unknown pair gives null.
        /// </summary>
        public RoleVO GetBasicRoleById(int career, int sex)
        {
            string key = career + "_" + sex;
            if (_roleDic.ContainsKey(key))
            {
                return _roleDic[key];
            }
            return null;
        }
    }
}
