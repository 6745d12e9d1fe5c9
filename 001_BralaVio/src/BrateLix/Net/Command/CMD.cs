/*
 * Gives each network command its numeric code as a ushort constant; the CCMD classes build request
 * bodies and the SCMD classes parse the replies for these codes.
 */
namespace BrateLix.Net.Command
{
    /// <summary>
    /// Command codes, each the number in its name. Requests and replies share a code.
    /// </summary>
    public class CMD
    {
        /// <summary>
        /// 9000 is the code of the device-account request built by CCMD90000, so a command class's
        /// number need not equal its code.
        /// </summary>
        public const ushort CMD_9000 = 9000;
        /// <summary>
        /// Codes are ushort, so every value must stay within 0..65535; the largest here, 61001,
        /// fits.
        /// </summary>
        public const ushort CMD_10000 = 10000;
        public const ushort CMD_10003 = 10003;
        public const ushort CMD_10060 = 10060;
        /// <summary>
        /// 12005 enters a map; its reply lists the map's drops, and the 15305 result later reports
        /// the picked-up drop ids back.
        /// </summary>
        public const ushort CMD_12005 = 12005;
        public const ushort CMD_15010 = 15010;
        public const ushort CMD_15018 = 15018;
        public const ushort CMD_15019 = 15019;
        public const ushort CMD_15020 = 15020;
        public const ushort CMD_15030 = 15030;
        public const ushort CMD_15062 = 15062;
        public const ushort CMD_15069 = 15069;
        public const ushort CMD_15130 = 15130;
        public const ushort CMD_15300 = 15300;
        public const ushort CMD_15301 = 15301;
        public const ushort CMD_15302 = 15302;
        public const ushort CMD_15303 = 15303;
        public const ushort CMD_15304 = 15304;
        public const ushort CMD_15305 = 15305;
        public const ushort CMD_15306 = 15306;
        public const ushort CMD_15307 = 15307;
        public const ushort CMD_15500 = 15500;
        public const ushort CMD_15501 = 15501;
        public const ushort CMD_15600 = 15600;
        public const ushort CMD_15601 = 15601;
        public const ushort CMD_15602 = 15602;
        public const ushort CMD_15603 = 15603;
        public const ushort CMD_15604 = 15604;
        public const ushort CMD_15605 = 15605;
        public const ushort CMD_15606 = 15606;
        public const ushort CMD_15607 = 15607;
        public const ushort CMD_15608 = 15608;
        public const ushort CMD_15609 = 15609;
        public const ushort CMD_20001 = 20001;
        public const ushort CMD_20004 = 20004;
        public const ushort CMD_30000 = 30000;
        public const ushort CMD_30001 = 30001;
        public const ushort CMD_30002 = 30002;
        public const ushort CMD_30003 = 30003;
        public const ushort CMD_30004 = 30004;
        public const ushort CMD_30005 = 30005;
        public const ushort CMD_30006 = 30006;
        public const ushort CMD_30007 = 30007;
        public const ushort CMD_49002 = 49002;
        public const ushort CMD_49003 = 49003;
        /// <summary>
        /// 49004 closes an arena fight; the CCMD49004 body also serves the endless-challenge result
        /// under 59003.
        /// </summary>
        public const ushort CMD_49004 = 49004;
        public const ushort CMD_49006 = 49006;
        public const ushort CMD_49007 = 49007;
        public const ushort CMD_59001 = 59001;
        public const ushort CMD_59002 = 59002;
        /// <summary>
        /// Sending under 59003 uses the same arena_id and win parameters as 49004, with arena_id
        /// then naming the challenge fight.
        /// </summary>
        public const ushort CMD_59003 = 59003;
        public const ushort CMD_59004 = 59004;
        public const ushort CMD_60002 = 60002;
        public const ushort CMD_60003 = 60003;
        public const ushort CMD_61000 = 61000;
        public const ushort CMD_61001 = 61001;
    }
}
