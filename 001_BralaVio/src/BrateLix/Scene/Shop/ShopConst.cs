namespace BrateLix.Scene.Shop
{
    public static class ShopConst
    {
        /// <summary>
        /// The shop's tabs, sent as the buy type (15019): 1 pays honour, 2 pays cash.
        /// </summary>
        public enum SHOP_TYPE
        {
            Xianshi = 0,
            Rongyu = 1,
            Cash = 2,
        }
    }
}
