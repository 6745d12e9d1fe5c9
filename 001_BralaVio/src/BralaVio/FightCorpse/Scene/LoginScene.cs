using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.LocalData;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// The login, in the first scene: the start window, the version check (20001), the account
    /// (9000) and the login (10000). A player with no role creates one (10003) and logs in again;
    /// a player with a role asks to enter the home.
    /// </summary>
    public class LoginScene : GameScene
    {
        private StartWindow startWindow;
        private CreateRoleWindow createRoleWindow;

        /// <summary>
        /// The servers the version check lists, and the one chosen.
        /// </summary>
        private List<ServerInfoVo> serverList = new List<ServerInfoVo>();
        private ServerInfoVo curServer;

        private SCMD90000 account;

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            startWindow = ShowWindow("StartWindow").GetComponent<StartWindow>();
            startWindow.satrtGameBtn.AddComponent<UIEventListener>().onClick = OnStartGame;
            startWindow.server_title.gameObject.AddComponent<UIEventListener>().onClick = OnShowServerList;
            //版本检查
            SendDataToServer(CMD.CMD_20001);
        }

        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_20001:
                    OnVersionCallBack((SCMD20001)data);
                    break;
                case CMD.CMD_9000:
                    account = (SCMD90000)data;
                    NetManager.Instance.accid = account.accid;
                    SendDataToServer(CMD.CMD_10000, new CCMD10000());
                    break;
                case CMD.CMD_10000:
                    OnLoginCallBack(data);
                    break;
                case CMD.CMD_10003:
                    OnCreateRoleCallBack((SCMD10003)data);
                    break;
            }
        }

        /// <summary>
        /// The version is shown; the server last played on is chosen again, else the first one listed.
        /// </summary>
        private void OnVersionCallBack(SCMD20001 data)
        {
            int lastServerSN = LocalDataManager.Instance.GetServerSN();
            startWindow.labVersion.text = data.version;
            serverList = data.serverList;
            foreach (ServerInfoVo server in serverList)
            {
                if (curServer == null || server.id == lastServerSN)
                {
                    OnServerSel(server);
                }
            }
        }

        private void OnShowServerList(GameObject button)
        {
            ServerListWindow win = ShowWindow("ServerListWindow").GetComponent<ServerListWindow>();
            win.last_Server = curServer;
            win.all_Server_List = serverList;
            win.OnServerSelDelegate = OnServerSel;
        }

        private void OnServerSel(ServerInfoVo server)
        {
            curServer = server;
            NetManager.Instance.serverID = (ushort)server.id;
            LocalDataManager.Instance.SaveServerSN(server.id);
            startWindow.server_title.text = server.name;
        }

        /// <summary>
        /// 账号: this device's account key, made on the first start.
        /// </summary>
        private void OnStartGame(GameObject button)
        {
            string accountKey = LocalDataManager.Instance.GetAccountKey();
            if (accountKey == string.Empty)
            {
                accountKey = Guid.NewGuid().ToString("N");
                LocalDataManager.Instance.SaveAccountKey(accountKey);
            }
            CCMD90000 cmd = new CCMD90000();
            cmd.idfa = accountKey;
            SendDataToServer(CMD.CMD_9000, cmd);
        }

        /// <summary>
        /// A login reply without the player means the account has no role yet.
        /// </summary>
        private void OnLoginCallBack(BaseCommand data)
        {
            if (data.playerInfo == null)
            {
                MainManager.Instance.ShowCreateRoleScene();
            }
            else
            {
                SceneManager.Instance.isLogin = true;
                SceneManager.Instance.EnterHomeScence();
            }
        }

        #region 创建角色

        public void ShowCreateRole()
        {
            startWindow.Close();
            createRoleWindow = ShowWindow("CreateRoleWindow").GetComponent<CreateRoleWindow>();
            createRoleWindow.OnOpenDoorDelegateEvent = OnOpenDoor;
            createRoleWindow.OnBeginCreateRoleDelegateEvent = OnBeginCreateRole;
            createRoleWindow.OnCreateRoleDelegateEvent = OnCreateRole;
            createRoleWindow.OnFadeCameraDelegateEvent = OnFadeCamera;
        }

        /// <summary>
        /// The doors open on the roles to choose from (Prefab/CreateRole); a tap on one picks it.
        /// </summary>
        private void OnOpenDoor()
        {
            AddSenceItem("Prefab/CreateRole", Vector3.zero, Vector3.zero, Vector3.one);
            FingerGestures.OnFingerUp += OnFingerUp;
        }

        /// <summary>
        /// The tapped role on the "mapsystem" layer: "nv" is sex 2, the other sex 1.
        /// </summary>
        private void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
        {
            RaycastHit hit;
            LayerMask mask = 1 << LayerMask.NameToLayer("mapsystem");
            if (Physics.Raycast(Camera.main.ScreenPointToRay(fingerPos), out hit, Mathf.Infinity, mask.value))
            {
                createRoleWindow.OnSelRole(hit.transform.name == "nv" ? 2 : 1);
            }
        }

        /// <summary>
        /// The bar goes away while the chosen role plays its effect.
        /// </summary>
        private void OnBeginCreateRole()
        {
            createRoleWindow.hideBarPanle();
        }

        private void OnCreateRole(BaseRoleVo baseRoleVo)
        {
            CCMD10003 cmd = new CCMD10003();
            cmd.accid = account.accid;
            cmd.accname = account.accname;
            cmd.career = baseRoleVo.Career;
            cmd.sex = baseRoleVo.Sex;
            cmd.nickName = baseRoleVo.Name;
            SendDataToServer(CMD.CMD_10003, cmd);
        }

        private void OnFadeCamera()
        {
            iTween.CameraFadeAdd();
            iTween.CameraFadeTo(1f, createRoleWindow.beginBlackTime);
        }

        /// <summary>
        /// A refused name brings the bar back for another try; a created role logs in again.
        /// </summary>
        private void OnCreateRoleCallBack(SCMD10003 data)
        {
            if (data.nickname == string.Empty)
            {
                createRoleWindow.ShowBarPanle();
                return;
            }
            SendDataToServer(CMD.CMD_10000, new CCMD10000());
        }

        #endregion

        public override void RemoveSceneEventListent()
        {
            FingerGestures.OnFingerUp -= OnFingerUp;
            base.RemoveSceneEventListent();
        }
    }
}
