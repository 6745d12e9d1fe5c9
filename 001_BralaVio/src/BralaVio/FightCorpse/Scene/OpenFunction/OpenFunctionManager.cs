using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO.Funciton;

namespace BralaVio.FightCorpse.Scene.OpenFunction
{
    /// <summary>
    /// The home's function locks of openfunction.txt. A function is open once the player's level
    /// reaches its level. Functions that a level-up opens wait in a list until the home plays
    /// their unlock effect, one after the other.
    /// </summary>
    public class OpenFunctionManager
    {
        private static readonly OpenFunctionManager _instance = new OpenFunctionManager();

        public static OpenFunctionManager Instance
        {
            get { return _instance; }
        }

        // 功能开放[id：FuncitonLockVO]
        private Dictionary<int, FuncitonLockVO> _funcitonLockVODic = new Dictionary<int, FuncitonLockVO>();
        // 等待播放开放特效的功能id
        private List<int> _newOpenList = new List<int>();
        private bool _isShowEffect;
        private int _playerId = -1;

        public void InitData()
        {
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("openfunction.txt"))
            {
                _funcitonLockVODic = Serializer.Deserialize<Dictionary<int, FuncitonLockVO>>(stream);
            }
            _playerId = -1;
            _newOpenList.Clear();
            _isShowEffect = false;
        }

        public Dictionary<int, FuncitonLockVO> FuncitonLockVODic
        {
            get
            {
                CheckPlayer();
                return _funcitonLockVODic;
            }
        }

        public FuncitonLockVO GetFuncitonLockVO(int id)
        {
            CheckPlayer();
            FuncitonLockVO vo = null;
            _funcitonLockVODic.TryGetValue(id, out vo);
            return vo;
        }

        /// <summary>
        /// The locks are set from the level of a player the first time they are read for that
        /// player, with no unlock effect.
        /// </summary>
        private void CheckPlayer()
        {
            PlayerBaseVo role = RoleManager.Instance.roleBaseInfo;
            if (_playerId != role.id)
            {
                _playerId = role.id;
                _newOpenList.Clear();
                foreach (FuncitonLockVO vo in _funcitonLockVODic.Values)
                {
                    vo.isOpen = vo.level <= role.level;
                }
            }
        }

        /// <summary>
        /// After a level-up: opens the functions the new level reaches and keeps them for their
        /// unlock effect.
        /// </summary>
        public void CheckNewFunctionOpen()
        {
            CheckPlayer();
            int level = RoleManager.Instance.roleBaseInfo.level;
            foreach (FuncitonLockVO vo in _funcitonLockVODic.Values)
            {
                if (!vo.isOpen && vo.level <= level)
                {
                    vo.isOpen = true;
                    _newOpenList.Add(vo.id);
                }
            }
        }

        /// <summary>
        /// Plays the next waiting unlock effect in the home and returns true; false when none is
        /// waiting (then the home is told that the effects have ended, if some played).
        /// </summary>
        public bool ShowFunctionOpenEffect()
        {
            HomeScene homeScene = SceneManager.Instance.CurrentSence as HomeScene;
            if (homeScene == null)
            {
                return false;
            }
            if (_newOpenList.Count > 0)
            {
                int id = _newOpenList[0];
                _newOpenList.RemoveAt(0);
                _isShowEffect = true;
                homeScene.WinDic["HomeInfoWindow"].GetComponent<HomeInfoWindow>().OpenNewFunction(id);
                return true;
            }
            if (_isShowEffect)
            {
                _isShowEffect = false;
                homeScene.OnFunctionOpenEffectEnd();
            }
            return false;
        }
    }
}
