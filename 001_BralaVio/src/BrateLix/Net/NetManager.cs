/*
 * Routes game commands either to an HTTP server or to a local handler, parses each reply into a
 * command object and hands the results to game code one per tick. SendData puts server-bound
 * commands on a send queue. The handler hooked in Initialize starts at most one POST at a time,
 * gated by isSending. PostWWWData builds the form and URL, and ParseNetData picks a response
 * class, updates session state and the managers, then queues the result. The same handler dequeues
 * one parsed result per tick for OnReceiveServerData.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using UnityEngine;
using BrateLix.Core;
using BrateLix.LocalData;
using BrateLix.Local;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.Map;
using BrateLix.Scene.Mail;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Skill;
using BrateLix.Scene.Task;
using BralaVio.FightCorpse.Common;

namespace BrateLix.Net
{
    public class NetManager
    {

        /// <summary>
        /// Created once when the class is first used; every caller shares this instance through
        /// Instance.
        /// </summary>
        private static readonly NetManager instance = new NetManager();

        /// <summary>
        /// Parsed results waiting for delivery. ParseNetData fills it through PushNetCMDData, and
        /// ReceiveDataThread drains it one item per tick.
        /// </summary>
        private Queue<NetCMDData> _netRecivCmdQueue = new Queue<NetCMDData>();
        /// <summary>
        /// Commands waiting for an HTTP post. SendDataThread removes one only when no post is in
        /// flight, so they go out strictly in the order they were queued.
        /// </summary>
        private Queue<NetCMDData> _netSendCmdQueue = new Queue<NetCMDData>();
        /// <summary>
        /// Commands that SendData always queues for the server, even when the game is not in
        /// network mode; Initialize fills it.
        /// </summary>
        private List<ushort> netcmdList = new List<ushort>();


        public string serverIp = string.Empty;
        /// <summary>
        /// PostWWWData and GetData concatenate their query or action straight onto this value with
        /// no separator added.
        /// </summary>
        public string HTTP_CMD_URL;
        public ushort serverID;
        public int accid;
        /// <summary>
        /// Sent as session_id on every post. It becomes the login response's player_id, and an
        /// empty or null value is replaced by "0" before posting.
        /// </summary>
        public string player_id = "0";
        /// <summary>
        /// Sent as ssid unless the command's parameters already carry one; every successful
        /// response replaces it.
        /// </summary>
        public string ssid = "0";
        public int serverPort;

        public ConnectDelegateEvent OnConnectEvent;

        private ReceiveNetWorkData _onReceiveServerData;

        private int HEART_BEAT_TIMER = 0;
        /// <summary>
        /// Heartbeat period in seconds, set from the login response's hbt field; while it is still
        /// 0, DoHeartBeat sends on every call.
        /// </summary>
        public int HEART_BEAT_INTVAL = 0;
        /// <summary>
        /// Set together with HEART_BEAT_INTVAL from the login response's lot and nil fields; this
        /// class only stores them.
        /// </summary>
        public int LOGOUT_TIME_INTVAL = 0;
        public int NOTICE_TIME_INTVAL = 0;
        /// <summary>
        /// Time the last post finished, whether or not it succeeded; DoHeartBeat measures from it.
        /// </summary>
        private DateTime lastSendDataTime;
        private bool _stopReciveData = false;

        /// <summary>
        /// While true, GetNetCMDData returns nothing and received results stay queued; setting it
        /// back to false resumes delivery in the same order.
        /// </summary>
        public bool StopReciveData
        {
            get { return _stopReciveData; }
            set
            {
                _stopReciveData = value;
            }
        }


        public static NetManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Must run once before sending. It fills the server-only command list and hooks
        /// OnLateUpdate to MainManager's fixed-update event. A second call would subscribe the
        /// handler twice and deliver two received results per tick.
        /// </summary>
        public void Initialize()
        {
            netcmdList.Add(CMD.CMD_20001);
            netcmdList.Add(CMD.CMD_15500);
            netcmdList.Add(CMD.CMD_15501);
            netcmdList.Add(CMD.CMD_15606);
            netcmdList.Add(CMD.CMD_49003);
            netcmdList.Add(CMD.CMD_49002);
            netcmdList.Add(CMD.CMD_49006);
            netcmdList.Add(CMD.CMD_49007);
            netcmdList.Add(CMD.CMD_49004);
            netcmdList.Add(CMD.CMD_59001);
            netcmdList.Add(CMD.CMD_59004); 
            netcmdList.Add(CMD.CMD_59003);
            netcmdList.Add(CMD.CMD_15600);
            netcmdList.Add(CMD.CMD_15601);
            netcmdList.Add(CMD.CMD_15602);
            netcmdList.Add(CMD.CMD_15603);
            netcmdList.Add(CMD.CMD_15604);
            netcmdList.Add(CMD.CMD_15605);
			netcmdList.Add(CMD.CMD_30006);
            netcmdList.Add(CMD.CMD_30002);

            MainManager.Instance.OnFixedUpdateDelegateEvent += OnLateUpdate;
        }



        /// <summary>
        /// update on every frame
        /// </summary>
        public void OnLateUpdate()
        {
            // Receiving runs before sending, so a result queued by the previous post is delivered
            // in this tick before the next queued command starts.
            ReceiveDataThread();
            SendDataThread();

        }


        /// <summary>
        /// Delivers at most one queued result per call; if no handler is registered, the dequeued
        /// result is dropped.
        /// </summary>
        private void ReceiveDataThread()
        {

            NetCMDData netData = GetNetCMDData();
            if (netData != null)
            {
                
                if (_onReceiveServerData != null)
                {

                    _onReceiveServerData(netData.cmd, netData.data);
                }
            }

        }

        private void SendDataThread()
        {
            // isSending stays true from PostData until the response has been handled, so only one
            // POST from this queue is in flight at a time.
            if (!isSending)
            {
                if (_netSendCmdQueue.Count > 0)
                {

                    NetCMDData netData = _netSendCmdQueue.Dequeue();
                    int cmd = netData.cmd;
                    BaseCommand data = netData.data;
                    Dictionary<String, String> paramDic = null;
                    if (data != null)
                    {
                        paramDic = data.paramData();
                    }
                    else
                    {
                        paramDic = new Dictionary<string, string>();
                    }

                    // Every queued command carries the player's info, equipment and attributes
                    // under pi, ei and pa. Dictionary.Add throws if paramData already returned one
                    // of these keys.
                    paramDic.Add("pi", LocalManager.Instance.GetPlayerInfo());
                    paramDic.Add("ei", LocalManager.Instance.GetPlayerEquipInfo());
                    paramDic.Add("pa", LocalManager.Instance.GetPlayerAtt());
                    PostData(cmd, paramDic);

                }
            }
        }

        /// <summary>
        /// 将收到的服务器消息进栈
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        public void PushNetCMDData(int cmd, BaseCommand data)
        {
            // Called by ParseNetData after a successful parse; results are delivered first in,
            // first out.
            NetCMDData netData = new NetCMDData();
            netData.cmd = cmd;
            netData.data = data;
            _netRecivCmdQueue.Enqueue(netData);
        }

        /// <summary>
        ///出栈
        /// </summary>
        /// <returns></returns>
        public NetCMDData GetNetCMDData()
        {
            // Returns null both when the queue is empty and while StopReciveData is set.
            if (_netRecivCmdQueue.Count > 0 && !_stopReciveData)
            {
                return _netRecivCmdQueue.Dequeue();
            }
            return null;
        }


        /// <summary>
        /// 注册接受到服务器消息的方法
        /// </summary>
        public ReceiveNetWorkData OnReceiveServerData
        {
            get
            {
                return _onReceiveServerData;
            }
            set { _onReceiveServerData = value; }
        }

      

        /// <summary>
        /// 通过http方式发送命令，无返回状态
        /// </summary>
        /// <param name="cmd"></param>
        public void SendData(ushort cmd)
        {
            SendData(cmd, null);
        }

        /// <summary>
        /// 通过http方式发送命令，无返回状态
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        public void SendData(ushort cmd, BaseCommand data)
        {
            // In network mode every command is queued for the server. In local mode only commands
            // in netcmdList are, and LocalManager answers the rest. For example, CMD_20001 goes
            // over HTTP in either mode, while an unlisted command in local mode never touches the
            // network.
            if (MainManager.Instance.gameModel == GAME_MODEL.NETWORK || netcmdList.Contains(cmd))
            {
                NetCMDData netData = new NetCMDData();
                netData.cmd = cmd;
                netData.data = data;
                _netSendCmdQueue.Enqueue(netData);
            }
            else
            {
                StartCoroutine(PostDataToLocal(cmd, data));
            }
        }

        /// <summary>
        /// Answers a command without the network. It waits one frame, blocks the send queue through
        /// isSending, lets LocalManager build a response string and parses it as a local reply. A
        /// null or empty reply is skipped, so nothing is delivered for it.
        /// </summary>
        IEnumerator PostDataToLocal(int cmd, BaseCommand data)
        {
            yield return 0;
            isSending = true;
            SceneManager.Instance.ShowLoading(true);
            String str = LocalManager.Instance.HandleCMD(cmd, data);
            if (str != null && str != string.Empty)
            {
                ParseNetData(cmd, str, true);
            }
            SceneManager.Instance.ShowLoading(false);
            isSending = false;
            yield return 1;
        }

        /// <summary>
        /// 发送心跳包
        /// </summary>
        public void DoHeartBeat()
        {
            // Seconds since the last completed post. For example, a 30 second interval fires
            // once 30 or more seconds have passed. If no post has completed yet, lastSendDataTime
            // is DateTime.MinValue and the heartbeat fires at once.
            double sec = DateTime.Now.Subtract(lastSendDataTime).TotalSeconds;
            if (sec >= HEART_BEAT_INTVAL)
            {
                SendData(CMD.CMD_10060);
            }
        }
        /// <summary>
        /// 心跳包开关
        /// </summary>
        /// <param name="isRun"></param>
        public void RunHeartBeat(bool isRun)
        {
        }

        /// <summary>
        /// Issues a GET for HTTP_CMD_URL plus action, bypassing both the send queue and isSending.
        /// </summary>
        public void GetData(string action)
        {
            string url = HTTP_CMD_URL + action;
            StartCoroutine(GetWWWData(url));
        }

        /// <summary>
        /// Last posted command and parameters, kept for RePostData. PostWWWData adds ssid and
        /// session_id into this same dictionary, so a retry resends the values from the first
        /// attempt.
        /// </summary>
        int curCMD;
        Dictionary<String, String> curParam;

        /// <summary>
        /// After a failed post for an ordinary command isSending stays true, so the queue waits
        /// until this retry completes or setBeginSending is called.
        /// </summary>
        public void RePostData()
        {
            PostData(curCMD, curParam);
        }



        public void setBeginSending()
        {
            // Lets the send queue start its next command without retrying the failed one.
            isSending = false;
        }


        /// <summary>
        /// 通过http方式发送命令,并跟随type返回数据
        /// </summary>
        /// <param name="cmd"></param>
        public void PostData(int cmd)
        {
            // Posts at once with no extra parameters, skipping the send queue, the pi/ei/pa fields
            // and the isSending check.
            PostData(cmd, null);
        }

        /// <summary>
        /// True from the start of a post or local handling until its response has been parsed;
        /// SendDataThread waits on it.
        /// </summary>
        bool isSending = false;

        /// <summary>
        /// Does not check isSending itself, so direct callers can start a post while another is in
        /// flight.
        /// </summary>
        void PostData(int cmd, Dictionary<String, String> param)
        {
            isSending = true;
            curCMD = cmd;
            curParam = param;
            StartCoroutine(PostWWWData(cmd, param));
        }


        /// <summary>
        /// Chooses the c= route for a command. In local mode only CMD_20001 gets "version" and
        /// every other command gets "Local". In network mode, commands missing from the switch fall
        /// back to "account", as CMD_60003 does.
        /// </summary>
        public string GetDataHttpModel(int cmd)
        {

            if (MainManager.Instance.gameModel == GAME_MODEL.LOCAL)
            {
                if (cmd == CMD.CMD_20001)
                {
                    return "version";
                }
                return "Local";
            }
            string modelPath = "account";
            switch (cmd)
            {
                case CMD.CMD_20001:
                    modelPath = "version";
                    break;
                case CMD.CMD_10000:
                case CMD.CMD_9000:
                    modelPath = "login";
                    break;
                case CMD.CMD_10003:
                case CMD.CMD_60002:
                    modelPath = "account";
                    break;
                case CMD.CMD_12005:
                    modelPath = "scene";
                    break;
                case CMD.CMD_15306:
                case CMD.CMD_15307:
				case CMD.CMD_15020:
				case CMD.CMD_15010:
				case CMD.CMD_15030:
				case CMD.CMD_15062:
                    modelPath = "BackPack";
                    break;
                case CMD.CMD_15300:
                case CMD.CMD_15301:
                case CMD.CMD_30002:
                case CMD.CMD_15069:
                case CMD.CMD_15130:
                    modelPath = "Goods";
                    break;
                case CMD.CMD_15302:
                case CMD.CMD_15304:
                case CMD.CMD_30001:
				case CMD.CMD_10060:
                    modelPath = "Player";
                    break;
                case CMD.CMD_15303:
                    modelPath = "Skill";
                    break;
                case CMD.CMD_15305:
                case CMD.CMD_30003:
                case CMD.CMD_30004:
                case CMD.CMD_30005:
                case CMD.CMD_20004:
                    modelPath = "flight";
                    break;
                case CMD.CMD_15501:
                    modelPath = "chat";
                    break;
                case CMD.CMD_15500:
                    modelPath = "notice";
                    break;
                case CMD.CMD_15600:
                case CMD.CMD_15601:
                case CMD.CMD_15602:
                case CMD.CMD_15603:
                case CMD.CMD_15604:
                case CMD.CMD_15605:
                case CMD.CMD_15606:
                    modelPath = "friend";
                    break;
                case CMD.CMD_15018:
                case CMD.CMD_15019:
                    modelPath = "shop";
                    break;
                case CMD.CMD_49002:
                case CMD.CMD_49003:
                case CMD.CMD_49004:
                case CMD.CMD_49006:
                case CMD.CMD_49007:
                    modelPath = "arena";
                    break;
                case CMD.CMD_15607:
                case CMD.CMD_15608:
                case CMD.CMD_15609:
                    modelPath = "task";
                    break;
                case CMD.CMD_59002:
                case CMD.CMD_61001: 
                    modelPath = "mail";
                    break;
                case CMD.CMD_61000:
                    modelPath = "DialyCheck";
                    break;
                case CMD.CMD_59001:
                case CMD.CMD_59003:
                case CMD.CMD_59004:
                    modelPath = "challenge";
                    break;
                case CMD.CMD_30000:
                    modelPath = "payment";
                    break;
            }
            return modelPath;
        }


        /// <summary>
        /// Fetches the URL with GET and records either the error text or the body in a NetWorkData,
        /// logging the body.
        /// </summary>
        private IEnumerator GetWWWData(string url)
        {
            yield return 0;

            NetWorkData data = new NetWorkData();
            WWW getData = new WWW(url);
            yield return getData;
            if (getData.error != null)
            {
                data.isError = true;
                data.content = getData.error;
            }
            else
            {
                data.isError = false;
                data.content = getData.text;
                Debug.Log(getData.text);
            }
            getData.Dispose();
        }


        /// <summary>
        /// Performs one POST. It waits a frame, shows the loading overlay except for CMD_15500,
        /// CMD_10060 and CMD_30006, fills the form, then waits for the reply.
        /// </summary>
        private IEnumerator PostWWWData(int cmd, Dictionary<String, String> dic)
        {
            yield return 0;
            if (cmd != CMD.CMD_15500 && cmd != CMD.CMD_10060 && cmd != CMD.CMD_30006)
            {
                SceneManager.Instance.ShowLoading(true);
            }


            WWWForm form = new WWWForm();
            Dictionary<String, String> param = dic;
            if (param == null)
            {
                param = new Dictionary<String, String>();
            }
            // A caller-supplied ssid or session_id wins; the stored values, defaulted to "0" when
            // empty, are added only when absent.
            if (!param.ContainsKey("ssid"))
            {
                if (ssid == string.Empty || ssid == null)
                {
                    ssid = "0";
                }
                param.Add("ssid", ssid);
            }
            if (player_id == null || player_id == string.Empty)
            {
                player_id = "0";
            }
            if (!param.ContainsKey("session_id"))
            {
                param.Add("session_id", player_id);
            }

            foreach (String key in param.Keys)
            {
                form.AddField(key, param[key]);
            }

            // Example: in network mode CMD_15600 posts to HTTP_CMD_URL + "?c=friend&cmd=" + its
            // number + "&t=" + Time.time; the time value gives successive requests differing URLs.
            string url = HTTP_CMD_URL + "?c=" + GetDataHttpModel(cmd) + "&cmd=" + cmd + "&t=" + Time.time;

            WWW getData = new WWW(url, form);
            yield return getData;
            try
            {
                if (getData.error != null)
                {
                    // For CMD_20001, CMD_15500 and CMD_30006 a failure is handled as an empty "{}"
                    // reply, and the queue moves on. Any other command raises the network error
                    // window and keeps isSending true.
                    if (cmd != CMD.CMD_20001 && cmd != CMD.CMD_15500 && cmd != CMD.CMD_30006)
                    {
                        AlertNetErrorMessage();
                    }
                    else
                    {
                        ParseNetData(cmd, "{}");
                        SceneManager.Instance.ShowLoading(false);
                        isSending = false;
                    }
                }
                else
                {
                    ParseNetData(cmd, getData.text);
                    SceneManager.Instance.ShowLoading(false);
                    isSending = false;
                }
                getData.Dispose();
            }
            catch (Exception e)
            {
                // An exception while parsing or handling the reply is logged and shown as a
                // network error, and isSending is not cleared here.
                Debug.Log(e.Message);
                AlertNetErrorMessage();
            }
            getData.Dispose();
            // Stamped after every attempt, failed or not, so the heartbeat interval counts from
            // the last finished post.
            lastSendDataTime = DateTime.Now;
            yield return 1;
        }

        //解析数据
        void ParseNetData(int cmd, string dataStr)
        {
            // Server replies are parsed with isLocal false; only the mail parsing uses that flag.
            ParseNetData(cmd, dataStr, false);
        }

        /// <summary>
        /// Turns a reply string into the command's result object. Commands absent from the switch,
        /// such as CMD_10060 or CMD_30006, leave resultData null, so their replies are neither read
        /// nor delivered.
        /// </summary>
        void ParseNetData(int cmd, string dataStr, bool isLocal)
        {
            BaseCommand resultData = null;
            switch (cmd)
            {
                case CMD.CMD_60002:
                    resultData = new SCMD60002();
                    break;
                case CMD.CMD_10003:
                    resultData = new SCMD10003();
                    break;
                case CMD.CMD_9000:
                    resultData = new SCMD90000();
                    break;
                case CMD.CMD_60003:
                    resultData = new BaseCommand();
                    break;
                case CMD.CMD_10000:
                    resultData = new SCMD10000();
                    break;
                case CMD.CMD_12005:
                    resultData = new SCMD12005();
                    break;
                case CMD.CMD_15300:
                case CMD.CMD_15301:
                case CMD.CMD_15302:
                case CMD.CMD_15303:
                case CMD.CMD_15304:
                case CMD.CMD_15307:
				case CMD.CMD_15020:
				case CMD.CMD_15010:
                case CMD.CMD_15130:
					resultData = new SCMD15010();
                    break;
                case CMD.CMD_15062:
                    resultData = new SCMD15062();
                    break;
                case CMD.CMD_15306:
                    resultData = new SCMD15307();
                    break;
                case CMD.CMD_15030:
                    resultData = new SCMD15030();
                    break;
                case CMD.CMD_15500:
                case CMD.CMD_15501:
                    resultData = new SCMD15500();
                    break;
                case CMD.CMD_15069:
                    resultData = new SCMD15069();
                    break;
                case CMD.CMD_15305:
                    resultData = new SCMD15305();
                    break;
                case CMD.CMD_15600:
                case CMD.CMD_15601:
                case CMD.CMD_15602:
                case CMD.CMD_15603:
                case CMD.CMD_15604:
                case CMD.CMD_15605:
                    resultData = new SCMD15600();
                    break;
                case CMD.CMD_15606:
                    resultData = new SCMD15606();
                    break;
                case CMD.CMD_15018:
                case CMD.CMD_15019:
                    resultData = new SCMD15018();
                    break;
               
                case CMD.CMD_49003:
                case CMD.CMD_49006:
                case CMD.CMD_49007:
                    resultData = new SCMD49003();
                    break;
                case CMD.CMD_49002:
                case CMD.CMD_59004:
                    resultData = new SCMD49002();
                    break; 
                case CMD.CMD_59003:
                    resultData = new SCMD59001();
                    break;

                case CMD.CMD_49004:
                    resultData = new SCMD49004();
                    break;
                case CMD.CMD_15607:
                    resultData = new SCMD15607();
                    break;
                case CMD.CMD_59001:
                    resultData = new SCMD59001();
                    break;
                case CMD.CMD_59002:
                    resultData = new SCMD59002();
                    break;
                case CMD.CMD_20004:
                    resultData = new SCMD20004();
                    break;
                case CMD.CMD_15608:
                case CMD.CMD_15609:
                case CMD.CMD_30000:
				case CMD.CMD_30003:
                case CMD.CMD_30004:
                case CMD.CMD_30005:
                case CMD.CMD_30007:
				case CMD.CMD_61000:
                    resultData = new BaseCommand();
                    break;
                case CMD.CMD_61001:
                    resultData = new SCMD59002();
                    break;
                case CMD.CMD_30002:
                    resultData = new SCMD30002();
                    break;
				case CMD.CMD_20001: 
                    resultData = new SCMD20001();
                    break;

            }
            // A body that is the literal string "null" is ignored as well.
            if (dataStr != "null" && resultData != null)
            {
                JsonData jsonData = LocalDataManager.Instance.LoadStringToJson(dataStr);
                resultData.ReadError(jsonData);
                // Error replies stop here and are never pushed to the receive queue, so
                // OnReceiveServerData handlers see only successful results.
                if (resultData.errorMsg != String.Empty)
                {
                    // NOT_LOGIN is matched literally. The cash and gold cases compare against the
                    // localized text for those keys, and also open the matching purchase check.
                    if (resultData.errorMsg == "NOT_LOGIN")
                    {
                        SceneManager.Instance.OnLogout();
                    }
                    else if (resultData.errorMsg == 	LanguageManager.Instance.GetValueByKey("CASH_NOT_ENOUGH"))
                    {
                        SceneManager.Instance.CurrentSence.CheckBuyCash();
                        SceneManager.Instance.AlertMessageTip(resultData.errorMsg);
                    }

                    else if (resultData.errorMsg == LanguageManager.Instance.GetValueByKey(("GOLD_NOT_ENOUGH")))
                    {
                        SceneManager.Instance.CurrentSence.CheckBuyGold();
                        SceneManager.Instance.AlertMessageTip(resultData.errorMsg);
                    }
                    else
                    {
                        SceneManager.Instance.AlertMessageTip(resultData.errorMsg);
                        Debug.Log(resultData.errorMsg);
                    }
                }
                else
                {
                    // Common fields are read first. Each list below updates its manager only when
                    // non-empty, so an empty list leaves earlier state as it was.
                    resultData.CommonInfo(jsonData);
                    // Every successful reply replaces ssid, even with an empty value; PostWWWData
                    // turns an empty or null value into "0" on the next post.
                    ssid = resultData.ssid;
                    if (resultData.playerInfo != null)
                    {
                        RoleManager.Instance.setRoleBaseInfo(resultData.playerInfo);
                    }

                    if (resultData.goodsList.Count > 0)
                    {
                        BagPackManager.Instance.UpdateGoodsInfo(resultData.goodsList);
                    }
                    if (resultData.skillList.Count > 0)
                    {
                        SkillManager.Instance.UpdateSkill(resultData.skillList);
                    }
                    if (resultData.friendList.Count > 0)
                    {
                        FriendManager.Instance.UpdateFriendList(resultData.friendList);
                    }
                    if (resultData.friendApplyList.Count > 0)
                    {
                        FriendManager.Instance.UpdateFriendApplyList(resultData.friendApplyList);
                    }
                    if (resultData.friendRecommondList.Count > 0)
                    {
                        FriendManager.Instance.recommList = resultData.friendRecommondList;
                    }
                    if (resultData.taskList.Count > 0)
                    {
                        TaskManager.Instance.UpdateTask(resultData.taskList);
                    }                    
                    if (resultData.dialyCheckList.Count > 0)
                    {
                        DialyCheckManager.Instance.UpdateDailyCheckList(resultData);
                    }
                    if (resultData.tuJianVOList.Count > 0)
                    {
                        GoodsListManage.Instance.UpdateTuJian(resultData.tuJianVOList);
                    }
                    if (resultData.openMapList.Count > 0)
                    {
                        MapManager.Instance.UpdateMapInfo(resultData.openMapList);
                    }
                    if (resultData.fuBenAwardList.Count > 0)
                    {
                        MapManager.Instance.UpdateFuBenAwardList(resultData.fuBenAwardList);
                    }
                    if (resultData.cashShopList.Count > 0)
                    {
                        ShopManager.Instance.cashShopList = resultData.cashShopList;
                    }
                    // Mail is parsed from the whole reply whenever a mail key exists, whatever the
                    // command.
                    if (((IDictionary)jsonData).Contains("mail")) //整体解析messageVO
                    {
                        SCMD59002 mailInfo = new SCMD59002();
                        mailInfo.NPaseData(jsonData, isLocal);

                        MailManager.Instance.UpdateMailList(mailInfo);
                    }

                   
                    // Command-specific fields are parsed after the shared ones, so the cast and
                    // lists used below for CMD_10000 are already filled.
                    resultData.PaseData(jsonData);
                    if (cmd == CMD.CMD_10000)
                    {
                        player_id = ((SCMD10000)resultData).player_id;
                        if (((IDictionary)jsonData).Contains("hbt"))
                        {
                            // lot and nil are read only when hbt is present, on the assumption
                            // that the three arrive together.
                            HEART_BEAT_INTVAL = resultData.ReadInt(jsonData["hbt"]);
                            LOGOUT_TIME_INTVAL = resultData.ReadInt(jsonData["lot"]);
                            NOTICE_TIME_INTVAL = resultData.ReadInt(jsonData["nil"]);
                        }
                        GoodsListManage.Instance.updateTrainGoods(resultData.trainGoodsList);
                        ShopManager.Instance.shopGoodsList = resultData.shopGoodsList;
                        if (((IDictionary)jsonData).Contains("challengeInfo"))
                        {
                            SCMD59001 challengeInfo = new SCMD59001();
                            challengeInfo.PaseData(jsonData);
                            ChallengeManager.Instance.UpdateChallengeInfo(challengeInfo);
                        }
                    }
                   
                  
                    string msg = resultData.ReadInfo(jsonData);
                    // The result is queued before the info tip is shown; handlers receive it on a
                    // later tick through ReceiveDataThread.
                    PushNetCMDData(cmd, resultData);
                    if (msg != String.Empty)
                    {
                        SceneManager.Instance.AlertMessageTip(msg);
                    }


                }
            }
        }

        void AlertNetErrorMessage()
        {
            // Tells OnConnectEvent listeners that the HTTP connection failed, then opens
            // NetErrorWindow and hides the loading overlay; isSending is left as it is.
            if (OnConnectEvent != null)
            {
                OnConnectEvent( 0,NETWOKR_CONNECT_STATE.CONNECT_HTTP_FAILED, string.Empty);
            }
            SceneManager.Instance.CurrentSence.ShowWindow("NetErrorWindow");

            SceneManager.Instance.ShowLoading(false);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            // NetManager has no MonoBehaviour base, so its coroutines run on MainManager.
            MainManager.Instance.StartCoroutine(routine);
        }


        public void Reset()
        {
            // Empties both queues and clears isSending. A post already running still finishes and
            // may push its result afterwards.
            RunHeartBeat(false);
            _netRecivCmdQueue.Clear();
            _netSendCmdQueue.Clear();
            isSending = false;
        }
        



        public void UnInitialize() { }


    }
}
