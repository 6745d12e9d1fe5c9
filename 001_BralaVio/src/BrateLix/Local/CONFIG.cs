
/*
 * Public static integer settings: three equal 4, and BACKPACK_DELETE is -1.
 */
namespace BrateLix.Local
{
    public class CONFIG
    {
        public static int IN_BACKPACK = 4;
        public static int ON_EQUIP = 4;
        public static int PART_ON_EQUIP = 4;
        public static int BACKPACK_DELETE = -1;
    }
}
