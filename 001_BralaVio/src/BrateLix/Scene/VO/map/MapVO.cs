using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO.map
{
    /// <summary>
    /// One map of a city. type 1 and 4 cost energy on entry; energy1..3, dropid..dropid2 and the
    /// comma list exp go by difficulty 1..3. The fields after areas are the player's state, set by
    /// MapManager.UpdateMapInfo, not read from the table.
    /// </summary>
    [ProtoContract]
    public class MapVO
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string name = string.Empty;
        [ProtoMember(3)]
        public int type;
        [ProtoMember(4)]
        public int energy1;
        [ProtoMember(5)]
        public int energy2;
        [ProtoMember(6)]
        public int energy3;
        [ProtoMember(7)]
        public int dropid;
        [ProtoMember(8)]
        public int dropid1;
        [ProtoMember(9)]
        public int dropid2;
        [ProtoMember(10)]
        public int gold;
        [ProtoMember(11)]
        public string exp = string.Empty;
        //开放日(周几) 
        [ProtoMember(12)]
        public int openday;
        [ProtoMember(13)]
        public List<AreaVO> areas = new List<AreaVO>();
        //场景资源(关卡名)
        [ProtoMember(14)]
        public int resid;
        //推荐等级(普通/中等/困难)
        [ProtoMember(15)]
        public int bastLevel;
        [ProtoMember(16)]
        public int middle;
        [ProtoMember(17)]
        public int difficult;
        //说明
        [ProtoMember(18)]
        public string msg = string.Empty;
        //显示的怪物id(逗号分隔)
        [ProtoMember(19)]
        public string showMonster = string.Empty;
        //缩略图(FuBen/下的图片名)
        [ProtoMember(20)]
        public string thumbnail = string.Empty;

        public bool isOpened;
        public bool isPass;
        public bool isShow;
        public int star_1;
        public int star_2;
        public int star_3;
        public int status_1;
        public int status_2;
        public int status_3;
        public int passLevel;

        //地图中怪物的总数
        public int GetMonsterNum()
        {
            int num = 0;
            foreach (AreaVO area in areas)
            {
                num += area.monsters.Count;
            }
            return num;
        }
    }
}
