/*
 * Gives each sound id one AudioVO, made on its first request and cached, so later calls for that
 * id return the same object.
 */
using System.Collections.Generic;

namespace BralaVio.FightCorpse.Audio
{
    /// <summary>
    /// The sound effects by id; a sound's clip is named after its id.
    /// </summary>
    public class SoundsManager
    {
        private static readonly SoundsManager _instance = new SoundsManager();

        public static SoundsManager Instance
        {
            get { return _instance; }
        }

        private Dictionary<int, AudioVO> _audioVODic = new Dictionary<int, AudioVO>();

        public AudioVO GetAudioVoById(int id)
        {
            AudioVO vo = null;
            if (!_audioVODic.TryGetValue(id, out vo))
            {
                vo = new AudioVO();
                vo.id = id;
                // Id 7 gets the clip name "7"; a negative id keeps its minus sign.
                vo.name = id.ToString();
                _audioVODic.Add(id, vo);
            }
            return vo;
        }
    }
}
