/*
 * Three integer constants, 0, 1 and 2, that name shop types.
 */
namespace BrateLix.Scene.Shop
{
    public class ShopType
    {
        public const int XIANSHI = 0;

        public const int YONGYU = 1;

        public const int ZUANSHI = 2;
    }
}
