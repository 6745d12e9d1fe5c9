using UnityEngine;
using BralaVio.FightCorpse.Scene.Characters.OtherPlayer;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Arena;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.VO.Player;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// 竞技场 and 无限挑战 fights (map types 2 and 3): in place of the areas' monsters the
    /// opponent's record (ArenaManager's or ChallengeManager's) fights the player by the AI from
    /// the scene's point "enemy". The first death ends it: its outcome goes to the server (49004 or
    /// 59003), and the reply takes the player back to the home, which reopens the window he came
    /// from.
    /// </summary>
    public class ArenaScene : FlightScene
    {
        private OtherPlayerCharacter _enemy;
        private bool _isOver;

        protected override void EnterArea(int index)
        {
            PlayerBaseVo enemyVo = _sceneType == GameSenceType.ARENA_SENCE ? ArenaManager.Instance.OtherPlayerBaseVO : ChallengeManager.Instance.OtherPlayerBaseVO;
            _enemy = AddOtherPlayer(enemyVo, GameObject.Find("enemy").transform.position, "Monster");
            _monsterDic[_enemy.Id] = _enemy;
        }

        public override void OnPlayerDeath(int id)
        {
            if (_isOver)
            {
                return;
            }
            _isOver = true;
            IsAlive = id != _player.Id;
            CCMD49004 data = new CCMD49004();
            data.win = id == _enemy.Id ? 1 : 0;
            if (_sceneType == GameSenceType.ARENA_SENCE)
            {
                data.arena_id = ArenaManager.Instance.arena_Id;
                SendDataToServer(CMD.CMD_49004, data);
            }
            else
            {
                data.arena_id = ChallengeManager.Instance.challenge_Id;
                SendDataToServer(CMD.CMD_59003, data);
            }
        }

        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_49004:
                    ArenaManager.Instance.OtherPlayerBaseVO = null;
                    ArenaManager.Instance.isBack = true;
                    SceneManager.Instance.EnterHomeScence();
                    break;
                case CMD.CMD_59003:
                    ChallengeManager.Instance.UpdateChallengeInfo((SCMD59001)data);
                    ChallengeManager.Instance.OtherPlayerBaseVO = null;
                    ChallengeManager.Instance.isBack = true;
                    SceneManager.Instance.EnterHomeScence();
                    break;
            }
        }
    }
}
