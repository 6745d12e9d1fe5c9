// Stand-in of the game's HTTP server: one player it has heard from, known by his account name (pi.accname).
using System.Collections.Generic;

public class ServerPlayer
{
    public int id;
    public string accname;

    // The last snapshots his requests carried: pi (the player row), ei (the equipped goods), pa (the attributes).
    public string pi = "{}";
    public string ei = "[]";
    public string pa = "{}";

    public List<int> friends = new List<int>();

    // Who asked to be his friend (id -> 0 new, 3 seen), and the friends who ended it since he last heard.
    public Dictionary<string, int> applies = new Dictionary<string, int>();
    public List<int> removed = new List<int>();

    // Per friend id: the day he last gave him love, and when he last took him into a fight (unix seconds).
    public Dictionary<string, string> loveDay = new Dictionary<string, string>();
    public Dictionary<string, long> helpTime = new Dictionary<string, long>();

    // The last chat message id he has been sent.
    public int chatRead;

    // The arena: his rank (0 before he has one) and score, the honour won and not yet handed over, his tries left
    // and since when the next is coming back (unix seconds), the players offered to him, those of them he has
    // beaten, and from when he may have others offered.
    public int arenaRank;
    public int arenaScore;
    public int honourDue;
    public int tries;
    public long triesTime;
    public List<int> offered = new List<int>();
    public List<int> beaten = new List<int>();
    public long freshAt;

    // The endless challenge: the floors cleared in this run and at best, the tries left on floorDay, and the
    // fight he is in (0: none).
    public int floor;
    public int bestFloor;
    public int floorTries;
    public string floorDay = "";
    public int floorFight;
}
