/*
 * Sends the result of a finished fight to the server and opens the result panel when the reply
 * arrives. Submit subscribes to NetManager's data event and computes score and star through
 * FightCalculate.FinalScore. It joins the ids of dropped Equip, Material and Piece items into one
 * string, then sends a CCMD15305 with the current city, map, area, level and SkillMonsterNum. When
 * the matching reply comes back, the handler opens FightOverPanel with it and unsubscribes. The
 * one shared instance is reached through Instance.
 */
using System.Collections.Generic;

using BrateLix.Net;
using BrateLix.Net.Command;
using UnityEngine;
using BralaVio.FightCorpse.Scene;
using BrateLix.HUD;
using BralaVio.FightCorpse.VO.Task;
using BralaVio.FightCorpse.Scene.Flight.Controller;
using BrateLix.Scene;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenEndTimerWin
    {
        public FuBenEndTimerWin() : base() { }
        private static readonly FuBenEndTimerWin _instance = new FuBenEndTimerWin();
        public static FuBenEndTimerWin Instance
        {
            get { return FuBenEndTimerWin._instance; }
        }

        /// <summary>
        /// Holds the score and star from the last Submit. Only Submit reads it, when it fills the
        /// command.
        /// </summary>
        private CalculateVO calcuate;

        public void Submit()
        {
            // Subscribes before sending so the reply is caught. OnSendFligthResultBack removes the
            // subscription once the reply is handled.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            calcuate = FightCalculate.FinalScore();
            List<BralaVio.FightCorpse.VO.drop.ItemVO> items = DropManager.Instance.DropList;
            string goodstr = string.Empty;

            if (null != items)
            {
                foreach (BralaVio.FightCorpse.VO.drop.ItemVO item in items)
                {
                    // Only Equip, Material and Piece items are joined, separated by "|", and other
                    // types are skipped. For example, such items with ids 12, 40 and 7 give
                    // "12|40|7". An empty or null list gives an empty string.
                    switch (item.type)
                    {
                        case (int)GoodsType.Equip:
                            if (goodstr == string.Empty)
                            {
                                goodstr = item.id.ToString();
                            }
                            else
                            {
                                goodstr = goodstr + "|" + item.id.ToString();
                            }
                            break;
                        case (int)GoodsType.Material:
                            if (goodstr == string.Empty)
                            {
                                goodstr = item.id.ToString();
                            }
                            else
                            {
                                goodstr = goodstr + "|" + item.id.ToString();
                            }
                            break;
                        case (int)GoodsType.Piece:
                            if (goodstr == string.Empty)
                            {
                                goodstr = item.id.ToString();
                            }
                            else
                            {
                                goodstr = goodstr + "|" + item.id.ToString();
                            }
                            break;
                        default:
                            break;
                    }

                }
            }

            // All location fields come from the current scene, so Submit must run while the fight
            // scene is still current.
            CCMD15305 cmd = new CCMD15305();
            cmd.cityId = SceneManager.Instance.CurrentSence.CurCityVO.id;
            cmd.mapId = SceneManager.Instance.CurrentSence.CurMapVO.id;
            cmd.areaId = SceneManager.Instance.CurrentSence.CurArea.id;
            cmd.score = calcuate.score;
            cmd.star = calcuate.star;
            cmd.goods_str = goodstr;
            cmd.level = SceneManager.Instance.CurFubenLevel;
            cmd.monster_num = SceneManager.Instance.CurrentSence.SkillMonsterNum;
            NetManager.Instance.SendData(CMD.CMD_15305, cmd);
        }

        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Other commands on the shared event are ignored. Only CMD_15305 ends the wait.
            switch(cmd)
            {
                case CMD.CMD_15305:
                    OnSendFligthResultBack((SCMD15305)data);
                    break;
            }
        }

        void OnSendFligthResultBack(SCMD15305 data)
        {
            GameObject win = SceneManager.Instance.CurrentSence.ShowWindow("FightOverPanel");
            win.GetComponent<FightOverPanel>().SumMethod(data);
            // Unsubscribes after showing the panel, so later 15305 replies are not handled here.
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
        }

    }
}
