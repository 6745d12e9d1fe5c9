using System.Collections.Generic;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.drop
{
    /// <summary>
    /// A drop list of drop.txt: droppro is the chance in percent that a monster drops at all, and
    /// then one of items is picked by its probability. A chest shows msg1 and msg2 and costs price.
    /// </summary>
    [ProtoContract]
    public class DropVO
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int droppro;
        [ProtoMember(3)]
        public List<ItemVO> items = new List<ItemVO>();
        //宝箱: its title, its message and its price in diamonds (0: free)
        [ProtoMember(4)]
        public string msg1 = string.Empty;
        [ProtoMember(5)]
        public string msg2 = string.Empty;
        [ProtoMember(6)]
        public int price;

        /// <summary>
        /// The key a chest of the entered map is opened with (CCMD30005.code).
        /// </summary>
        public string serverKey = string.Empty;

        /// <summary>
        /// Null when no item has this id.
        /// </summary>
        public ItemVO GetItemById(int itemId)
        {
            foreach (ItemVO item in items)
            {
                if (item.id == itemId)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
