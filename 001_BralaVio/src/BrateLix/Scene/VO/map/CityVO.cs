using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO.map
{
    /// <summary>
    /// One city of Map.txt with its maps in play order. isOpened, curStar, totalStar, passLevel and
    /// passStar are not in the table; MapManager.UpdateMapInfo fills them from the player's maps.
    /// </summary>
    [ProtoContract]
    public class CityVO
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string name = string.Empty;
        [ProtoMember(3)]
        public List<MapVO> maps = new List<MapVO>();

        public bool isOpened;
        public int curStar;
        public int totalStar;
        public int passLevel;
        public int passStar;

        //限时副本城市(周几开放): no star awards
        public bool IsSpecCity
        {
            get { return id == 9999; }
        }

        /// <summary>
        /// Null when the city has no map with this id.
        /// </summary>
        public MapVO GetMapVo(int mapId)
        {
            foreach (MapVO map in maps)
            {
                if (map.id == mapId)
                {
                    return map;
                }
            }
            return null;
        }
    }
}
