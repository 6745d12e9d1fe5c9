/*
 * A protobuf contract for one row of "cashshop.txt", which ShopManager.InitData deserializes into
 * a dictionary keyed by id. Each field is stored under its ProtoMember tag, so changing a tag
 * breaks files that are already written.
 */
using ProtoBuf;

namespace BrateLix.Scene.Shop.Vo
{
    [ProtoContract]
    public class CashShopVO
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int cash;
        [ProtoMember(3)]
        public int first_present;
        [ProtoMember(4)]
        public int present;
        [ProtoMember(5)]
        public int limitbuy;
        [ProtoMember(6)]
        public float price;
        [ProtoMember(7)]
        public string dec;
        [ProtoMember(8)]
        public string icon;
        [ProtoMember(9)]
        public int recommond;
        [ProtoMember(10)]
        public string identifier;
    }
}
