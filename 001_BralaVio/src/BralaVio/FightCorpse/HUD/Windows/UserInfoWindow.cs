/*
 * Fetches and shows another player's profile in one round trip: Initialize subscribes to server
 * data, OnStart sends 15606 carrying uid, and the reply handler fills the avatar and labels only
 * when the returned player matches uid. Because OnStart reads uid to build the request, uid must
 * be set before OnStart runs. OnClose removes the subscription, so later replies are not handled.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.Player;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Another player's profile; uid is the player shown, set by the opener right after
    /// ShowWindow. OnStart asks the game server for him (15606) and the reply fills the labels.
    /// </summary>
    public class UserInfoWindow : BaseWindow
    {
        public int uid;

        public UISprite spAvatar;
        public UILabel labName;
        public UILabel labLevel;
        public UILabel labJingJi;
        public UILabel labAttack;
        public UILabel labHp;
        public UILabel labDef;

        public override void Initialize()
        {
            // The listener must be in place before OnStart sends 15606, or the reply would have no
            // handler.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            base.Initialize();
        }

        public override void OnStart()
        {
            CCMD15606 cmd = new CCMD15606();
            cmd.uid = uid;
            SendDataToServer(CMD.CMD_15606, cmd);
            base.OnStart();
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case CMD.CMD_15606:
                    PlayerBaseVo userInfo = ((SCMD15606)data).userInfo;
                    // A null profile, or one whose id differs from uid, leaves the labels as they
                    // are.
                    if (userInfo != null && userInfo.id == uid)
                    {
                        ShowUserInfo(userInfo);
                    }
                    break;
            }
        }

        private void ShowUserInfo(PlayerBaseVo userInfo)
        {
            // Sex 1 shows arenaface01; any other value, 0 included, shows arenaface02.
            if (userInfo.sex == 1)
            {
                spAvatar.spriteName = "arenaface01";
            }
            else
            {
                spAvatar.spriteName = "arenaface02";
            }
            labName.text = userInfo.name;
            labLevel.text = "Lv" + userInfo.level;
            labJingJi.text = userInfo.arena_score.ToString();
            labAttack.text = userInfo.attack.ToString();
            labHp.text = userInfo.maxHp.ToString();
            labDef.text = userInfo.def.ToString();
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
