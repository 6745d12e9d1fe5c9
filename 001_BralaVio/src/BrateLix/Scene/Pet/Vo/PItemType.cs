/*
 * Holds integer item ids and a limit value named after pet items, as static fields that are read
 * when used and can be reassigned at run time. No method here uses them.
 */
namespace BrateLix.Scene.Pet.Vo
{
    public class PItemType
    {
        public static int GREEN_FOOD = 10;
        /// <summary>
        /// This field has no initializer, so it is 0.
        /// </summary>
        public static int PET_NOMAL_CARD;
        public static int PET_FEEDID = 24000;
        public static int PET_QULATYID = 24400;
        public static int PET_QULATYID_PROTECTID = 24401;
        public static int PET_GROW = 24104;
        public static int PET_GROW_PROTECT = 24105;
        /// <summary>
        /// 灵狐成长券
        /// </summary>
        public static int PET_UPLEVEL_CARD = 24100;
        /// <summary>
        /// 灵狐洗资质卡
        /// </summary>
        public static int PET_WASH_ABILITY_CARD = 24101;
        public static int PET_SENIOR_CARD = 24300;
        public static int PET_PLATINUM_CARD = 24301;
        public static int PET_DIAMOND_CARD = 24302;
        //仙灵卡
        public static int PET_XIANGLING_CARD = 24303;
        public static int PET_MAX_HAPPY = 1000;

    }
}
