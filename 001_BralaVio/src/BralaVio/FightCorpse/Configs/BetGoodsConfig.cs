/*
 * Holds the bet kinds read from betgoods.txt, keyed by kind. The table is read once by InitData
 * and looked up by GetBetGoodsConfig. A missing kind gives null, not an exception.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BralaVio.FightCorpse.VO;

namespace BralaVio.FightCorpse.Configs
{
    /// <summary>
    /// The kinds of bet of betgoods.txt (0 gold, 1 cash, 2 love), loaded by InitData; an unknown
    /// kind gives null.
    /// </summary>
    public class BetGoodsConfig
    {
        /// <summary>
        /// Built when the type is first used, so every caller shares one table.
        /// </summary>
        private static readonly BetGoodsConfig _instance = new BetGoodsConfig();

        public static BetGoodsConfig Instance
        {
            get { return _instance; }
        }

        // 押注配置[类型：BetGoodsConfigVo]
        private Dictionary<int, BetGoodsConfigVo> _betDic = new Dictionary<int, BetGoodsConfigVo>();

        public void InitData()
        {
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("betgoods.txt"))
            {
                // The whole table replaces the empty starting dictionary, so any lookup made
                // before InitData gives null.
                _betDic = Serializer.Deserialize<Dictionary<int, BetGoodsConfigVo>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public BetGoodsConfigVo GetBetGoodsConfig(int type)
        {
            if (_betDic.ContainsKey(type))
            {
                return _betDic[type];
            }
            return null;
        }
    }
}
