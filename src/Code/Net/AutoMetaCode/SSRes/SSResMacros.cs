/*
 * Shared integer constants for SSRes: maximum string sizes for each record kind, the TT_ type
 * codes, EICT_ and ESTT_ codes, and commodity limits.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
    public class SSResMacros
    {
        public const int STRING_LENGTH_MAX_NAME_VEHICLE = 16;
        public const int STRING_LENGTH_MAX_RESNAME_VEHICLE = 32;
        public const int STRING_LENGTH_MAX_DESC_VEHICLE = 256;
        public const int STRING_LENGTH_MAX = 256;
        public const int STRING_LENGTH_MAX_NAME_THING = 16;
        /// <summary>
        /// TT_MIN and TT_MAX sit at 0 and 5, around the codes 1 to 4.
        /// </summary>
        public const int TT_MIN = 0;
        public const int TT_VEHICLE = 1;
        public const int TT_RACER = 2;
        public const int TT_ITEM = 3;
        public const int TT_VIRTUAL = 4;
        public const int TT_MAX = 5;
        public const int SHARE_DATA_CONFIG_SIZE = 32;
        public const int SHARE_DATA_CONFIG_URL_SIZE = 128;
        /// <summary>
        /// These equal the 16, 32 and 256 array sizes that RacerParam allocates and checks, but
        /// RacerParam uses literal numbers rather than these constants.
        /// </summary>
        public const int STRING_LENGTH_MAX_NAME_RACER = 16;
        public const int STRING_LENGTH_MAX_RESNAME_RACER = 32;
        public const int STRING_LENGTH_MAX_DESC_RACER = 256;
        public const int STRING_LENGTH_MAX_NAME_ITEM = 16;
        public const int STRING_LENGTH_MAX_RESNAME_ITEM = 32;
        public const int STRING_LENGTH_MAX_DESC_ITEM = 256;
        public const int EICT_IN_GAME_MANUAL = 0;
        public const int EICT_ON_GAME_BEGIN_AUTO = 1;
        public const int COMMODITY_MAX_NAMELEN = 16;
        public const int COMMODITY_MAX_DESCLEN = 255;
        public const int COMMODITY_MAX_PACKEDITEM_NUM = 5;
        public const int MAX_COMMODITY_TAB_SIZE = 20000;
        public const int ESTT_NOT_FOR_SALE = 0;
        public const int ESTT_OFF_SHELF = 1;
        public const int ESTT_DRAWLOTTERY = 2;
        public const int ESTT_VIP_DISCOUNT = 3;
        public const int ESTT_VIP_EXCLUSIVE = 4;
        /// <summary>
        /// ESTT_MAX follows the codes 0 to 4.
        /// </summary>
        public const int ESTT_MAX = 5;
        public const int STRING_LENGTH_MAX_ANDROID_MODEL = 256;
    };
};
