using System.Collections.Generic;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.drop
{
    /// <summary>
    /// A drop list of drop.txt: droppro is the chance in percent that a monster drops at all, and
    /// then one of items is picked by its probability.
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
