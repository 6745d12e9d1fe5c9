// Stand-in of the game's HTTP server: an arena fight, attacker against the record of defender (player ids);
// win is -1 until its end, then 1 when the attacker won, else 0. revenged: the defender has taken revenge for it.
public class ArenaFight
{
    public int id;
    public int attacker;
    public int defender;
    public int win;
    public bool revenged;
}
