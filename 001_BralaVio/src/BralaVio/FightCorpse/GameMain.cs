using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BrateLix.Net;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Map;
using BrateLix.Scene.Monster;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Task;

namespace BralaVio.FightCorpse
{
    /// <summary>
    /// The game's start component, on the root of the first scene. The game plays offline: the
    /// local server answers its commands, and the game server (the home_url setting) only those
    /// NetManager keeps for it. It loads the config tables and shows the login.
    /// </summary>
    public class GameMain : MainManager
    {
        public override void OnInitialize()
        {
            base.OnInitialize();
            gameModel = GAME_MODEL.LOCAL;
            NetworkEngine.HTTP_CMD_URL = DataBaseManager.GetHomeURL();
            InitData();
            ShowLoginScene();
        }

        /// <summary>
        /// 语言包 first: the other tables and every window take their texts from it.
        /// </summary>
        public override void InitData()
        {
            LanguageManager.Instance.InitData();
            EquipManager.Instance.InitData();
            MapManager.Instance.InitData();
            MonsterManager.Instance.InitData();
            SkillManager.Instance.InitData();
            TaskManager.Instance.InitData();
            ShopManager.Instance.InitData();
            GoodsListManage.Instance.InitData();
            DropManager.Instance.InitData();
            DialyCheckManager.Instance.InitData();
            BetGoodsConfig.Instance.InitData();
            RoleBasicConfig.Instance.InitData();
            OpenFunctionManager.Instance.InitData();
            isInitData = true;
            if (OnDataInited != null)
            {
                OnDataInited();
            }
        }

        /// <summary>
        /// The login runs in the first scene, which is loaded already.
        /// </summary>
        public override void ShowLoginScene()
        {
            SceneManager.Instance.DisposeSence();
            CurentSence = new LoginScene();
            SceneManager.Instance.CurrentSence = CurentSence;
            CurentSence.OnSceneLoaded();
        }

        public override void ShowCreateRoleScene()
        {
            ((LoginScene)CurentSence).ShowCreateRole();
        }

        /// <summary>
        /// Keeps the id of the scene entered: the home is 100, every other map is a fight.
        /// </summary>
        public override void OnEntedSence(int senceId, int type)
        {
            CurentSenceId = senceId;
            if (senceId == 100)
            {
                CurentSence = new HomeScene();
                LoadSence();
            }
            else
            {
                CurentSence = type == GameSenceType.ARENA_SENCE || type == GameSenceType.CHALLENGE_SENCE ? new ArenaScene() : new FlightScene();
                LoadSence();
            }
        }

        public override void Logout()
        {
            SceneManager.Instance.isLogin = false;
            ShowLoginScene();
        }
    }
}
