namespace BrateLix.Scene.VO.map
{
    /// <summary>
    /// The player's record of one map as sent in player_map; status_n is 0 locked, 1 open, 2
    /// cleared for difficulty n.
    /// </summary>
    public class OpenMapVO
    {
        public int city_id;
        public int map_id;
        public int score;
        public int star_1;
        public int star_2;
        public int star_3;
        public bool isShow;
        public int status_1;
        public int status_2;
        public int status_3;
        public int level;
    }
}
