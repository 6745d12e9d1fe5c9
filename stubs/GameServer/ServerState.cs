// Stand-in of the game's HTTP server: all it keeps, in memory or as one JSON file in the folder it is given.
using System.Collections.Generic;

public class ServerState
{
    public int nextPlayerId = 1;
    public int nextMessageId = 1;
    public int nextFightId = 1;
    public List<ServerPlayer> players = new List<ServerPlayer>();
    public List<ChatMessage> messages = new List<ChatMessage>();
    public List<ArenaFight> fights = new List<ArenaFight>();
}
