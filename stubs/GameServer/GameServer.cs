// Stand-in of the game's HTTP server, for the codes the client always posts over HTTP (NetManager's netcmdList):
// the version check (20001), notices and chat (15500, 15501), friends (15600-15605), another player's record
// (15606), the arena (49002-49007) and the endless challenge (59001-59004). It answers in the fields the client's
// SCMD replies read, from what the requests carry: each request brings the player's snapshots (pi, ei, pa), and the
// player is known by pi's account name. One handler a code.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using LitJson;

public class GameServer
{
    public const string Version = "1.0.0";
    private const int ChatKept = 100;
    private const int ChatSent = 20;
    private const int ListMax = 20;
    private const int HelpSeconds = 24 * 3600;
    private const int ArenaTries = 5;
    private const int Offered = 4;
    private const int FreshSeconds = 60;
    private const int FightSeconds = 120;
    private const int FightsShown = 10;
    private const int WinScore = 10;
    private const int WinHonour = 10;
    private const int LossHonour = 2;
    private const int FloorTries = 5;

    // The arena's rank awards: from rank, to rank, honour, gold.
    private static readonly int[][] RankAwards = { new[] { 1, 1, 100, 10000 }, new[] { 2, 3, 60, 5000 }, new[] { 4, 10, 30, 2000 }, new[] { 11, 100, 10, 500 } };

    private readonly HttpListener _listener = new HttpListener();
    private readonly string _file;
    private ServerState _state = new ServerState();
    private Thread _thread;

    public readonly string Url;

    // The seconds it takes one arena try to come back.
    public int TriesRestoreSeconds = 600;

    // dir: the folder its state is kept in, as gameserver.json; null keeps it in memory.
    public GameServer(int port, string dir)
    {
        Url = "http://127.0.0.1:" + port + "/";
        _listener.Prefixes.Add(Url);
        if (dir != null)
        {
            Directory.CreateDirectory(dir);
            _file = Path.Combine(dir, "gameserver.json");
            if (File.Exists(_file))
            {
                _state = JsonMapper.ToObject<ServerState>(File.ReadAllText(_file));
            }
        }
    }

    public void Start()
    {
        _listener.Start();
        _thread = new Thread(Serve) { IsBackground = true };
        _thread.Start();
    }

    public void Stop()
    {
        _listener.Close();
        _thread.Join();
    }

    // One request at a time, until the listener is closed.
    private void Serve()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = _listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            string answer;
            try
            {
                answer = Answer(ctx.Request).ToJson();
            }
            catch (Exception e)
            {
                answer = Error("Bad request: " + e.Message).ToJson();
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
    }

    private JsonData Answer(HttpListenerRequest request)
    {
        NameValueCollection form;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            form = HttpUtility.ParseQueryString(reader.ReadToEnd());
        }
        int cmd = int.Parse(request.QueryString["cmd"] ?? "0");
        JsonData answer;
        ServerPlayer player = Hear(form);
        if (cmd != 20001 && player == null)
        {
            return Error("No player in the request.");
        }
        switch (cmd)
        {
            case 20001:
                answer = OnVersion();
                break;
            case 15500:
                answer = OnNotice(player, form);
                break;
            case 15501:
                answer = OnChat(player, form);
                break;
            case 15600:
                answer = OnFriendList(player, form);
                break;
            case 15601:
                answer = OnSearch(player, form);
                break;
            case 15602:
                answer = OnApply(player, form);
                break;
            case 15603:
                answer = OnApplyAnswer(player, form);
                break;
            case 15604:
                answer = OnDelete(player, form);
                break;
            case 15605:
                answer = OnGiveLove(player, form);
                break;
            case 15606:
                answer = OnUserInfo(player, form);
                break;
            case 49002:
                answer = OnArenaChallenge(player, form);
                break;
            case 49003:
                answer = OnArenaRank(player);
                break;
            case 49004:
                answer = OnArenaResult(player, form);
                break;
            case 49006:
                answer = OnArenaFresh(player);
                break;
            case 49007:
                answer = OnArenaTries(player);
                break;
            case 59001:
                answer = ChallengeInfo(player);
                break;
            case 59003:
                answer = OnChallengeResult(player, form);
                break;
            case 59004:
                answer = OnChallengeStart(player);
                break;
            default:
                answer = Error("The game server stand-in does not answer " + cmd + ".");
                break;
        }
        if (_file != null)
        {
            File.WriteAllText(_file, JsonMapper.ToJson(_state));
        }
        return answer;
    }

    // The player the snapshots belong to (new ones get the next id), with his snapshots kept; null without a role.
    private ServerPlayer Hear(NameValueCollection form)
    {
        JsonData pi = Parse(form["pi"]);
        if (pi == null || !pi.IsObject || !Has(pi, "accname"))
        {
            return null;
        }
        string accname = pi["accname"].ToString();
        ServerPlayer player = _state.players.Find(p => p.accname == accname);
        if (player == null)
        {
            player = new ServerPlayer { id = _state.nextPlayerId++, accname = accname };
            _state.players.Add(player);
        }
        player.pi = form["pi"];
        player.ei = form["ei"] ?? "[]";
        player.pa = form["pa"] ?? "{}";
        return player;
    }

    // ---- 20001: the version and the server list (this one server) ----

    private JsonData OnVersion()
    {
        JsonData server = new JsonData();
        server["id"] = 1;
        server["name"] = Url.Substring("http://".Length).TrimEnd('/');
        server["state"] = 1;
        server["isnew"] = 0;
        JsonData answer = new JsonData();
        answer["version"] = Version;
        answer["serverlist"] = List();
        answer["serverlist"].Add(server);
        return answer;
    }

    // ---- 15500: the messages after id, and his friends and applications ----

    private JsonData OnNotice(ServerPlayer player, NameValueCollection form)
    {
        JsonData answer = FriendLists(player);
        answer["message"] = Messages(player, Int(form, "id"));
        return answer;
    }

    // ---- 15501: a chat line (type 0) or a notice (type 1); the answer holds what he has not had yet ----

    private JsonData OnChat(ServerPlayer player, NameValueCollection form)
    {
        string content = (form["content"] ?? "").Trim();
        if (content.Length == 0)
        {
            return Error("Nothing to send.");
        }
        ChatMessage message = new ChatMessage
        {
            id = _state.nextMessageId++,
            uid = player.id,
            nickname = Str(Info(player), "nickname"),
            type = Int(form, "type"),
            content = content,
            time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            goodsinfo = form["goodsinfo"] ?? "",
        };
        _state.messages.Add(message);
        if (_state.messages.Count > ChatKept)
        {
            _state.messages.RemoveAt(0);
        }
        JsonData answer = new JsonData();
        answer["message"] = Messages(player, player.chatRead);
        return answer;
    }

    // ---- 15600: his friends, applications and suggested players ----

    private JsonData OnFriendList(ServerPlayer player, NameValueCollection form)
    {
        JsonData answer = FriendLists(player);
        answer["type"] = Int(form, "type");
        JsonData recommond = List();
        foreach (ServerPlayer other in _state.players)
        {
            if (other != player && !player.friends.Contains(other.id) && recommond.Count < ListMax)
            {
                recommond.Add(Entry(other, "id", -1));
            }
        }
        answer["friend_recommond"] = recommond;
        return answer;
    }

    // ---- 15601: the players whose name holds the keyword, or whose id it is ----

    private JsonData OnSearch(ServerPlayer player, NameValueCollection form)
    {
        string keyword = (form["keyword"] ?? "").Trim();
        JsonData found = List();
        foreach (ServerPlayer other in _state.players)
        {
            bool match = keyword.Length > 0 && (other.id.ToString() == keyword
                || Str(Info(other), "nickname").IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0);
            if (other != player && match && found.Count < ListMax)
            {
                found.Add(Entry(other, "id", -1));
            }
        }
        JsonData answer = new JsonData();
        answer["type"] = 1;
        answer["userList"] = found;
        if (found.Count == 0)
        {
            answer["info"] = "No player found.";
        }
        return answer;
    }

    // ---- 15602: he asks uid to be his friend ----

    private JsonData OnApply(ServerPlayer player, NameValueCollection form)
    {
        ServerPlayer other = Find(Int(form, "uid"));
        if (other == null || other == player)
        {
            return Error("No such player.");
        }
        if (player.friends.Contains(other.id))
        {
            return Error("Already friends.");
        }
        if (other.applies.ContainsKey(player.id.ToString()))
        {
            return Error("Request already sent.");
        }
        other.applies[player.id.ToString()] = 0;
        JsonData answer = new JsonData();
        answer["type"] = 2;
        answer["info"] = "Request sent.";
        return answer;
    }

    // ---- 15603: type 0 he has seen his applications, 1 accepts uid's, 2 refuses it ----

    private JsonData OnApplyAnswer(ServerPlayer player, NameValueCollection form)
    {
        int type = Int(form, "type");
        if (type == 0)
        {
            foreach (string uid in new List<string>(player.applies.Keys))
            {
                player.applies[uid] = 3;
            }
            return FriendLists(player);
        }
        ServerPlayer other = Find(Int(form, "uid"));
        if (other == null || !player.applies.ContainsKey(other.id.ToString()))
        {
            return Error("No such request.");
        }
        player.applies.Remove(other.id.ToString());
        JsonData answer = new JsonData();
        answer["friend_apply"] = List();
        answer["friend_apply"].Add(Entry(other, "player_id", type));
        if (type == 1 && !player.friends.Contains(other.id))
        {
            player.friends.Add(other.id);
            other.friends.Add(player.id);
            other.applies.Remove(player.id.ToString());
            answer["friend"] = List();
            answer["friend"].Add(FriendEntry(player, other, 0));
        }
        return answer;
    }

    // ---- 15604: he ends the friendship with uid, who hears of it with his next lists ----

    private JsonData OnDelete(ServerPlayer player, NameValueCollection form)
    {
        ServerPlayer other = Find(Int(form, "uid"));
        if (other == null || !player.friends.Contains(other.id))
        {
            return Error("Not your friend.");
        }
        player.friends.Remove(other.id);
        other.friends.Remove(player.id);
        other.removed.Add(player.id);
        JsonData answer = new JsonData();
        answer["friend"] = List();
        answer["friend"].Add(FriendEntry(player, other, 1));
        return answer;
    }

    // ---- 15605: he gives friend uid love, once a day ----

    private JsonData OnGiveLove(ServerPlayer player, NameValueCollection form)
    {
        ServerPlayer other = Find(Int(form, "uid"));
        if (other == null || !player.friends.Contains(other.id))
        {
            return Error("Not your friend.");
        }
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        string uid = other.id.ToString();
        if (player.loveDay.ContainsKey(uid) && player.loveDay[uid] == today)
        {
            return Error("You gave love to " + Str(Info(other), "nickname") + " today already.");
        }
        player.loveDay[uid] = today;
        JsonData answer = new JsonData();
        answer["info"] = "Love given to " + Str(Info(other), "nickname") + ".";
        return answer;
    }

    // ---- 15606: uid's record from his snapshots; type 1 takes him into a fight ----

    private JsonData OnUserInfo(ServerPlayer player, NameValueCollection form)
    {
        ServerPlayer other = Find(Int(form, "uid"));
        if (other == null)
        {
            return Error("No such player.");
        }
        if (Int(form, "type") == 1)
        {
            player.helpTime[other.id.ToString()] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
        JsonData answer = new JsonData();
        answer["userinfo"] = Record(other);
        return answer;
    }

    // A player's record from his snapshots, as userinfo (and playerinfo) hold it: his row, his id, the gun and
    // its parts, the goods he wears and the attributes they add.
    private JsonData Record(ServerPlayer other)
    {
        JsonData info = Info(other);
        JsonData goods = Parse(other.ei);
        if (goods == null || !goods.IsArray)
        {
            goods = List();
        }
        JsonData weapon = new JsonData();
        weapon["gunbody"] = 0;
        weapon["parts"] = "";
        foreach (JsonData item in goods)
        {
            // The gun body: a weapon (type 1) of subtype 100 to 105, with its parts.
            int subtype = int.Parse(item["subtype"].ToString());
            if (item["type"].ToString() == "1" && subtype > 99 && subtype < 106)
            {
                weapon["gunbody"] = item["goods_id"];
                weapon["parts"] = item["parts"];
            }
        }
        info["id"] = other.id;
        info["weapon"] = weapon;
        info["goods"] = goods;
        JsonData attribute = Parse(other.pa);
        if (attribute != null && attribute.IsObject)
        {
            info["addtion_attribute"] = attribute;
        }
        if (other.arenaRank > 0)
        {
            info["arena_rank"] = other.arenaRank;
            info["arena_score"] = other.arenaScore;
        }
        return info;
    }

    // ---- 49003: the players offered to him, the ranks, his fights, the awards and his own arena values ----

    private JsonData OnArenaRank(ServerPlayer player)
    {
        Rank();
        if (player.offered.Count == 0)
        {
            Offer(player);
        }
        JsonData rankList = List();
        foreach (ServerPlayer other in Ranked())
        {
            if (rankList.Count < ListMax)
            {
                rankList.Add(ArenaEntry(other, 0, 0, 0));
            }
        }
        JsonData awardList = List();
        foreach (int[] award in RankAwards)
        {
            JsonData row = new JsonData();
            row["min_rank"] = award[0];
            row["max_rank"] = award[1];
            row["honour"] = award[2];
            row["gold"] = award[3];
            awardList.Add(row);
        }
        // The honour he has won since is handed over now: the client writes it into his row.
        int honour = Int(Info(player), "honour") + player.honourDue;
        player.honourDue = 0;
        JsonData record = Record(player);
        record["id"] = Info(player)["id"];
        record["arena_max_num"] = ArenaTries;
        record["honour"] = honour;
        JsonData answer = OfferedList(player);
        answer["rankList"] = rankList;
        answer["fightList"] = FightList(player);
        answer["awardList"] = awardList;
        answer["fightTime"] = FightSeconds;
        answer["arena_rank"] = player.arenaRank;
        answer["arena_score"] = player.arenaScore;
        answer["honour"] = honour;
        answer["playerinfo"] = record;
        return answer;
    }

    // ---- 49006: new players offered to him, once FreshSeconds have passed since the last time ----

    private JsonData OnArenaFresh(ServerPlayer player)
    {
        Rank();
        long wait = player.freshAt - Now();
        if (wait > 0)
        {
            return Error("The list can be refreshed in " + wait + " s.");
        }
        Offer(player);
        player.freshAt = Now() + FreshSeconds;
        return OfferedList(player);
    }

    // The players offered to him (state 1: beaten), the seconds until he may refresh them, and his tries.
    private JsonData OfferedList(ServerPlayer player)
    {
        JsonData challengeList = List();
        foreach (int id in player.offered)
        {
            challengeList.Add(ArenaEntry(Find(id), 0, player.beaten.Contains(id) ? 1 : 0, 0));
        }
        JsonData answer = OnArenaTries(player);
        answer["challengeList"] = challengeList;
        answer["freshTime"] = (int)Math.Max(0, player.freshAt - Now());
        return answer;
    }

    // ---- 49007: his tries left, and the seconds until the next comes back ----

    private JsonData OnArenaTries(ServerPlayer player)
    {
        Rank();
        RestoreTries(player);
        JsonData answer = new JsonData();
        answer["challenge_num"] = player.tries;
        answer["challenge_time"] = player.tries < ArenaTries ? (int)(player.triesTime + TriesRestoreSeconds - Now()) : 0;
        return answer;
    }

    // ---- 49002: he challenges uid, one offered to him, or takes revenge for fight fid, at the cost of a try ----

    private JsonData OnArenaChallenge(ServerPlayer player, NameValueCollection form)
    {
        Rank();
        ServerPlayer other = Find(Int(form, "uid"));
        int fid = Int(form, "fid");
        ArenaFight revenge = _state.fights.Find(f => f.id == fid && f.defender == player.id && f.win == 1 && !f.revenged);
        if (other == null || other == player)
        {
            return Error("No such player.");
        }
        if (fid > 0 ? revenge == null || revenge.attacker != other.id : !player.offered.Contains(other.id) || player.beaten.Contains(other.id))
        {
            return Error("You cannot challenge " + Str(Info(other), "nickname") + " now.");
        }
        RestoreTries(player);
        if (player.tries <= 0)
        {
            return Error("No challenges left: one comes back every " + TriesRestoreSeconds / 60 + " min.");
        }
        player.tries--;
        if (revenge != null)
        {
            revenge.revenged = true;
        }
        ArenaFight fight = new ArenaFight { id = _state.nextFightId++, attacker = player.id, defender = other.id, win = -1 };
        _state.fights.Add(fight);
        JsonData answer = OnArenaTries(player);
        answer["userinfo"] = Record(other);
        answer["arena_id"] = fight.id;
        return answer;
    }

    // ---- 49004: the end of his fight arena_id; a winner ranked below the other takes his rank ----

    private JsonData OnArenaResult(ServerPlayer player, NameValueCollection form)
    {
        ArenaFight fight = _state.fights.Find(f => f.id == Int(form, "arena_id") && f.attacker == player.id && f.win < 0);
        if (fight == null)
        {
            return Error("No such fight.");
        }
        ServerPlayer other = Find(fight.defender);
        string name = Str(Info(other), "nickname");
        JsonData answer = new JsonData();
        fight.win = Int(form, "win") == 1 ? 1 : 0;
        if (fight.win == 1)
        {
            player.arenaScore += WinScore;
            player.honourDue += WinHonour;
            player.beaten.Add(other.id);
            if (other.arenaRank < player.arenaRank)
            {
                int rank = other.arenaRank;
                other.arenaRank = player.arenaRank;
                player.arenaRank = rank;
            }
            answer["info"] = "You beat " + name + ". Your rank: " + player.arenaRank + ".";
        }
        else
        {
            other.arenaScore += WinScore;
            player.honourDue += LossHonour;
            answer["info"] = name + " beat you.";
        }
        return answer;
    }

    // Every player heard from has a rank: the new ones after the others, with their tries whole.
    private void Rank()
    {
        int last = _state.players.Max(p => p.arenaRank);
        foreach (ServerPlayer p in _state.players.Where(p => p.arenaRank == 0))
        {
            p.arenaRank = ++last;
            p.tries = ArenaTries;
        }
    }

    private List<ServerPlayer> Ranked()
    {
        return _state.players.OrderBy(p => p.arenaRank).ToList();
    }

    // The players offered to him: the nearest ranked above him, or below when he is first.
    private void Offer(ServerPlayer player)
    {
        List<ServerPlayer> near = Ranked().Where(p => p.arenaRank < player.arenaRank).Reverse().Take(Offered).Reverse().ToList();
        if (near.Count == 0)
        {
            near = Ranked().Where(p => p.arenaRank > player.arenaRank).Take(Offered).ToList();
        }
        player.offered = near.Select(p => p.id).ToList();
        player.beaten.Clear();
    }

    // One try comes back each TriesRestoreSeconds while he has fewer than ArenaTries; with all, the clock waits.
    private void RestoreTries(ServerPlayer player)
    {
        long now = Now();
        if (player.tries >= ArenaTries)
        {
            player.triesTime = now;
            return;
        }
        long back = (now - player.triesTime) / TriesRestoreSeconds;
        player.tries = (int)Math.Min(ArenaTries, player.tries + back);
        player.triesTime += back * TriesRestoreSeconds;
    }

    // His last fights, the latest first: win 1 when he was beaten by the one who challenged him (he may take
    // revenge), 2 when he took it, else 0.
    private JsonData FightList(ServerPlayer player)
    {
        JsonData fightList = List();
        foreach (ArenaFight f in _state.fights.Where(f => f.win >= 0 && (f.attacker == player.id || f.defender == player.id)).Reverse().Take(FightsShown))
        {
            int win = f.defender == player.id && f.win == 1 ? (f.revenged ? 2 : 1) : 0;
            fightList.Add(ArenaEntry(Find(f.attacker == player.id ? f.defender : f.attacker), f.id, 0, win));
        }
        return fightList;
    }

    // A player in the arena's lists; id is a fight's.
    private JsonData ArenaEntry(ServerPlayer other, int id, int state, int win)
    {
        JsonData entry = Entry(other, "uid", state);
        entry["id"] = id;
        entry["arena_score"] = other.arenaScore;
        entry["win"] = win;
        return entry;
    }

    // ---- 59001: his endless challenge: the floor he stands on, his best, his rank by it and his tries today ----

    private JsonData ChallengeInfo(ServerPlayer player)
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (player.floorDay != today)
        {
            player.floorDay = today;
            player.floorTries = FloorTries;
        }
        JsonData info = new JsonData();
        info["level"] = player.floor;
        info["best"] = player.bestFloor;
        info["rank"] = 1 + _state.players.Count(p => p.bestFloor > player.bestFloor);
        info["num"] = player.floorTries;
        info["max_num"] = FloorTries;
        JsonData answer = new JsonData();
        answer["challengeInfo"] = info;
        return answer;
    }

    // ---- 59004: the next floor's opponent, another player's record a tenth stronger each floor up, for a try ----

    private JsonData OnChallengeStart(ServerPlayer player)
    {
        ChallengeInfo(player);
        List<ServerPlayer> others = _state.players.FindAll(p => p != player);
        if (player.floorTries <= 0)
        {
            return Error("No challenges left today.");
        }
        if (others.Count == 0)
        {
            return Error("No other player to challenge yet.");
        }
        player.floorTries--;
        JsonData record = Record(others[player.floor % others.Count]);
        foreach (string key in new[] { "hp", "attack", "def" })
        {
            record[key] = Int(record, key) * (10 + player.floor) / 10;
        }
        player.floorFight = _state.nextFightId++;
        JsonData answer = new JsonData();
        answer["userinfo"] = record;
        answer["arena_id"] = player.floorFight;
        return answer;
    }

    // ---- 59003: the end of his challenge fight arena_id: a win takes him a floor up, a loss back to the first ----

    private JsonData OnChallengeResult(ServerPlayer player, NameValueCollection form)
    {
        if (player.floorFight == 0 || Int(form, "arena_id") != player.floorFight)
        {
            return Error("No such fight.");
        }
        player.floorFight = 0;
        string info;
        if (Int(form, "win") == 1)
        {
            player.floor++;
            player.bestFloor = Math.Max(player.bestFloor, player.floor);
            info = "Floor " + player.floor + " cleared.";
        }
        else
        {
            info = "You fell on floor " + (player.floor + 1) + ".";
            player.floor = 0;
        }
        JsonData answer = ChallengeInfo(player);
        answer["info"] = info;
        return answer;
    }

    // ---- the lists and entries ----

    // His friends (and those who ended it since he last heard: state 1) and the applications to him.
    private JsonData FriendLists(ServerPlayer player)
    {
        JsonData friend = List();
        foreach (int id in player.friends)
        {
            friend.Add(FriendEntry(player, Find(id), 0));
        }
        foreach (int id in player.removed)
        {
            friend.Add(FriendEntry(player, Find(id), 1));
        }
        player.removed.Clear();
        JsonData apply = List();
        foreach (KeyValuePair<string, int> kv in player.applies)
        {
            apply.Add(Entry(Find(int.Parse(kv.Key)), "player_id", kv.Value));
        }
        JsonData answer = new JsonData();
        answer["friend"] = friend;
        answer["friend_apply"] = apply;
        return answer;
    }

    // A friend: flight_time is how many seconds on he can be taken into a fight again.
    private JsonData FriendEntry(ServerPlayer player, ServerPlayer other, int state)
    {
        JsonData entry = Entry(other, "friend_id", state);
        long since = 0;
        player.helpTime.TryGetValue(other.id.ToString(), out since);
        entry["flight_time"] = (int)Math.Max(0, since + HelpSeconds - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        return entry;
    }

    // A player as the lists show him, his id under idKey; a state below 0 is left out.
    private JsonData Entry(ServerPlayer other, string idKey, int state)
    {
        JsonData info = Info(other);
        JsonData entry = new JsonData();
        entry[idKey] = other.id;
        entry["nickname"] = Str(info, "nickname");
        entry["sex"] = Int(info, "sex");
        entry["level"] = Int(info, "level");
        entry["arena_score"] = Int(info, "arena_score");
        if (state >= 0)
        {
            entry["state"] = state;
        }
        return entry;
    }

    // The messages after id (the last ChatSent of them); he has had them then.
    private JsonData Messages(ServerPlayer player, int after)
    {
        List<ChatMessage> list = _state.messages.FindAll(m => m.id > after);
        if (list.Count > ChatSent)
        {
            list.RemoveRange(0, list.Count - ChatSent);
        }
        JsonData messages = List();
        foreach (ChatMessage m in list)
        {
            messages.Add(JsonMapper.ToObject(JsonMapper.ToJson(m)));
            player.chatRead = Math.Max(player.chatRead, m.id);
        }
        return messages;
    }

    private ServerPlayer Find(int id)
    {
        return _state.players.Find(p => p.id == id);
    }

    private static JsonData Info(ServerPlayer player)
    {
        return JsonMapper.ToObject(player.pi);
    }

    private static long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    private static JsonData Error(string text)
    {
        JsonData answer = new JsonData();
        answer["error"] = text;
        return answer;
    }

    private static JsonData List()
    {
        JsonData list = new JsonData();
        list.SetJsonType(JsonType.Array);
        return list;
    }

    private static JsonData Parse(string json)
    {
        try
        {
            return string.IsNullOrEmpty(json) ? null : JsonMapper.ToObject(json);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static bool Has(JsonData data, string key)
    {
        return ((System.Collections.IDictionary)data).Contains(key);
    }

    private static int Int(NameValueCollection form, string key)
    {
        int value;
        return int.TryParse(form[key], out value) ? value : 0;
    }

    private static int Int(JsonData data, string key)
    {
        int value;
        return Has(data, key) && int.TryParse(data[key].ToString(), out value) ? value : 0;
    }

    private static string Str(JsonData data, string key)
    {
        return Has(data, key) && data[key] != null ? data[key].ToString() : "";
    }
}
