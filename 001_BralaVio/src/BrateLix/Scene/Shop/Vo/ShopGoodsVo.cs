/*
 * A protobuf contract for one row of "shop.txt". Fields 1 to 10 are read by their ProtoMember
 * tags.
 */
using ProtoBuf;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Scene.Shop.Vo
{
    [ProtoContract]
    public class ShopGoodsVo
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int goods_id;
        [ProtoMember(3)]
        public int star;
        [ProtoMember(4)]
        public int price;
        [ProtoMember(5)]
        public int honour;
        [ProtoMember(6)]
        public int xs_price;
        [ProtoMember(7)]
        public int xs_start_time;
        [ProtoMember(8)]
        public int xs_end_time;
        [ProtoMember(9)]
        public int limit_num;
        [ProtoMember(10)]
        public int limit_day;

        /// <summary>
        /// This field has no ProtoMember tag, so deserialization leaves it null.
        /// </summary>
        public GoodsBasic basic;
    }
}
