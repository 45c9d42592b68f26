/*
 * Gathers the program's settings into nested structs, one per feature area. The constructor fills
 * them in a single pass and Save writes them back, both through one IniFile handle that the
 * constructor opens and keeps. Values that depend on the machine or the install folder are
 * computed on each construction and never written out: the working folders under tmp, the 7za.exe
 * path, the computer name and the first-run flag. Within this class Save is the only writer, so a
 * setting changed in memory survives a restart only after Save returns true. Enum settings are
 * stored as their integer values, so renumbering an enum member changes how existing files are
 * read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Net;
using System.Threading;
using System.Drawing;

namespace IxviVan
{
    /// <summary>
    /// This class holds every user setting in one object. The constructor loads it from
    /// IxviVan.ini beside the executable and creates the tmp and lib working folders, and Save
    /// writes it back. Section and key names must match between the constructor and Save, or values
    /// will not round-trip.
    /// </summary>
    public class ApplicationConfig
    {
        /// <summary>
        /// Last window placement. Location and size use int.MinValue in each coordinate as an unset
        /// marker. The constructor falls back to it when a key is absent, and Save skips any
        /// coordinate that still holds it, so an unset value stays out of the file across save and
        /// load.
        /// </summary>
        public struct FORM
        {
            /// <summary>
            /// Read as an int with fallback 0, which is FormWindowState.Normal. Other integers are
            /// cast without a range check.
            /// </summary>
            public FormWindowState window_state;
            public Size size;
            public Point location;
        }

        public struct GENERAL
        {

            /// <summary>
            /// Stored as its integer under general/online. IsOnline treats every value other than
            /// offline as online, so automatico, online and any out-of-range number all count as
            /// online.
            /// </summary>
            public enum Online
            {
                automatico = 1,
                online = 2,
                offline = 3
            }
            public string real_name;
            public string mail;
            public Online online;
            /// <summary>
            /// Neither loaded from nor saved to the file; the constructor fills it from
            /// GetComputerName on every start.
            /// </summary>
            public string computer_name;
            public string computer_description;
            /// <summary>
            /// Also never persisted; it is set from GetApplicationName, which returns a constant.
            /// </summary>
            public string application_name;

        }

        public struct MAME_DOWNLOAD
        {
            /// <summary>
            /// These integer values are what the file stores for mame_download/overwrite, with
            /// ignora (3) as the fallback, so the numbers must stay stable when editing.
            /// </summary>
            public enum Overwrite
            {
                recente = 1,
                sempre = 2,
                ignora = 3
            }
            /// <summary>
            /// Read and written with readStringList and writeStringList, the same pair used for the
            /// other list fields.
            /// </summary>
            public List<string> entity;
            public string output_path;
            public string roms_path;
            public Overwrite overwrite;
            /// <summary>
            /// Persisted in two parts: a custom_folders list of names, and one
            /// custom_folder_&lt;name&gt; key per name holding the value. For example, names a and
            /// b produce the keys custom_folder_a and custom_folder_b. Save drops pairs whose name
            /// is empty, so such pairs do not survive a reload.
            /// </summary>
            public List<KeyValuePair<string, string>> custom_folders;
            public string local_file;
            /// <summary>
            /// Uses the class-level FileFormat enum. The constructor falls back to FileFormat.ini
            /// (1) when the key is absent.
            /// </summary>
            public ApplicationConfig.FileFormat local_file_format;
            public long all_versione_mame;
        }

        /// <summary>
        /// Same shape and key names as MAME_DOWNLOAD, but stored in its own mess_download section.
        /// It has its own Overwrite enum, so the two Overwrite types are distinct and converting
        /// between them needs an integer cast. It adds the software list fields.
        /// </summary>
        public struct MESS_DOWNLOAD
        {
            public enum Overwrite
            {
                recente = 1,
                sempre = 2,
                ignora = 3

            }
            public List<string> entity;
            public string output_path;
            public string roms_path;
            public Overwrite overwrite;
            public List<KeyValuePair<string, string>> custom_folders;
            public string local_file;
            public ApplicationConfig.FileFormat local_file_format;
            public long all_versione_mess;
            /// <summary>
            /// Stored as an int, with tutte (1) as the fallback when the key is absent.
            /// </summary>
            public enum SoftwareListType
            {
                tutte = 1,
                selezionate = 2
            }
            public SoftwareListType software_list_type;
            /// <summary>
            /// Saved and loaded as a string list.
            /// </summary>
            public List<string> software_list_selected;
            public string software_list_filter;
        }

        /// <summary>
        /// Settings stored under the section named videosnaps. The three folder paths are derived
        /// from system.temp_path on each construction and are not persisted.
        /// </summary>
        public struct MAME_VIDEOSNAPS
        {

            /// <summary>
            /// Read with a true fallback and saved back on each Save.
            /// </summary>
            public bool cancella_temporanei;

            public string input_path;

            public string output_path;
            public string upload_path;
            /// <summary>
            /// Falls back to false when the key is absent.
            /// </summary>
            public bool send_freeplay;

            public string mame_exe;

            public string mame_user_roms;
            public string mame_user_roms2;
            public string mame_user_roms3;
            public string mame_user_options;
            public string mame_user_conversion_options;
            public string mame_record_options;
            public string mame_play_options;
            public string mame_convert_options;

            public string filter_game_filter;
            /// <summary>
            /// Stored under the key filter_versione_mame, not filter_versione. The constructor and
            /// Save both use that key and must change together.
            /// </summary>
            public long filter_versione;
            public bool filter_arcade_only;
            public bool filter_local_games_only;
            public string filter_tipo;
            public string filter_step;
            public string filter_stato;
            public string filter_entity;
            public bool filter_rom_only;
            public string filter_driver;

            /// <summary>
            /// Column index and direction for sorting. They are read with fallbacks 0 and true.
            /// </summary>
            public int sort_column;
            public bool sort_asc;


        }

        /// <summary>
        /// Parallel to MAME_VIDEOSNAPS, with extra software list paths and filters. Its working
        /// folders are input.mess, output.mess and upload.mess under tmp/videosnaps, so they sit
        /// beside the MAME_VIDEOSNAPS folders without sharing them.
        /// </summary>
        public struct MESS_VIDEOSNAPS
        {
            public bool cancella_temporanei;

            public string input_path;

            public string output_path;
            public string upload_path;
            public bool send_freeplay;

            public string mess_exe;

            public string mess_user_roms;
            public string mess_user_roms2;
            public string mess_user_roms3;
            public string mess_user_list;
            public string mess_user_list2;
            public string mess_user_list3;
            public string mess_user_options;
            public string mess_user_conversion_options;
            public string mess_record_options;
            public string mess_play_options;
            public string mess_convert_options;

            public string filter_machine;
            public string filter_software_list;
            public string filter_compatibilita;
            public string filter_software;
            /// <summary>
            /// Unlike the MAME_VIDEOSNAPS field, this one is stored under a key with the same name,
            /// filter_versione.
            /// </summary>
            public long filter_versione;

            public string filter_tipo;
            public string filter_stato;
            public string filter_entity;
            public bool filter_rom_only;

            public int sort_column;
            public bool sort_asc;
        }

        public struct GENERATE_FILE_LIST
        {
            /// <summary>
            /// Persisted as its integer under generate_file_list/file_format, with mame_ini (1) as
            /// the fallback.
            /// </summary>
            public enum FileFormat
            {
                mame_ini = 1,
                file_ini = 2,
                file_txt = 3,
                file_lst_feel_mame_wah = 4,
                feel_nms = 5

            }

            /// <summary>
            /// Persisted as its integer, with nuova_riga_windows (1) as the fallback.
            /// custom_separator is stored separately as a string.
            /// </summary>
            public enum Separator
            {
                nuova_riga_windows = 1,
                nuova_riga_linux = 2,
                virgola = 3,
                punto_e_virgola = 4,
                spazio = 5,
                tabulatore = 6,
                altro = 7
            }
            public string input_folder;
            public string input_folder2;
            public string input_folder3;
            public string output_file;
            /// <summary>
            /// Fully qualified because the class also declares its own top-level FileFormat enum.
            /// The two are different types with different members.
            /// </summary>
            public ApplicationConfig.GENERATE_FILE_LIST.FileFormat file_format;
            public bool include_subfolders;
            /// <summary>
            /// Among the ext_ flags, only ext_zip falls back to true when absent; the others are
            /// read without a fallback argument.
            /// </summary>
            public bool ext_zip;
            public bool ext_7z;
            public bool ext_txt;
            public bool ext_mp4;
            public bool ext_ini;
            public bool ext_png;
            public bool ext_jpg;
            public bool ext_pdf;
            public bool ext_dat;
            public bool ext_xml;
            public bool ext_custom;
            /// <summary>
            /// Saved as a string list alongside the ext_custom flag.
            /// </summary>
            public List<string> ext_custom_value;
            public bool append_output_file;
            public bool remove_extension;
            public bool convert_to_lower_case;
            public bool remove_duplicates;
            public Separator separator;
            public string custom_separator;
            public string prefix;
            public string suffix;
            /// <summary>
            /// Held as a plain string, read without a fallback and written back as is.
            /// </summary>
            public string encoding;
        }

        public struct MAME_UTILITY_EXPORT
        {
            public string xml_input_exe;
            public string xml_input_xml;

            /// <summary>
            /// Persisted as an int under mame_utility/xml_output_format, with xml (1) as the
            /// fallback.
            /// </summary>
            public enum OutputFormat
            {
                xml = 1,
                csv = 2,
                csv_excel = 3,
                tsv = 4,
                txt = 5,
                csv_progettosnaps = 6
            }


            public OutputFormat xml_output_format;
            public string xml_output_file;
            public bool xml_use_exe;
            /// <summary>
            /// Kept as a string rather than a number; its fallback is a fixed string literal.
            /// </summary>
            public string xml_output_version;
        }

        public struct MAME_UTILITY_DOWNGRADE
        {
            /// <summary>
            /// Read with readInt and no fallback, and written with writeInt64.
            /// </summary>
            public long versione_input;
            public string cartella_input_1;
            public string cartella_input_2;
            public long versione_output;
            public string cartella_output;
        }

        /// <summary>
        /// Its output_path is derived under tmp/conversion/output on each construction and is never
        /// saved. The other fields live in the mame_conversion section.
        /// </summary>
        public struct MAME_CONVERSION
        {
            public string output_path;
            public string author;
            public string mame_exe;
            public string mame_user_input;
            public string mame_user_output;
            public string mame_user_roms;
            public string mame_user_roms2;
            public string mame_user_roms3;
            public string mame_user_options;
            public string mame_user_conversion_options;
            public string mame_record_options;
            public string mame_play_options;
            public string mame_convert_options;
            public string filter_rom;
            public bool filter_inp_only;

            public int sort_column;
            public bool sort_asc;

        }


        /// <summary>
        /// Mixes stored and derived values. write_log, language, web_timeout and upload_ftp are
        /// read and saved. home_page is read, but Save does not write it. developer_release,
        /// first_time and the three paths are set by the constructor alone.
        /// </summary>
        public struct SYSTEM
        {
            /// <summary>
            /// Forced to false by the constructor and not read from the file.
            /// </summary>
            public bool developer_release;
            /// <summary>
            /// True when IxviVan.ini was absent at construction time.
            /// </summary>
            public bool first_time;
            public bool write_log;
            public string temp_path;
            public string base_path;
            public string library_path;
            public string home_page;
            /// <summary>
            /// Path to 7za.exe in the lib folder. The constructor builds the path without checking
            /// that the file exists.
            /// </summary>
            public string zip_compression_program;
            public string language;
            /// <summary>
            /// Saved with writeInt, so the 0 fallback described in the constructor is written back
            /// on the first save unless it has been changed.
            /// </summary>
            public int web_timeout;
            public string upload_ftp;

        }

        public struct WEBSITE
        {
            public string user_name;
            /// <summary>
            /// When this reads as empty, the constructor uses the random_key entry instead.
            /// </summary>
            public string login_token;
            /// <summary>
            /// Falls back to true when the key is absent.
            /// </summary>
            public bool autologin;
        }

        public struct MAME_PULIZIA
        {
            public string base_path;
            public string mame_exe;
            public enum TipoRimozione
            {
                sposta_sottocartella_unica = 1,
                sposta_cartella = 2,
                sposta_sottocartelle_originali = 3,
                sposta_cestino = 4,
                elimina= 5

            }
        }

        /// <summary>
        /// Shared by mame_download and mess_download for local_file_format. none is 0, so a stored
        /// 0 maps to none, while an absent key gives ini (1).
        /// </summary>
        public enum FileFormat
        {
            none = 0,
            ini = 1,
            dat = 2,
            txt = 3,
            xml = 4
        }

        /// <summary>
        /// Not loaded or saved here; it keeps the field default of 0 until other code sets it.
        /// </summary>
        public long mame_current_version;
        public long mess_current_version;
        public SYSTEM system;
        public FORM form;
        public GENERAL general;
        public WEBSITE website;
        public MAME_DOWNLOAD mame_download;
        public MAME_VIDEOSNAPS mame_videosnaps;
        public MAME_CONVERSION mame_conversion;
        public MAME_UTILITY_EXPORT mame_utility_export;
        public MAME_UTILITY_DOWNGRADE mame_utility_downgrade;
        public MESS_DOWNLOAD mess_download;
        public MESS_VIDEOSNAPS mess_videosnaps;
        public MAME_PULIZIA mame_pulizia;
        public GENERATE_FILE_LIST generate_file_list;

        /// <summary>
        /// Both start empty and are never read from or written to the file.
        /// </summary>
        public string mame_current_version_desc = "";
        public string mess_current_version_desc = "";
        /// <summary>
        /// Opened in the constructor and reused by Save; Save returns false when it is null.
        /// </summary>
        IniFile ini;

        #region properties

        #region info_on_web
        /// <summary>
        /// Plain string concatenation with no separator handling. A home_page of H/ with
        /// relative_url news gives H/news, but a home_page of H gives Hnews. With no argument, it
        /// returns home_page unchanged.
        /// </summary>
        public string url(string relative_url = "")
        {
            return system.home_page + relative_url;
        }
        #endregion

        #endregion

        /// <summary>
        /// Order matters here. system.temp_path must be assigned before the videosnaps and
        /// conversion folders are combined from it. The first-run check must run before the IniFile
        /// is opened. Most reads pass a fallback as their third argument, and that value applies
        /// when the key is absent.
        /// </summary>
        public ApplicationConfig()
        {
            string section = "";
            system.developer_release = false;
            string cfgFile = "IxviVan.ini";

            // Takes the directory of the assembly that contains this class; the ini file is
            // expected beside it.
            string base_path = GetApplicationPath();
            string cfgFullPath = Path.Combine(base_path, cfgFile);

            // Checked before the IniFile is opened, so the flag reflects whether the file existed
            // before this run.
            system.first_time = !File.Exists(cfgFullPath);

            if (system.first_time)
            {
                // Shown modally, so construction blocks until the user closes the box.
                MessageBox.Show("Questa è la prima volta che si esegue il programma.\nVerranno applicate le opzioni di default.", "INFORMAZIONE", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }


            //apro il file ini
            ini = new IniFile(cfgFullPath);

            section = "system";
            // Read but never written by Save, so this value comes only from the file or from this
            // fallback.
            system.home_page = ini.readString(section, "home_page", "https://tools-home.example");
            system.write_log = ini.readBool(section, "write_log", true);

            // Computed again rather than reusing base_path above; both calls return the same
            // folder.
            system.base_path = GetApplicationPath();

            // The tmp folder is created if missing, before any nested folder is combined from
            // temp_path.
            system.temp_path = Path.Combine(system.base_path, "tmp");
            if (!Directory.Exists(system.temp_path))
                Utility.CreateDirectory(system.temp_path);

            system.library_path = Path.Combine(system.base_path, "lib");
            if (!Directory.Exists(system.library_path))
                Utility.CreateDirectory(system.library_path);
            // Only the path is built; nothing checks that 7za.exe is present.
            system.zip_compression_program = Path.Combine(system.library_path, "7za.exe");

            // Falls back to the two-letter code of the current UI culture, for example it or en.
            // term later passes this value to Translation.term.
            system.language = ini.readString(section, "language", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);

            // A timeout of 0 is the default when the key is absent. The web clients then keep the
            // WebRequest default timeout.
            system.web_timeout = ini.readInt(section, "web_timeout", 0);
            system.upload_ftp = ini.readString(section, "upload_ftp", "ftp://ftp.videosnaps-upload.example/");

            section = "form";
            form.window_state = (FormWindowState)ini.readInt(section, "window_state", 0);
            // int.MinValue is the unset marker for each coordinate. Save skips writing any
            // coordinate that still holds it.
            form.location = new Point(ini.readInt(section, "location_x", int.MinValue), ini.readInt(section, "location_y", int.MinValue));
            form.size = new Size(ini.readInt(section, "size_width", int.MinValue), ini.readInt(section, "size_height", int.MinValue));

            section = "general";
            general.real_name = ini.readString(section, "real_name");
            general.mail = ini.readString(section, "mail");
            // The stored int is cast directly. A number outside 1 to 3 still loads, and IsOnline
            // reports it as online.
            general.online = (GENERAL.Online)ini.readInt(section, "online", (int)GENERAL.Online.automatico);
            general.computer_description = ini.readString(section, "computer_description");
            general.computer_name = GetComputerName();
            general.application_name = GetApplicationName();

            section = "website";
            website.user_name = ini.readString(section, "user_name");
            website.login_token = ini.readString(section, "login_token");
            // When login_token reads as empty, the random_key entry is used instead. Save always
            // writes random_key as an empty string and the current token under login_token, so
            // after one save the value lives only in login_token.
            if (website.login_token == "")
                website.login_token = ini.readString(section, "random_key");
            // Falls back to true when the key is absent.
            website.autologin = ini.readBool(section, "autologin", true);

            section = "mame_download";
            mame_download.entity = ini.readStringList(section, "entity");
            mame_download.output_path = ini.readString(section, "output_path", "C:\\MAME");
            mame_download.roms_path = ini.readString(section, "roms_path", "C:\\MAME\\roms");
            // Falls back to ignora (3) when the key is absent.
            mame_download.overwrite = (MAME_DOWNLOAD.Overwrite)ini.readInt(section, "overwrite", (int)MAME_DOWNLOAD.Overwrite.ignora);
            mame_download.custom_folders = new List<KeyValuePair<string, string>>();
            // Rebuilds the pairs from the stored name list. Each name is looked up again as
            // custom_folder_<name> in the same section.
            foreach (string key in ini.readStringList(section, "custom_folders"))
            {
                mame_download.custom_folders.Add(new KeyValuePair<string, string>(key, ini.readString(section, "custom_folder_" + key)));
            }



            mame_download.local_file = ini.readString(section, "local_file");
            // The stored int is cast to the shared FileFormat enum, so a stored 0 becomes none.
            mame_download.local_file_format = (FileFormat)ini.readInt(section, "local_file_format", (int)FileFormat.ini);

            // No fallback argument is passed here.
            mame_download.all_versione_mame = ini.readInt(section, "all_versione_mame");


            section = "videosnaps";
            // The working folders tmp/videosnaps/input, output and upload are created if missing.
            // They are rebuilt from temp_path on every start rather than stored.
            mame_videosnaps.input_path = Path.Combine(system.temp_path, "videosnaps", "input");
            if (!Directory.Exists(mame_videosnaps.input_path))
                Utility.CreateDirectory(mame_videosnaps.input_path);
            mame_videosnaps.output_path = Path.Combine(system.temp_path, "videosnaps", "output");
            if (!Directory.Exists(mame_videosnaps.output_path))
                Utility.CreateDirectory(mame_videosnaps.output_path);

            mame_videosnaps.upload_path = Path.Combine(system.temp_path, "videosnaps", "upload");
            if (!Directory.Exists(mame_videosnaps.upload_path))
                Utility.CreateDirectory(mame_videosnaps.upload_path);

            mame_videosnaps.mame_exe = ini.readString(section, "mame_exe");
            mame_videosnaps.mame_user_roms = ini.readString(section, "mame_user_roms");
            mame_videosnaps.mame_user_roms2 = ini.readString(section, "mame_user_roms2");
            mame_videosnaps.mame_user_roms3 = ini.readString(section, "mame_user_roms3");

            // These fallback options apply only when the key is absent. Save writes the current
            // value back, so after a save the file value wins.
            mame_videosnaps.mame_user_options = ini.readString(section, "mame_user_options", "-nowindow -joy -mouse");
            mame_videosnaps.mame_user_conversion_options = ini.readString(section, "mame_user_conversion_options", "");

            mame_videosnaps.cancella_temporanei = ini.readBool(section, "cancella_temporanei", true);

            mame_videosnaps.filter_game_filter = ini.readString(section, "filter_game_filter");
            // The key name differs from the field name; Save uses the same key,
            // filter_versione_mame.
            mame_videosnaps.filter_versione = ini.readInt(section, "filter_versione_mame", 0);
            mame_videosnaps.filter_arcade_only = ini.readBool(section, "filter_arcade_only", true);
            mame_videosnaps.filter_local_games_only = ini.readBool(section, "filter_local_games_only", false);
            // The string fallbacks here, all and shortplay, are the values these filters start
            // with on a first run.
            mame_videosnaps.filter_tipo = ini.readString(section, "filter_tipo", "all");
            mame_videosnaps.filter_step = ini.readString(section, "filter_step", "all");
            mame_videosnaps.filter_stato = ini.readString(section, "filter_stato", "all");
            mame_videosnaps.filter_entity = ini.readString(section, "filter_entity", "shortplay");
            mame_videosnaps.filter_rom_only = ini.readBool(section, "filter_rom_only", true);
            mame_videosnaps.filter_driver = ini.readString(section, "filter_driver");

            mame_videosnaps.sort_column = ini.readInt(section, "sort_column", 0);
            mame_videosnaps.sort_asc = ini.readBool(section, "sort_asc", true);

            // Falls back to false when the key is absent.
            mame_videosnaps.send_freeplay = ini.readBool(section, "send_freeplay", false);


            section = "mame_conversion";
            // Derived from temp_path and created if missing; it is not stored.
            mame_conversion.output_path = Path.Combine(system.temp_path, "conversion", "output");
            if (!Directory.Exists(mame_conversion.output_path))
                Utility.CreateDirectory(mame_conversion.output_path);

            mame_conversion.author = ini.readString(section, "author");

            mame_conversion.mame_exe = ini.readString(section, "mame_exe");
            mame_conversion.mame_user_input = ini.readString(section, "mame_user_input");
            mame_conversion.mame_user_output = ini.readString(section, "mame_user_output");
            mame_conversion.mame_user_roms = ini.readString(section, "mame_user_roms");
            mame_conversion.mame_user_roms2 = ini.readString(section, "mame_user_roms2");
            mame_conversion.mame_user_roms3 = ini.readString(section, "mame_user_roms3");
            mame_conversion.mame_user_options = ini.readString(section, "mame_user_options", "-nowindow -joy -mouse");
            mame_conversion.mame_user_conversion_options = ini.readString(section, "mame_user_conversion_options", "");
            mame_conversion.filter_rom = ini.readString(section, "filter_rom");
            mame_conversion.filter_inp_only = ini.readBool(section, "filter_inp_only", true);
            mame_conversion.sort_column = ini.readInt(section, "sort_column", 0);
            mame_conversion.sort_asc = ini.readBool(section, "sort_asc", true);

            section = "mame_utility";
            mame_utility_export.xml_input_exe = ini.readString(section, "xml_input_exe");
            mame_utility_export.xml_input_xml = ini.readString(section, "xml_input_xml");
            mame_utility_export.xml_output_file = ini.readString(section, "xml_output_file");
            // Falls back to xml (1).
            mame_utility_export.xml_output_format = (MAME_UTILITY_EXPORT.OutputFormat)ini.readInt(section, "xml_output_format", (int)MAME_UTILITY_EXPORT.OutputFormat.xml);
            mame_utility_export.xml_use_exe = ini.readBool(section, "xml_use_exe", true);
            // A string setting with a fixed string fallback.
            mame_utility_export.xml_output_version = ini.readString(section, "xml_output_version", "161");

            section = "mame_utility_downgrade";
            // Both version numbers are read without a fallback argument and saved with writeInt64.
            mame_utility_downgrade.versione_input = ini.readInt(section, "versione_input");
            mame_utility_downgrade.cartella_input_1 = ini.readString(section, "cartella_input_1");
            mame_utility_downgrade.cartella_input_2 = ini.readString(section, "cartella_input_2");

            mame_utility_downgrade.versione_output = ini.readInt(section, "versione_output");
            mame_utility_downgrade.cartella_output = ini.readString(section, "cartella_output");

            section = "mess_download";
            mess_download.entity = ini.readStringList(section, "entity");
            // Same fallbacks as mame_download, so on a first run both sections point at the same
            // folders.
            mess_download.output_path = ini.readString(section, "output_path", "C:\\MAME");
            mess_download.roms_path = ini.readString(section, "roms_path", "C:\\MAME\\roms");
            mess_download.overwrite = (MESS_DOWNLOAD.Overwrite)ini.readInt(section, "overwrite", (int)MESS_DOWNLOAD.Overwrite.ignora);
            mess_download.custom_folders = new List<KeyValuePair<string, string>>();
            foreach (string key in ini.readStringList(section, "custom_folders"))
            {
                mess_download.custom_folders.Add(new KeyValuePair<string, string>(key, ini.readString(section, "custom_folder_" + key)));
            }


            mess_download.local_file = ini.readString(section, "local_file");
            mess_download.local_file_format = (FileFormat)ini.readInt(section, "local_file_format", (int)FileFormat.ini);

            mess_download.all_versione_mess = ini.readInt(section, "all_versione_mess");
            // Falls back to tutte (1).
            mess_download.software_list_type = (MESS_DOWNLOAD.SoftwareListType)ini.readInt(section, "software_list_type", (int)MESS_DOWNLOAD.SoftwareListType.tutte);
            mess_download.software_list_selected = ini.readStringList(section, "software_list_selected");
            mess_download.software_list_filter = ini.readString(section, "software_list_filter");


            section = "mess_videosnaps";
            // The .mess suffix keeps these folders apart from the mame_videosnaps ones under the
            // same tmp/videosnaps parent.
            mess_videosnaps.input_path = Path.Combine(system.temp_path, "videosnaps", "input.mess");
            if (!Directory.Exists(mess_videosnaps.input_path))
                Utility.CreateDirectory(mess_videosnaps.input_path);
            mess_videosnaps.output_path = Path.Combine(system.temp_path, "videosnaps", "output.mess");
            if (!Directory.Exists(mess_videosnaps.output_path))
                Utility.CreateDirectory(mess_videosnaps.output_path);

            mess_videosnaps.upload_path = Path.Combine(system.temp_path, "videosnaps", "upload.mess");
            if (!Directory.Exists(mess_videosnaps.upload_path))
                Utility.CreateDirectory(mess_videosnaps.upload_path);

            mess_videosnaps.mess_exe = ini.readString(section, "mess_exe");
            mess_videosnaps.mess_user_roms = ini.readString(section, "mess_user_roms");
            mess_videosnaps.mess_user_roms2 = ini.readString(section, "mess_user_roms2");
            mess_videosnaps.mess_user_roms3 = ini.readString(section, "mess_user_roms3");
            mess_videosnaps.mess_user_list = ini.readString(section, "mess_user_list");
            mess_videosnaps.mess_user_list2 = ini.readString(section, "mess_user_list2");
            mess_videosnaps.mess_user_list3 = ini.readString(section, "mess_user_list3");

            mess_videosnaps.mess_user_options = ini.readString(section, "mess_user_options", "-nowindow -joy -mouse");
            mess_videosnaps.mess_user_conversion_options = ini.readString(section, "mess_user_conversion_options", "");

            // Read with a true fallback, like the mame_videosnaps flag.
            mess_videosnaps.cancella_temporanei = ini.readBool(section, "cancella_temporanei", true);

            mess_videosnaps.filter_machine = ini.readString(section, "filter_machine");
            mess_videosnaps.filter_software_list = ini.readString(section, "filter_software_list");
            mess_videosnaps.filter_compatibilita = ini.readString(section, "filter_compatibilita");
            mess_videosnaps.filter_software = ini.readString(section, "filter_software");
            // Here the key matches the field name, unlike the mame_videosnaps filter.
            mess_videosnaps.filter_versione = ini.readInt(section, "filter_versione", 0);

            mess_videosnaps.filter_tipo = ini.readString(section, "filter_tipo", "all");
            mess_videosnaps.filter_stato = ini.readString(section, "filter_stato", "all");
            mess_videosnaps.filter_entity = ini.readString(section, "filter_entity", "shortplay");
            mess_videosnaps.filter_rom_only = ini.readBool(section, "filter_rom_only", true);

            mess_videosnaps.sort_column = ini.readInt(section, "sort_column", 0);
            mess_videosnaps.sort_asc = ini.readBool(section, "sort_asc", true);

            mess_videosnaps.send_freeplay = ini.readBool(section, "send_freeplay", false);

            // Four booleans carry a true fallback: ext_zip, remove_extension,
            // convert_to_lower_case and remove_duplicates. The other booleans in this section are
            // read without a fallback argument.
            section = "generate_file_list";

            generate_file_list.input_folder = ini.readString(section, "input_folder");
            generate_file_list.input_folder2 = ini.readString(section, "input_folder2");
            generate_file_list.input_folder3 = ini.readString(section, "input_folder3");
            generate_file_list.output_file = ini.readString(section, "output_file");
            generate_file_list.file_format = (GENERATE_FILE_LIST.FileFormat)ini.readInt(section, "file_format", (int)GENERATE_FILE_LIST.FileFormat.mame_ini);
            generate_file_list.include_subfolders = ini.readBool(section, "include_subfolders");

            generate_file_list.ext_zip = ini.readBool(section, "ext_zip", true);
            generate_file_list.ext_7z = ini.readBool(section, "ext_7z");
            generate_file_list.ext_txt = ini.readBool(section, "ext_txt");
            generate_file_list.ext_mp4 = ini.readBool(section, "ext_mp4");
            generate_file_list.ext_ini = ini.readBool(section, "ext_ini");
            generate_file_list.ext_png = ini.readBool(section, "ext_png");
            generate_file_list.ext_jpg = ini.readBool(section, "ext_jpg");
            generate_file_list.ext_pdf = ini.readBool(section, "ext_pdf");
            generate_file_list.ext_dat = ini.readBool(section, "ext_dat");
            generate_file_list.ext_xml = ini.readBool(section, "ext_xml");
            generate_file_list.ext_custom = ini.readBool(section, "ext_custom");
            generate_file_list.ext_custom_value = ini.readStringList(section, "ext_custom_value");
            generate_file_list.append_output_file = ini.readBool(section, "append_output_file");
            generate_file_list.remove_extension = ini.readBool(section, "remove_extension", true);
            generate_file_list.convert_to_lower_case = ini.readBool(section, "convert_to_lower_case", true);
            generate_file_list.remove_duplicates = ini.readBool(section, "remove_duplicates", true);
            // Falls back to nuova_riga_windows (1).
            generate_file_list.separator = (GENERATE_FILE_LIST.Separator)ini.readInt(section, "separator", (int)GENERATE_FILE_LIST.Separator.nuova_riga_windows);
            generate_file_list.custom_separator = ini.readString(section, "custom_separator");
            generate_file_list.prefix = ini.readString(section, "prefix");
            generate_file_list.suffix = ini.readString(section, "suffix");
            generate_file_list.encoding = ini.readString(section, "encoding");

            section = "mame_pulizia";

            // Only the two path fields of MAME_PULIZIA are stored.
            mame_pulizia.base_path = ini.readString(section, "base_path");
            mame_pulizia.mame_exe = ini.readString(section, "mame_exe");
            


        }

        /// <summary>
        /// CodeBase is a file URI for the assembly that holds this class. UriBuilder.Path gives its
        /// escaped path, UnescapeDataString turns sequences like %20 back into spaces, and
        /// GetDirectoryName drops the file name. For an escaped path C:/My%20Tools/IxviVan.exe, the
        /// result is the My Tools folder on drive C.
        /// </summary>
        public string GetApplicationPath()
        {
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
        }

        public string CurrentApplicationVersion
        {
            get
            {
                Version myver = Assembly.GetExecutingAssembly().GetName().Version;
                return myver.Major.ToString("0") + "." + myver.Minor.ToString("0");
            }
        }

        /// <summary>
        /// Returns a constant, which the constructor copies into general.application_name.
        /// </summary>
        public string GetApplicationName()
        {
            return "IxviVan";
        }

        /// <summary>
        /// Resolves localhost through DNS and uses the returned HostName. If that lookup throws any
        /// exception, the catch falls back to Dns.GetHostName, the local machine's host name.
        /// </summary>
        public string GetComputerName()
        {
            try
            {
                return Dns.GetHostEntry("localhost").HostName;
            }
            catch
            {
                return Dns.GetHostName();
            }
        }

        /// <summary>
        /// Writes each persisted field back under the section and key names the constructor reads.
        /// Returns false when no IniFile is open or when any write throws; the exception is
        /// swallowed, so callers see only the bool. Derived fields such as the working folders,
        /// home_page and computer_name are not written.
        /// </summary>
        public bool Save()
        {
            if (ini == null)
                return false;

            try
            {
                string section = "";
                section = "system";
                // The system section saves only these four keys; home_page and the derived paths
                // are left out.
                ini.writeBool(section, "write_log", system.write_log);
                ini.writeString(section, "language", system.language);
                ini.writeInt(section, "web_timeout", system.web_timeout);
                ini.writeString(section, "upload_ftp", system.upload_ftp);

                section = "general";
                ini.writeString(section, "real_name", general.real_name);
                ini.writeString(section, "mail", general.mail);
                ini.writeInt(section, "online", (int)general.online);
                ini.writeString(section, "computer_description", general.computer_description);

                section = "form";
                ini.writeInt(section, "window_state", (int)form.window_state);
                // Coordinates still at the int.MinValue unset marker are skipped. A window that
                // was never placed leaves those keys absent, and the next load reads the marker
                // again.
                if (form.location.X != int.MinValue)
                    ini.writeInt(section, "location_x", form.location.X);
                if (form.location.Y != int.MinValue)
                    ini.writeInt(section, "location_y", form.location.Y);
                if (form.size.Width != int.MinValue)
                    ini.writeInt(section, "size_width", form.size.Width);
                if (form.size.Height != int.MinValue)
                    ini.writeInt(section, "size_height", form.size.Height);

                section = "website";
                ini.writeString(section, "user_name", website.user_name);
                ini.writeString(section, "login_token", website.login_token);
                // Cleared on each save, so the constructor's random_key fallback stops applying
                // once login_token holds the value.
                ini.writeString(section, "random_key", "");
                ini.writeBool(section, "autologin", website.autologin);

                section = "mame_download";
                ini.writeStringList(section, "entity", mame_download.entity);
                ini.writeString(section, "output_path", mame_download.output_path);
                ini.writeString(section, "roms_path", mame_download.roms_path);
                ini.writeInt(section, "overwrite", (int)mame_download.overwrite);

                // The names collected here become the custom_folders list. Entries with an empty
                // name are skipped, both as a name and as a custom_folder_ key.
                List<string> customs = new List<string>();
                foreach (KeyValuePair<string, string> entry in mame_download.custom_folders)
                {
                    if (entry.Key != "")
                    {
                        customs.Add(entry.Key);
                        ini.writeString(section, "custom_folder_" + entry.Key, entry.Value);
                    }
                }
                ini.writeStringList(section, "custom_folders", customs);

                ini.writeString(section, "local_file", mame_download.local_file);
                ini.writeInt(section, "local_file_format", (int)mame_download.local_file_format);

                // Written as a 64-bit number to match the long field.
                ini.writeInt64(section, "all_versione_mame", mame_download.all_versione_mame);

                section = "videosnaps";

                ini.writeString(section, "mame_exe", mame_videosnaps.mame_exe);
                ini.writeString(section, "mame_user_roms", mame_videosnaps.mame_user_roms);
                ini.writeString(section, "mame_user_roms2", mame_videosnaps.mame_user_roms2);
                ini.writeString(section, "mame_user_roms3", mame_videosnaps.mame_user_roms3);
                ini.writeString(section, "mame_user_options", mame_videosnaps.mame_user_options);
                ini.writeString(section, "mame_user_conversion_options", mame_videosnaps.mame_user_conversion_options);

                ini.writeBool(section, "cancella_temporanei", mame_videosnaps.cancella_temporanei);

                ini.writeString(section, "filter_game_filter", mame_videosnaps.filter_game_filter);
                // Must stay in step with the key read in the constructor.
                ini.writeInt64(section, "filter_versione_mame", mame_videosnaps.filter_versione);
                ini.writeBool(section, "filter_arcade_only", mame_videosnaps.filter_arcade_only);
                ini.writeBool(section, "filter_local_games_only", mame_videosnaps.filter_local_games_only);
                ini.writeString(section, "filter_tipo", mame_videosnaps.filter_tipo);
                ini.writeString(section, "filter_step", mame_videosnaps.filter_step);
                ini.writeString(section, "filter_stato", mame_videosnaps.filter_stato);
                ini.writeString(section, "filter_entity", mame_videosnaps.filter_entity);
                ini.writeBool(section, "filter_rom_only", mame_videosnaps.filter_rom_only);
                ini.writeString(section, "filter_driver", mame_videosnaps.filter_driver);

                ini.writeInt(section, "sort_column", mame_videosnaps.sort_column);
                ini.writeBool(section, "sort_asc", mame_videosnaps.sort_asc);

                ini.writeBool(section, "send_freeplay", mame_videosnaps.send_freeplay);

                section = "mame_conversion";

                ini.writeString(section, "author", mame_conversion.author);

                ini.writeString(section, "mame_exe", mame_conversion.mame_exe);
                ini.writeString(section, "mame_user_input", mame_conversion.mame_user_input);
                ini.writeString(section, "mame_user_output", mame_conversion.mame_user_output);
                ini.writeString(section, "mame_user_roms", mame_conversion.mame_user_roms);
                ini.writeString(section, "mame_user_roms2", mame_conversion.mame_user_roms2);
                ini.writeString(section, "mame_user_roms3", mame_conversion.mame_user_roms3);
                ini.writeString(section, "mame_user_options", mame_conversion.mame_user_options);
                ini.writeString(section, "mame_user_conversion_options", mame_conversion.mame_user_conversion_options);
                ini.writeString(section, "filter_rom", mame_conversion.filter_rom);
                ini.writeBool(section, "filter_inp_only", mame_conversion.filter_inp_only);
                ini.writeInt(section, "sort_column", mame_conversion.sort_column);
                ini.writeBool(section, "sort_asc", mame_conversion.sort_asc);

                section = "mame_utility";
                ini.writeString(section, "xml_input_exe", mame_utility_export.xml_input_exe);
                ini.writeString(section, "xml_input_xml", mame_utility_export.xml_input_xml);
                ini.writeString(section, "xml_output_file", mame_utility_export.xml_output_file);
                ini.writeInt(section, "xml_output_format", (int)mame_utility_export.xml_output_format);
                ini.writeBool(section, "xml_use_exe", mame_utility_export.xml_use_exe);
                ini.writeString(section, "xml_output_version", mame_utility_export.xml_output_version);

                section = "mame_utility_downgrade";
                ini.writeInt64(section, "versione_input", mame_utility_downgrade.versione_input);
                ini.writeString(section, "cartella_input_1", mame_utility_downgrade.cartella_input_1);
                ini.writeString(section, "cartella_input_2", mame_utility_downgrade.cartella_input_2);

                ini.writeInt64(section, "versione_output", mame_utility_downgrade.versione_output);
                ini.writeString(section, "cartella_output", mame_utility_downgrade.cartella_output);


                section = "mess_download";
                ini.writeStringList(section, "entity", mess_download.entity);
                ini.writeString(section, "output_path", mess_download.output_path);
                ini.writeString(section, "roms_path", mess_download.roms_path);
                ini.writeInt(section, "overwrite", (int)mess_download.overwrite);

                // Assigns a fresh list, so mame_download names do not carry into the mess_download
                // section.
                customs = new List<string>();
                foreach (KeyValuePair<string, string> entry in mess_download.custom_folders)
                {
                    if (entry.Key != "")
                    {
                        customs.Add(entry.Key);
                        ini.writeString(section, "custom_folder_" + entry.Key, entry.Value);
                    }
                }
                ini.writeStringList(section, "custom_folders", customs);
                ini.writeString(section, "local_file", mess_download.local_file);
                ini.writeInt(section, "local_file_format", (int)mess_download.local_file_format);
                ini.writeInt64(section, "all_versione_mess", mess_download.all_versione_mess);
                ini.writeInt(section, "software_list_type", (int)mess_download.software_list_type);
                ini.writeStringList(section, "software_list_selected", mess_download.software_list_selected);
                ini.writeString(section, "software_list_filter", mess_download.software_list_filter);

                // Mirrors the mess_videosnaps reads; the folder paths are not saved.
                section = "mess_videosnaps";

                ini.writeString(section, "mess_exe", mess_videosnaps.mess_exe);
                ini.writeString(section, "mess_user_roms", mess_videosnaps.mess_user_roms);
                ini.writeString(section, "mess_user_roms2", mess_videosnaps.mess_user_roms2);
                ini.writeString(section, "mess_user_roms3", mess_videosnaps.mess_user_roms3);
                ini.writeString(section, "mess_user_list", mess_videosnaps.mess_user_list);
                ini.writeString(section, "mess_user_list2", mess_videosnaps.mess_user_list2);
                ini.writeString(section, "mess_user_list3", mess_videosnaps.mess_user_list3);
                ini.writeString(section, "mess_user_options", mess_videosnaps.mess_user_options);
                ini.writeString(section, "mess_user_conversion_options", mess_videosnaps.mess_user_conversion_options);


                ini.writeBool(section, "cancella_temporanei", mess_videosnaps.cancella_temporanei);

                ini.writeString(section, "filter_machine", mess_videosnaps.filter_machine);
                ini.writeString(section, "filter_software_list", mess_videosnaps.filter_software_list);
                ini.writeString(section, "filter_compatibilita", mess_videosnaps.filter_compatibilita);
                ini.writeString(section, "filter_software", mess_videosnaps.filter_software);
                ini.writeInt64(section, "filter_versione", mess_videosnaps.filter_versione);
                ini.writeString(section, "filter_tipo", mess_videosnaps.filter_tipo);
                ini.writeString(section, "filter_stato", mess_videosnaps.filter_stato);
                ini.writeString(section, "filter_entity", mess_videosnaps.filter_entity);
                ini.writeBool(section, "filter_rom_only", mess_videosnaps.filter_rom_only);

                ini.writeInt(section, "sort_column", mess_videosnaps.sort_column);
                ini.writeBool(section, "sort_asc", mess_videosnaps.sort_asc);

                ini.writeBool(section, "send_freeplay", mess_videosnaps.send_freeplay);


                // Writes every generate_file_list field, including the flags the constructor reads
                // without a fallback.
                section = "generate_file_list";
                ini.writeString(section, "input_folder", generate_file_list.input_folder);
                ini.writeString(section, "input_folder2", generate_file_list.input_folder2);
                ini.writeString(section, "input_folder3", generate_file_list.input_folder3);
                ini.writeString(section, "output_file", generate_file_list.output_file);
                ini.writeInt(section, "file_format", (int)generate_file_list.file_format);
                ini.writeBool(section, "include_subfolders", generate_file_list.include_subfolders);

                ini.writeBool(section, "ext_zip", generate_file_list.ext_zip);
                ini.writeBool(section, "ext_7z", generate_file_list.ext_7z);
                ini.writeBool(section, "ext_txt", generate_file_list.ext_txt);
                ini.writeBool(section, "ext_mp4", generate_file_list.ext_mp4);
                ini.writeBool(section, "ext_ini", generate_file_list.ext_ini);
                ini.writeBool(section, "ext_png", generate_file_list.ext_png);
                ini.writeBool(section, "ext_jpg", generate_file_list.ext_jpg);
                ini.writeBool(section, "ext_pdf", generate_file_list.ext_pdf);
                ini.writeBool(section, "ext_dat", generate_file_list.ext_dat);
                ini.writeBool(section, "ext_xml", generate_file_list.ext_xml);
                ini.writeBool(section, "ext_custom", generate_file_list.ext_custom);
                ini.writeStringList(section, "ext_custom_value", generate_file_list.ext_custom_value);
                ini.writeBool(section, "append_output_file", generate_file_list.append_output_file);
                ini.writeBool(section, "remove_extension", generate_file_list.remove_extension);
                ini.writeBool(section, "convert_to_lower_case", generate_file_list.convert_to_lower_case);
                ini.writeBool(section, "remove_duplicates", generate_file_list.remove_duplicates);
                ini.writeInt(section, "separator", (int)generate_file_list.separator);
                ini.writeString(section, "custom_separator", generate_file_list.custom_separator);
                ini.writeString(section, "prefix", generate_file_list.prefix);
                ini.writeString(section, "suffix", generate_file_list.suffix);
                ini.writeString(section, "encoding", generate_file_list.encoding);

                section = "mame_pulizia";
                // Only these two fields of mame_pulizia are persisted.
                ini.writeString(section, "base_path", mame_pulizia.base_path);
                ini.writeString(section, "mame_exe", mame_pulizia.mame_exe);

                // Reached only when every write above completed without throwing.
                return true;
            }
            catch
            {
                // Any exception from the writes lands here. The caller receives false with no
                // detail about which key failed.
                return false;
            }
        }

        #region properties
        /// <summary>
        /// True for automatico, online and any unlisted value; only offline gives false.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return general.online != GENERAL.Online.offline;
            }

        }
        #endregion

        #region translate

        /// <summary>
        /// Passes both texts and the current system.language to Translation.term. Because the field
        /// is read on each call, a language change takes effect on the next call.
        /// </summary>
        public string term(string italian, string english)
        {
            return Translation.term(italian, english, this.system.language);
        }



        #endregion


    }


}
