/*
 * Defines VoceMenu, the main-menu entries that each open a page; members get implicit values
 * counting up from 0 in declaration order.
 */
namespace IxviVan
{
    public static class ADB
    {
        /// <summary>
        /// voci del menu principale, ognuna apre la sua pagina
        /// </summary>
        public enum VoceMenu
        {
            /// <summary>
            /// NONE is 0, the default value of any unset VoceMenu.
            /// </summary>
            NONE,
            HOME,
            MAME,
            MAME_DOWNLOAD,
            MAME_VIDEOSNAPS,
            MAME_CONVERSION,
            MAME_ROMSET,
            MAME_PULIZIA,
            MAME_UTILITY,
            MAME_EXPORT,
            MAME_DOWNGRADE,
            MESS,
            MESS_DOWNLOAD,
            MESS_VIDEOSNAPS,
            MESS_PULIZIA,
            FILE_LIST,
            ADMIN
        }
    }
}
