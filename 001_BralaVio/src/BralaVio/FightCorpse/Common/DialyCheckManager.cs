using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BralaVio.FightCorpse.VO.DialyCheck;
using BrateLix.Net.Command;
using BrateLix.Scene.DialyCheck;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// The check-in rewards of dialycheck.txt, loaded by InitData, and the month, the number of
    /// days checked in and this month's check-in list that the last reply reported.
    /// </summary>
    public class DialyCheckManager
    {
        private static readonly DialyCheckManager _instance = new DialyCheckManager();

        public static DialyCheckManager Instance
        {
            get { return _instance; }
        }

        // 签到奖励[id：BasicDialyCheckVO]
        private Dictionary<int, BasicDialyCheckVO> _dialyCheckDic = new Dictionary<int, BasicDialyCheckVO>();

        public int month;
        public int totalDay;
        public List<DialyCheckVO> dialyCheckList = new List<DialyCheckVO>();

        public void InitData()
        {
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("dialycheck.txt"))
            {
                _dialyCheckDic = Serializer.Deserialize<Dictionary<int, BasicDialyCheckVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public void UpdateDailyCheckList(BaseCommand data)
        {
            dialyCheckList = data.dialyCheckList;
        }

        public Dictionary<int, BasicDialyCheckVO> DialyCheckDic
        {
            get { return _dialyCheckDic; }
        }

        /// <summary>
        /// True while today's check-in is still to be done.
        /// </summary>
        public bool CheckShowDialyCheckWin()
        {
            foreach (DialyCheckVO vo in dialyCheckList)
            {
                if (vo.status == DialyCheckStatus.可检查)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
