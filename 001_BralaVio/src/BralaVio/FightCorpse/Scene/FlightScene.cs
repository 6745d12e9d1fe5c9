using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.Characters.Monster;
using BralaVio.FightCorpse.Scene.Characters.OtherPlayer;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Map;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// 战斗场景 of the map types 1 field, 2 dungeon, 3 multi, 4 trial. The scene of the map's resId
    /// holds where the player is born ("born") and each area's spawn points ("area" + area id),
    /// a point named after its monster's type id ("1001_2" is the second 1001). The areas are
    /// fought in turn; when the last is clear the result goes to FuBenEndTimerWin.
    /// </summary>
    public class FlightScene : GameScene
    {
        private ControlPanelWindow controlPanel;
        private EnterAreaWin enterAreaWin;
        private MiniMapCS miniMap;
        private MiniMapFlowPlayer miniMapFlow;
        private int _areaIndex;

        public override void OnSceneLoaded()
        {
            _sceneType = SceneManager.Instance.CurSceneInfoVo.type;
            _curCityVO = MapManager.Instance.GetCityVOById(SceneManager.Instance.CurCityId);
            _curMapVO = _curCityVO.GetMapVo(SceneManager.Instance.CurSceneInfoVo.id);
            base.OnSceneLoaded();
        }

        /// <summary>
        /// The characters are built: the HUD, the player, a helper, the first area.
        /// </summary>
        public override void Initialize()
        {
            controlPanel = ShowWindow("ControlPanelWindow").GetComponent<ControlPanelWindow>();
            DropManager.Instance.Clear();
            ShowMiniMap();
            AddMainPlayer();
            AddFightFriend();
            BindControl();
            EnterArea(0);
        }

        /// <summary>
        /// A map larger than 300 x 300 shows the part round the player, a smaller one the whole.
        /// </summary>
        private void ShowMiniMap()
        {
            if (SceneWidth > 300 || SceneHeight > 300)
            {
                miniMapFlow = controlPanel.GetComponentsInChildren<MiniMapFlowPlayer>(true)[0];
                miniMapFlow.gameObject.SetActive(true);
                miniMapFlow.ShowMap(_curMapVO.name, _curMapVO.resid.ToString());
            }
            else
            {
                miniMap = controlPanel.GetComponentsInChildren<MiniMapCS>(true)[0];
                miniMap.gameObject.SetActive(true);
                miniMap.ShowMap(_curMapVO.name, _curMapVO.resid.ToString(), SceneWidth, SceneHeight);
            }
        }

        private void AddToMiniMap(Character character)
        {
            if (miniMap != null)
            {
                miniMap.AddCharacter(character);
            }
            else
            {
                miniMapFlow.AddCharacter(character);
            }
        }

        private void RemoveFromMiniMap(int id)
        {
            if (miniMap != null)
            {
                miniMap.RemoveCharacter(id);
            }
            else
            {
                miniMapFlow.RemoveCharacter(id);
            }
        }

        /// <summary>
        /// 主角 at the born point with full hp; a revive replaces the dead one.
        /// </summary>
        public override void AddMainPlayer()
        {
            if (_player != null)
            {
                RemoveFromMiniMap(_player.Id);
                _playerDic.Remove(_player.Id);
                _player.Destroy();
            }
            RoleManager.Instance.ResetPlayerData();
            PlayerBaseVo playerVo = RoleManager.Instance.roleBaseInfo;
            GameObject go = ResourcesManager.Instance.InstantiatePlayerObject("Player", GameObject.Find("born").transform.position);
            go.tag = "Player";
            PlayerCharacter player = go.AddComponent<PlayerCharacter>();
            player.Id = playerVo.id;
            player.CharacterType = CharacterType.MY_PLAYER;
            player.DataVo = playerVo;
            _player = player;
            _playerDic[player.Id] = player;
            IsAlive = true;
            AddToMiniMap(player);
            controlPanel.PlayerShow();
            controlPanel.ResetPlayerInfoBar();
        }

        /// <summary>
        /// 搭档: the helper the 15606 reply brought fights beside the player.
        /// </summary>
        private void AddFightFriend()
        {
            PlayerBaseVo friendVo = FriendManager.Instance.OtherPlayerBaseVO;
            if (friendVo == null)
            {
                return;
            }
            FriendManager.Instance.OtherPlayerBaseVO = null;
            OtherPlayerCharacter friend = AddOtherPlayer(friendVo, _player.transform.position + Vector3.right, "Player");
            _playerDic[friend.Id] = friend;
        }

        /// <summary>
        /// Another player fighting by the AI, on the player's side (tag "Player") or against him.
        /// </summary>
        protected OtherPlayerCharacter AddOtherPlayer(PlayerBaseVo friendVo, Vector3 position, string tag)
        {
            GameObject go = ResourcesManager.Instance.InstantiatePlayerObject("Player", position);
            go.tag = tag;
            OtherPlayerCharacter friend = go.AddComponent<OtherPlayerCharacter>();
            friend.Id = friendVo.id;
            friend.CharacterType = CharacterType.OTHER_PLAYER;
            friend.DataVo = friendVo;
            friend.playerAIController = go.AddComponent<BaseAIController>();
            friend.playerAIController.owner = friend;
            AddToMiniMap(friend);
            return friend;
        }

        /// <summary>
        /// The HUD's move pad (Anchor_bl/btnMove), fire button and skill buttons drive the player;
        /// a skill button without an equipped skill is hidden.
        /// </summary>
        private void BindControl()
        {
            UIEventListener listener = controlPanel.transform.FindChild("Anchor_bl/btnMove").gameObject.AddComponent<UIEventListener>();
            listener.onDrag = OnMoveDrag;
            listener.onPress = OnMovePress;
            int index = 0;
            foreach (SkillButton btn in controlPanel.GetComponentsInChildren<SkillButton>(true))
            {
                if (btn.type == ACTION_TYPE.FIRE)
                {
                    btn.OnPressDelegateEvent = OnFire;
                }
                else if (index < SkillManager.Instance.skillIds.Count)
                {
                    SkillVo skillVo = SkillManager.Instance.GetPlayerSkillById(SkillManager.Instance.skillIds[index]);
                    btn.SkillId = skillVo.skill_id;
                    btn.level = skillVo.level;
                    btn.skillLevelVo = skillVo.getLevelVo(skillVo.level);
                    btn.onClick = OnSkillClick;
                    index++;
                }
                else
                {
                    btn.gameObject.SetActive(false);
                }
            }
        }

        private void OnMoveDrag(GameObject go, Vector2 delta)
        {
            ((PlayerCharacter)_player).OnMove(delta);
        }

        private void OnMovePress(GameObject go, bool pressed)
        {
            if (!pressed)
            {
                ((PlayerCharacter)_player).OnMove(Vector2.zero);
            }
        }

        private void OnFire(bool pressed)
        {
            ((PlayerCharacter)_player).OnFire(pressed);
        }

        private void OnSkillClick(SkillButton btn)
        {
            ((PlayerCharacter)_player).UseSkill(SkillManager.Instance.GetSkillVOByTypeId(btn.SkillId));
            btn.ShowCD();
        }

        /// <summary>
        /// 进入区域: the banner, then the area's monsters at their spawn points, at the level of
        /// the dungeon's difficulty.
        /// </summary>
        protected virtual void EnterArea(int index)
        {
            _areaIndex = index;
            _curArea = _curMapVO.areas[index];
            if (enterAreaWin == null)
            {
                enterAreaWin = ShowWindow("EnterAreaWin").GetComponent<EnterAreaWin>();
            }
            // The last area's banner may still be on its way: its pending steps go.
            enterAreaWin.CancelInvoke();
            enterAreaWin.SetMessage(string.Format(LanguageManager.Instance.GetValueByKey("ENTER_AREA"), index + 1, _curMapVO.areas.Count));
            Transform area = GameObject.Find("area" + _curArea.id).transform;
            for (int i = 0; i < area.childCount; i++)
            {
                Transform point = area.GetChild(i);
                SCMD12007 data = SceneManager.Instance.GetMonsterData(int.Parse(point.name.Split('_')[0]));
                data.h_lev = SceneManager.Instance.CurFubenLevel;
                data.a_x = (ushort)point.position.x;
                data.b_y = (ushort)point.position.z;
                SceneManager.Instance.OnAddMonster(data);
            }
        }

        public override void OnAddMonster(MonsterVo monsterVo)
        {
            GameObject go = ResourcesManager.Instance.InstantiateGameObject(ResourcesManager.Monster_Prefab_Path + "/" + monsterVo.modleId, new Vector3(monsterVo.x, 0, monsterVo.y), Vector3.zero, Vector3.one);
            go.tag = "Monster";
            MonsterCharacter monster = go.AddComponent<MonsterCharacter>();
            monster.Id = monsterVo.id;
            monster.CharacterType = CharacterType.MONSTER;
            monster.DataVo = monsterVo;
            _monsterDic[monster.Id] = monster;
            AddToMiniMap(monster);
            //类型 2 首领
            if (monsterVo.type == 2)
            {
                controlPanel.ShowBossBlood(monsterVo);
            }
        }

        /// <summary>
        /// A dead monster is gone, leaving its drop: the next area when this one is clear, the boss
        /// chests (DOverJinXi) and then the result after the last.
        /// </summary>
        public override void OnRemoveMonster(int id)
        {
            RemoveFromMiniMap(id);
            Vector3 pos = _monsterDic[id].transform.position;
            DropManager.Instance.AddMonsterDrop(_skill_monster_num, pos);
            base.OnRemoveMonster(id);
            _skill_monster_num++;
            if (_monsterDic.Count == 0)
            {
                DropManager.Instance.OnAreaEnd(_curArea, pos);
                if (_areaIndex + 1 < _curMapVO.areas.Count)
                {
                    EnterArea(_areaIndex + 1);
                }
                else if (SceneManager.Instance.overDropList.Count > 0)
                {
                    ShowWindow("DOverJinXi");
                }
                else
                {
                    FuBenEndTimerWin.Instance.Submit();
                }
            }
        }

        /// <summary>
        /// The player's death asks for the revive window; a helper's changes nothing.
        /// </summary>
        public override void OnPlayerDeath(int id)
        {
            if (id == _player.Id)
            {
                IsAlive = false;
                controlPanel.OnPlayerDeath();
            }
        }
    }
}
