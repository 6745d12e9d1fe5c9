using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// The drop lists of drop.txt, loaded by InitData; an unknown id gives null.
    /// </summary>
    public class DropManager
    {
        private static readonly DropManager _instance = new DropManager();

        public static DropManager Instance
        {
            get { return _instance; }
        }

        // 掉落列表[id：DropVO]
        private Dictionary<int, DropVO> _dropDic = new Dictionary<int, DropVO>();

        // 本场战斗拾取的掉落, sent with the fight's result
        public List<ItemVO> DropList = new List<ItemVO>();

        // 拾取掉落: raised with each drop picked in the fight
        public DropDelegateEvent OnDropDelegateEvent;

        public void InitData()
        {
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("drop.txt"))
            {
                _dropDic = Serializer.Deserialize<Dictionary<int, DropVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public DropVO GetDropVOById(int id)
        {
            if (_dropDic.ContainsKey(id))
            {
                return _dropDic[id];
            }
            return null;
        }
    }
}
