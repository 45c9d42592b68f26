/*
 * Holds integer codes for video snap states and for MAME change actions, as nested static classes
 * of constants. The state class also turns a code into an Italian or English label through two
 * parallel switches.
 */
namespace IxviVan
{
    public static class Costanti
    {
        public static class VideoSnaps_Stato
        {
            /// <summary>
            /// State codes skip 5 to 7. Those codes and any other unlisted code fall to the default
            /// branch and print "-", the same label as STATO_LIBERO.
            /// </summary>
            public const int STATO_LIBERO = 1;
            public const int STATO_PRENOTATO = 2;
            public const int STATO_IN_CORSO = 3;
            public const int STATO_DA_CONVERTIRE = 4;
            public const int STATO_ERRORE = 8;
            public const int STATO_OK = 9;

            /// <summary>
            /// Maps a state code to its Italian label; for example, 3 gives "In corso". A new state
            /// needs a case here and in descrizione_eng.
            /// </summary>
            public static string descrizione_ita(int stato)
            {
                switch (stato)
                {
                    case STATO_LIBERO:
                        return "-";
                    case STATO_PRENOTATO:
                        return "Prenotato";
                    case STATO_IN_CORSO:
                        return "In corso";
                    case STATO_DA_CONVERTIRE:
                        return "Da convertire";
                    case STATO_ERRORE:
                        return "ERRORE";
                    case STATO_OK:
                        return "OK";
                    default:
                        return "-";
                }
            }

            /// <summary>
            /// English twin of descrizione_ita; STATO_IN_CORSO reads "Playing" here.
            /// </summary>
            public static string descrizione_eng(int stato)
            {
                switch (stato)
                {
                    case STATO_LIBERO:
                        return "-";
                    case STATO_PRENOTATO:
                        return "Reserved";
                    case STATO_IN_CORSO:
                        return "Playing";
                    case STATO_DA_CONVERTIRE:
                        return "To be converted";
                    case STATO_ERRORE:
                        return "ERROR";
                    case STATO_OK:
                        return "OK";
                    default:
                        return "-";
                }
            }
        }

        public static class MameChanges_Azione
        {
            /// <summary>
            /// Action codes run from 1 to 4 and have no label method.
            /// </summary>
            public const int AZIONE_INSERIMENTO = 1;
            public const int AZIONE_CANCELLAZIONE = 2;
            public const int AZIONE_CAMBIO_NOME = 3;
            public const int AZIONE_NON_PRESENTE = 4;

        }

    }
}
