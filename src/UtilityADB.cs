/*
 * Links the desktop tool to its web service and to emulator files on disk. Request sends a URL
 * through the WebBrowser wrapper with the current language appended, parses the XML reply, logs or
 * shows its message, and offers typed readers over /xml/result. GetGameSetup picks one of four
 * service URLs, runs it through request and copies the reply into a GameSetup. TimeCodeFile and
 * FileChecksum each load a text file into a list of rows that keeps comment lines, let callers
 * look up or add rows, and rewrite the whole list in WriteFile. VideoConversion derives folder,
 * info and timecode paths from a SavedGameData and loads the timecode file when it is built. The
 * other methods read header fields of info and input files, ask an executable for its version
 * number, check for or download libraries, and build and run the video download menu.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using IxviVan.Extensions;

namespace IxviVan
{
    /// <summary>
    /// Funzioni di utilità per il lavoro con ADB
    /// </summary>
    public class UtilityADB
    {
        #region request

        /// <summary>
        /// rappresenta la risposta XML di una richiesta con risultati come un oggetto XML
        /// </summary>
        public class Request
        {
            /// <summary>
            /// risposta al formato XML
            /// </summary>
            public XmlDocument xml;

            /// <summary>
            /// indica se la richiesta ha riportato un errore
            /// </summary>
            public bool ok;

            /// <summary>
            /// risposta della richiesta come stringa
            /// </summary>
            public string result = "";

            /// <summary>
            /// indica che ci sono stati degli errori
            /// </summary>
            public bool errore = true;

            /// <summary>
            /// messaggio riportato dalla funzione come informazione o errore
            /// </summary>
            public string messaggio = "";

            /// <summary>
            /// The whole exchange runs inside the constructor: the call is made, the reply parsed
            /// and its message handled before the object is returned, so callers only read ok,
            /// errore, messaggio and the getters afterward. With show_errors false nothing is
            /// shown, but failures are still added to browser.utility.log. The language goes on
            /// with "?" or "&amp;" depending on whether the URL already has a query, so
            /// "/a.php?x=1" becomes "/a.php?x=1&amp;lang=" plus the language.
            /// </summary>
            public Request(string url, WebBrowser browser, bool show_errors, string language)
            {
                //adds current language to the call
                if (url.Contains('?')){url += "&lang=" + language;}
                else{url += "?lang=" + language;}

                //perform call
                result = browser.request(url);

                //xmlerror
                xml = null;
                // Stays empty unless the reply parses and carries a message type, so a reply with
                // no message falls into the success branch below.
                string message_type = "";

                //control the response: not-well-formed errors
                try
                {
                    // A new XmlDocument is assigned before LoadXml so that a parse failure still
                    // leaves a reference, which the catch then clears to null; the later steps
                    // test xml for null to tell a bad reply from a good one.
                    xml = new XmlDocument();
                    xml.LoadXml(result);

                    //message information if the code is given
                    message_type = nodeString(xml.SelectSingleNode("/xml/message"), "type", "");
                    // nodeString looks for child elements named type and text under the message
                    // element and returns "" when the element or a child is missing, so a reply
                    // with no message node never throws here.
                    messaggio = nodeString(xml.SelectSingleNode("/xml/message"), "text", "");
                }
                catch (Exception e)
                {
                    // A reply that is not well-formed XML counts as a failed call. The later
                    // branch is skipped, ok stays false, and every getter returns its default
                    // because xml is null.
                    xml = null;
                    ok = false;

                    //adds event to the log file
                    browser.utility.log.Add("REQUEST ERROR: ", e);

                    //error
                    if (show_errors)
                    {
                        // Both languages are shown together because this path runs before any
                        // reply text can be read, and the exception message is added at the end.
                        browser.utility.ShowError("Errore durante la chiamata al sito web!\n Contattare l'amministratore\n\nError on web server call!\nPlease contact the administrator" + "\n\n\n" + e.Message);
                    }
                }

                //control the response: correct open standard error messages
                if (xml != null)
                {
                    try
                    {
                        // An error type with an empty text is still treated as a failure below,
                        // but nothing goes to the log because there is no message to record.
                        if (message_type == "E" && messaggio != "")
                        {
                            //adds event to the log file
                            browser.utility.log.Add("REQUEST ERROR: " + messaggio);
                        }
                        // Only the type "E" counts as an error. Any other value, including a
                        // missing type, sets ok to true.
                        if (message_type == "E")
                        {
                            //put error flag on and eventually shows an alert
                            ok = false;
                            // The error text is shown only when there is one and the caller asked
                            // for messages, so a silent failure still sets ok to false.
                            if (messaggio != "" & show_errors)
                            {
                                browser.utility.ShowError(messaggio);
                            }
                        }
                        else
                        {
                            //put success flag on and eventually shows a message
                            ok = true;
                            // On success a text is shown only if present: type "W" shows a warning
                            // and every other type, empty included, shows an information box.
                            if (messaggio != "" & show_errors)
                            {
                                if (message_type == "W")
                                {
                                    browser.utility.ShowWarning(messaggio);
                                }
                                else
                                {
                                    browser.utility.ShowInfo(messaggio);
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Clears the parsed document if showing the message fails, so that a
                        // failure here looks to callers like an unparsed reply.
                        xml = null;
                        // errore is set from ok right after this block, so both flags always agree
                        // once the constructor returns.
                        ok = false;
                    }

                }

                //put error flag on
                errore = !ok;

            }

            /// <summary>
            /// restituisce la stringa all'interno della proprietà dei risultati XML
            /// </summary>
            /// <param name="name">esempio: "ok"</param>
            /// <param name="default_value">esempio: "0"</param>
            /// <returns>esempio: "1"</returns>
            public string getString(string name, string default_value = "")
            {
                // With no parsed reply every getter falls back to its default, which lets callers
                // read fields without testing ok first.
                if (xml == null) { return default_value; }

                // name is added to the XPath unchanged, so it can reach deeper nodes: "game/name"
                // reads /xml/result/game/name.
                XmlNode node = xml.SelectSingleNode("/xml/result/" + name);

                // A missing node and an empty node give the same result, so a field the server
                // sends empty cannot be told from a field it left out.
                if (node == null || node.InnerText == "") { return default_value; }

                // Result values are stored URL- and HTML-encoded by the server, so every getter
                // passes through decode.
                return decode(node.InnerText);
            }

            /// <summary>
            /// restituisce il valore di un nodo XML come Int64
            /// </summary>
            /// <param name="default_value">esempio: "0"</param>
            /// <returns>esempio 1</returns>
            public Int64 getInt64(string name, Int64 default_value = 0)
            {
                // The default goes through getString as text and is converted back by ToInt64, so
                // the same conversion handles both the node value and the fallback.
                return getString(name, default_value.ToString()).ToInt64();
            }

            /// <summary>
            /// restituisce il valore di un nodo XML come Int32
            /// </summary>
            /// <param name="default_value">esempio: "0"</param>
            /// <returns>esempio 1</returns>
            public Int32 getInt32(string name, Int32 default_value = 0)
            {
                // Same path as getInt64, through the ToInt32 extension.
                return getString(name, default_value.ToString()).ToInt32();
            }

            /// <summary>
            /// restituisce il valore booleano all'interno del nodo dei risultati XML
            /// </summary>
            /// <param name="name">nome della proprietà</param>
            /// <param name="default_value">valore di questa proprietà, se non è possibile recuperare il dato dal nodo dei risultati XML</param>
            /// <returns>restituisce l'oggetto booleano contenuto nel nodo dei risultati XML</returns>
            public bool getBoolean(string name, bool default_value = false)
            {
                // The fallback given to getString is "0", so a missing or empty node gives false
                // here instead of default_value.
                string result = getString(name, "0").Trim().ToLower();

                // default_value is returned only when the node text decodes to blank, for example
                // a lone "+" that URL-decodes to a space and then trims to "".
                if (result == "") { return default_value; }

                // Accepts "1", "true" and the Italian yes words, compared after Trim and ToLower,
                // so "TRUE" and " Sì " both give true.
                if (result == "1" || result == "true" || result == "vero" || result == "si" || result == "sì")
                {
                    return true;
                }
                else
                {
                    // Any other text, such as "0", "no" or "yes", gives false.
                    return false;
                }
            }

            /// <summary>
            /// restituisce un nodo XML dai risultati della richiesta
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public XmlNode getNode(string name)
            {
                // Returns null both when the reply did not parse and when the node is missing;
                // callers such as GetGameSetup pass it on to nodeString, which copes with null.
                if (xml == null) { return null; }
                return xml.SelectSingleNode("/xml/result/" + name);
            }

            /// <summary>
            /// restituisce una lista di nodi XML dai risultati della richiesta
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public XmlNodeList getNodeList(string name)
            {
                if (xml == null) { return null; }
                // Returns null, not an empty list, when there is no parsed reply, so callers must
                // test for null before looping.
                return xml.SelectNodes("/xml/result/" + name);
            }

            /// <summary>
            /// decodifica un testo codificato per l'invio sul web server https
            /// </summary>
            /// <param name="text">esempio: "Gioco+di+Prova%26%2339%3Bsopravvissuto%26%2339%3B+%28IxviVan+te"</param>
            /// <returns>esempio: "Gioco di Prova&#39;sopravvissuto'&#39; (IxviVan te"</returns>
            public string decode(string text)
            {
                // Instance wrapper over the static Decode, used by getString and every attr and
                // node reader.
                return UtilityADB.Request.Decode(text);
            }


            /// <summary>
            /// decodifica un testo codificato per l'invio sul web server https
            /// </summary>
            /// <param name="text">esempio: "Gioco+di+Prova%26%2339%3Bsopravvissuto%26%2339%3B+%28IxviVan+te"</param>
            /// <returns>esempio: "Gioco di Prova&#39;sopravvissuto'&#39; (IxviVan te"</returns>
            static public string Decode(string text)
            {
                // URL decoding runs before HTML decoding, the reverse of Encode, so the pair
                // round-trips. Example: "A+%26amp%3b+B" URL-decodes to "A &amp; B", which
                // HTML-decodes to "A & B".
                return System.Web.HttpUtility.HtmlDecode(System.Web.HttpUtility.UrlDecode(text));
            }

            /// <summary>
            /// codifica una stringa in formato html con argomenti url ready
            /// </summary>
            /// <param name="text">esempio: "Gioco di Prova&#39;sopravvissuto'&#39; (IxviVan te"</param>
            /// <returns>esempio: "Gioco+di+Prova%26%2339%3Bsopravvissuto%26%2339%3B+%28IxviVan+te"</returns>
            public string encode(string text)
            {
                // Instance wrapper over the static Encode, for callers that build values to send
                // to the server.
                return UtilityADB.Request.Encode(text);
            }

            /// <summary>
            /// codifica una stringa in formato html con argomenti url ready
            /// </summary>
            /// <param name="text">esempio: "Gioco di Prova&#39;sopravvissuto'&#39; (IxviVan te"</param>
            /// <returns>esempio: "Gioco+di+Prova%26%2339%3Bsopravvissuto%26%2339%3B+%28IxviVan+te"</returns>
            static public string Encode(string text)
            {
                // HTML-encodes first, then URL-encodes. Example: "A & B" becomes "A &amp; B" and
                // then "A+%26amp%3b+B".
                return System.Web.HttpUtility.UrlEncode(System.Web.HttpUtility.HtmlEncode(text));
            }

            /// <summary>
            /// xmlNode must be a non-null element: the attribute lookup sits outside the try, so a
            /// null node throws instead of giving the default. Only a missing attribute or a
            /// decoding failure returns default_value.
            /// </summary>
            public string attrString(XmlNode xmlNode, string name, string default_value = "")
            {
                XmlAttribute attr = xmlNode.Attributes[name];
                if (attr == null) { return default_value; }
                try
                {
                    return decode(attr.InnerText);
                }
                catch
                {
                    return default_value;
                }
            }

            /// <summary>
            /// Like attrString, but converts the decoded text with ToInt32; any exception from
            /// decoding or converting gives default_value.
            /// </summary>
            public int attrInt32(XmlNode xmlNode, string name, int default_value = 0)
            {
                XmlAttribute attr = xmlNode.Attributes[name];
                if (attr == null) { return default_value; }
                try
                {
                    return decode(attr.InnerText).ToInt32();
                }
                catch
                {
                    return default_value;
                }
            }

            /// <summary>
            /// Same as attrInt32 with a 64-bit result through ToInt64.
            /// </summary>
            public Int64 attrInt64(XmlNode xmlNode, string name, Int64 default_value = 0)
            {
                XmlAttribute attr = xmlNode.Attributes[name];
                if (attr == null) { return default_value; }
                try
                {
                    return decode(attr.InnerText).ToInt64();
                }
                catch
                {
                    return default_value;
                }
            }

            /// <summary>
            /// Unlike the other attribute readers, the raw attribute text goes to ToBool without
            /// decode.
            /// </summary>
            public bool attrBool(XmlNode xmlNode, string name, bool default_value = false)
            {
                XmlAttribute attr = xmlNode.Attributes[name];
                if (attr == null) { return default_value; }
                try
                {
                    return attr.InnerText.ToBool();
                }
                catch
                {
                    return default_value;
                }
            }

            /// <summary>
            /// A missing attribute or any failure in decoding or in Format.DateTimestamp gives
            /// DateTime.MinValue, which callers can test as "no date".
            /// </summary>
            public DateTime attrDateTime(XmlNode xmlNode, string name)
            {
                XmlAttribute attr = xmlNode.Attributes[name];
                if (attr == null) { return DateTime.MinValue; }
                try
                {
                    return Format.DateTimestamp(decode(attr.InnerText));
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }

            /// <summary>
            /// The whole lookup is inside the try, so a null xmlNode, a missing child or a decoding
            /// failure all give default_value. name is an XPath relative to xmlNode, so "type"
            /// reads a child element, not an attribute.
            /// </summary>
            public string nodeString(XmlNode xmlNode, string name, string default_value = "")
            {
                try
                {
                    return decode(xmlNode.SelectSingleNode(name).InnerText);
                }
                catch
                {
                    return default_value;
                }
            }

            /// <summary>
            /// Missing child, null node or a text ToInt64 cannot convert all give default_value.
            /// </summary>
            public Int64 nodeInt64(XmlNode xmlNode, string name, long default_value = 0)
            {
                try
                {
                    return decode(xmlNode.SelectSingleNode(name).InnerText).ToInt64();
                }
                catch
                {
                    return default_value;
                }
            }

            /// <summary>
            /// Same as nodeInt64 with a 32-bit result.
            /// </summary>
            public Int32 nodeInt32(XmlNode xmlNode, string name, int default_value = 0)
            {
                try
                {
                    return decode(xmlNode.SelectSingleNode(name).InnerText).ToInt32();
                }
                catch
                {
                    return default_value;
                }
            }

            public bool nodeBoolean(XmlNode xmlNode, string name, bool default_value = false)
            {
                try
                {
                    // nodeString is given "0" as its fallback, so a missing child reaches ToBool
                    // as "0"; default_value is returned only if ToBool throws.
                    return nodeString(xmlNode, name, "0").ToBool();
                }
                catch
                {
                    return default_value;
                }
            }

            /// <summary>
            /// Any failure, including a null node, gives DateTime.MinValue as in attrDateTime.
            /// </summary>
            public DateTime nodeDateTime(XmlNode xmlNode, string name)
            {
                try
                {
                    return Format.DateTimestamp(decode(xmlNode.SelectSingleNode(name).InnerText));
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }

            private string EntityToUnicode(string html)
            {
                // Holds each distinct entity once with its numeric form, so an entity repeated in
                // the text is decoded only once.
                Dictionary<string, string> entitiesToCode = new Dictionary<string, string>();

                // Only lower-case named entities of 2 to 5 letters match. "&amp;" becomes "&#38;"
                // and "&nbsp;" becomes "&#160;". Entities that do not decode to a single character
                // are left as they are.
                Regex RE = new Regex(@"(&[a-z]{2,5};)");
                foreach (Match match in RE.Matches(html))
                {
                    if (!entitiesToCode.ContainsKey(match.Value))
                    {
                        // HtmlDecode returns a single character only for an entity it knows; for
                        // others it returns the text unchanged and the length test below skips
                        // them.
                        string item = System.Web.HttpUtility.HtmlDecode(match.Value);
                        if (item.Length == 1)
                        {
                            // The numeric form uses the decimal character code, so "&lt;" is
                            // stored as "&#60;".
                            entitiesToCode.Add(match.Value, "&#" + Convert.ToInt32(item[0]) + ";");
                        }
                    }
                }

                // Replacing runs only after all matches are gathered, so the scan above always
                // sees the unchanged input.
                foreach (KeyValuePair<string, string> item in entitiesToCode)
                {
                    html = html.Replace(item.Key, item.Value);
                }
                return html;
            }
        }

        #endregion
        #region SavedGameData

        /// <summary>
        /// Describes one recorded game session as passed to VideoConversion; the name, entity, date
        /// and system fields build the session folder and file names there.
        /// </summary>
        public class SavedGameData
        {
            /// <summary>
            /// Derived from is_mame, so the two flags can never disagree; only is_mame is ever
            /// assigned.
            /// </summary>
            public bool is_mess { get { return !is_mame; } }
            public string folder_name = "";
            public string game_list = "";
            public string system_name = "";
            public string game_name = "";
            public string date_gameplay = "";
            public string author = "";
            public string entity = "";
            /// <summary>
            /// Filled by callers, for example with the value InfoFile_VideosnapsId reads from an
            /// info file; 0 is its default.
            /// </summary>
            public int videosnaps_id = 0;
            public Int64 durata_millisecondi = 0;
            public string filename_inp;
            public bool is_mame = true;
        }

        #endregion
        #region TimeCodeFile

        /// <summary>
        /// Gestisce un file timecode
        /// </summary>
        public class TimeCodeFile
        {

            /// <summary>
            /// Dati di una riga del file timecode
            /// </summary>
            public class TimeCodeData
            {

                /// <summary>
                /// Compone una stringa col contenuto della riga
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // Only msec_start is shown: a row starting at 61500 ms gives "00:01:01.500".
                    return new TimeValues(msec_start).ToString();
                }

                /// <summary>
                /// Tag of the row, for example "INTRO_START" or "EXTRA_STOP_002"; the Tag lookups
                /// compare it exactly and case-sensitively.
                /// </summary>
                public string video_part = "";
                /// <summary>
                /// start and elapsed keep the text read from the file, but WriteFile does not use
                /// them and rebuilds both columns from msec_start.
                /// </summary>
                public string start = "";
                public string elapsed = "";
                public Int64 msec_start = 0;
                /// <summary>
                /// Recomputed by WriteFile as the gap from the previous data row, so any value set
                /// here is overwritten on save.
                /// </summary>
                public Int64 msec_elapsed = 0;
                /// <summary>
                /// Both frame counts are recomputed by WriteFile at 60 frames per second.
                /// </summary>
                public Int64 frame_start = 0;
                public Int64 frame_elapsed = 0;
                /// <summary>
                /// The trimmed source line, kept so that comment rows are written back as read.
                /// </summary>
                public string content = "";

                /// <summary>
                /// indica se questa riga rappresenta un commento
                /// </summary>
                public bool is_comment = false;

                private void TimecodeData() { }
            }

            /// <summary>
            /// Rappresenta il tempo trascorso decomposto in ore minuti secondi e millisecondi.
            /// </summary>
            public class TimeValues
            {
                /// <summary>
                /// Plain public fields with no range check; AggiustaValoriTempi brings values back
                /// into range after arithmetic.
                /// </summary>
                public int ore;
                public int minuti;
                public int secondi;
                public int millisecondi;

                /// <summary>
                /// restituisce un'istanza con valori a zero
                /// </summary>
                public TimeValues()
                {
                }

                /// <summary>
                /// inizializza un'istanza da un valore in millisecondi
                /// </summary>
                /// <param name="millisecondi"></param>
                public TimeValues(Int64 millisecondi)
                {
                    // Reuses the static split so both constructors share one breakdown rule, then
                    // copies the four fields into this instance.
                    TimeValues result = SeparaDati(millisecondi);
                    this.ore = result.ore;
                    this.minuti = result.minuti;
                    this.secondi = result.secondi;
                    this.millisecondi = result.millisecondi;
                }

                /// <summary>
                /// inizializza un'istanza con i dati forniti
                /// </summary>
                /// <param name="ore"></param>
                /// <param name="minuti"></param>
                /// <param name="secondi"></param>
                /// <param name="millisecondi"></param>
                public TimeValues(int ore, int minuti, int secondi, int millisecondi)
                {
                    this.ore = ore;
                    this.minuti = minuti;
                    this.secondi = secondi;
                    this.millisecondi = millisecondi;
                }

                /// <summary>
                /// Per ogni campo, controlla che non sia negativo o superiore al suo campo immediatamente inferiore
                /// Esempio: Se secondi=60 li trasforma in minuti=minuti+1,secondi=0
                ///          Se millisecondi=-90 li trasforma in secondi=secondi-1,millisecondi=910 
                /// </summary>
                public void AggiustaValoriTempi()
                {

                    //controlla i millisecondi
                    if (this.millisecondi < 0)
                    {
                        // Borrows one second only when a higher field is above zero; otherwise the
                        // negative value is left for the clamp at the end. Example: 0:00:05.-90
                        // becomes 0:00:04.910.
                        if (this.secondi > 0 || this.minuti > 0 || this.ore > 0)
                        {
                            this.secondi -= 1;
                            this.millisecondi = this.millisecondi + 1000;
                        }
                    }
                    // Carries at most one second, so 2500 ms becomes 1 s more plus 1500 ms; each
                    // field is adjusted only once per call.
                    if (this.millisecondi > 999)
                    {
                        this.secondi += 1;
                        this.millisecondi = this.millisecondi - 1000;
                    }

                    //controlla i secondi
                    if (this.secondi < 0)
                    {
                        // Runs after the millisecond step so a second borrowed above can be
                        // covered here, for example secondi -1 with minuti 2 gives minuti 1 and
                        // secondi 59.
                        if (this.minuti > 0 || this.ore > 0)
                        {
                            this.minuti -= 1;
                            this.secondi = this.secondi + 60;
                        }
                    }
                    if (this.secondi > 59)
                    {
                        this.minuti += 1;
                        this.secondi = this.secondi - 60;
                    }

                    //controlla i minuti
                    if (this.minuti < 0)
                    {
                        // Hours borrow only from themselves; a negative minute with zero hours is
                        // left for the final clamp.
                        if (this.ore > 0)
                        {
                            this.ore -= 1;
                            this.minuti = this.minuti + 60;
                        }
                    }
                    // Hours have no upper carry, so they can grow past 23.
                    if (this.minuti > 59)
                    {
                        this.ore += 1;
                        this.minuti = this.minuti - 60;
                    }

                    // Clamps whatever could not be borrowed, so a time that was negative overall
                    // ends as zero in the fields that stayed negative rather than wrapping.
                    if (this.millisecondi < 0) { this.millisecondi = 0; }
                    if (this.secondi < 0) { this.secondi = 0; }
                    if (this.minuti < 0) { this.minuti = 0; }
                    if (this.ore < 0) { this.ore = 0; }

                }

                /// <summary>
                /// compone una stringa col contenuto del componente
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // Format "00" is a minimum width, so 123 hours print as "123:..." and
                    // ReadFile's space-splitting still works.
                    return ore.ToString("00") + ":" + minuti.ToString("00") + ":" + secondi.ToString("00") + "." + millisecondi.ToString("000");
                }

            }

            /// <summary>
            /// filename
            /// </summary>
            public string filename = "";

            /// <summary>
            /// dati nel filename
            /// </summary>
            public List<TimeCodeData> data = new List<TimeCodeData>();

            /// <summary>
            /// Crea una nuova istanza
            /// </summary>
            public TimeCodeFile()
            {

            }
            /// <summary>
            /// Crea una nuova istanza
            /// </summary>
            /// <param name="filename">filename</param>
            public TimeCodeFile(String filename)
            {
                // An empty name leaves an empty instance with no read; otherwise the file is
                // loaded at once, and a missing file leaves data empty.
                if (filename == "") { return; }
                this.filename = filename;
                // Passing "" makes ReadFile use the filename just stored.
                ReadFile("");
            }

            /// <summary>
            /// legge un file ADB-Tools
            /// </summary>
            /// <param name="filename">nome del file da leggere</param>
            /// <returns></returns>
            public bool ReadFile(string filename = "")
            {
                // An explicit argument reads that file without changing this.filename, so a later
                // WriteFile() still goes to the stored name.
                if (filename == "") { filename = this.filename; }
                if (filename == "") { return false; }

                if (!System.IO.File.Exists(filename))
                {
                    return false;
                }

                // The old rows are dropped only after the file is known to exist, so a failed read
                // keeps the previous data.
                data = new List<TimeCodeData>();

                using (System.IO.StreamReader sr = new System.IO.StreamReader(filename, System.Text.Encoding.UTF8))
                {
                    while (!sr.EndOfStream)
                    {
                        // Lines are trimmed before any test, so an indented "#" still marks a
                        // comment.
                        string line = sr.ReadLine().Trim();

                        TimeCodeData td = new TimeCodeData();

                        td.content = line;

                        // The three comment prefixes are the same as in
                        // FileChecksumData.ParseString.
                        td.is_comment = line.StartsWith("#") || line.StartsWith(";") || line.StartsWith("//");
                        if (!td.is_comment)
                        {
                            // Columns are split on spaces with empties removed, so the padding
                            // WriteFile adds around the tag reads back as one separator.
                            string[] tmp = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // A data line with fewer than seven columns, a blank line included, is
                            // still added as a non-comment row with empty tag and zero values.
                            if (tmp.Length >= 7)
                            {
                                // Column order: tag, start text, elapsed text, start ms, elapsed
                                // ms, start frame, elapsed frame, as WriteFile writes them.
                                td.video_part = tmp[0];
                                td.start = tmp[1];
                                td.elapsed = tmp[2];
                                td.msec_start = tmp[3].ToInt64();
                                td.msec_elapsed = tmp[4].ToInt64();
                                td.frame_start = tmp[5].ToInt64();
                                td.frame_elapsed = tmp[6].ToInt64();
                            }
                        }

                        // Comment and data rows go into one list in file order, which WriteFile
                        // relies on to write the file back in the same order.
                        data.Add(td);
                    }
                    sr.Close();
                }
                return true;
            }

            /// <summary>
            /// scrive il file in uscita
            /// </summary>
            /// <param name="filename">filename</param>
            /// <returns></returns>
            public bool WriteFile(string filename = "")
            {
                if (filename == "") { filename = this.filename; }
                if (filename == "") { return false; }
                // An empty list is never written, so the file is not truncated to nothing.
                if (data.Count == 0) { return false; }

                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false, System.Text.Encoding.UTF8))
                {
                    // Start of the previous data row; comment rows do not move it, so elapsed time
                    // is measured between data rows only.
                    Int64 last_pos = 0L;
                    foreach (TimeCodeData row in data)
                    {
                        if (row.is_comment)
                        {
                            // Comment rows added in code without a prefix get "# " so ReadFile
                            // will read them back as comments.
                            if (row.content.StartsWith("#") == false && row.content.StartsWith(";") == false && row.content.StartsWith("//") == false)
                            {
                                sw.WriteLine("# " + row.content);
                            }
                            else
                            {
                                sw.WriteLine(row.content);
                            }
                        }
                        else
                        {
                            // Example: rows at 1000 and 2500 ms give 1000 and 1500 ms elapsed. A
                            // row earlier than the one before gets 0 instead of a negative gap.
                            row.msec_elapsed = row.msec_start - last_pos;
                            if (row.msec_elapsed < 0) { row.msec_elapsed = 0; }

                            // Frames at 60 per second: 2500 ms gives 150 frames and 1500 ms gives
                            // 90.
                            row.frame_start = (Convert.ToDouble(row.msec_start) / 1000.0d * 60.0d).ToInt64();
                            row.frame_elapsed = (Convert.ToDouble(row.msec_elapsed) / 1000.0d * 60.0d).ToInt64();

                            TimeValues diff_start = new TimeValues(row.msec_start);
                            TimeValues diff_elapsed = new TimeValues(row.msec_elapsed);

                            // The tag is upper-cased and padded to 19 characters, and the four
                            // counters are zero-padded to 15 digits, so columns line up and split
                            // back into seven tokens.
                            sw.WriteLine(
                                row.video_part.ToUpper().PadRight(19, ' ') + " " +
                                diff_start.ToString() + " " +
                                diff_elapsed.ToString() + " " +
                                row.msec_start.ToString("000000000000000") + " " +
                                row.msec_elapsed.ToString("000000000000000") + " " +
                                row.frame_start.ToString("000000000000000") + " " +
                                row.frame_elapsed.ToString("000000000000000")
                            );

                            // Set after writing so that the next data row measures from this one.
                            last_pos = row.msec_start;
                        }
                    }
                    sw.Close();
                }
                return true;

            }

            /// <summary>
            /// restituisce i dati relativi al tag
            /// </summary>
            /// <returns></returns>
            public TimeCodeData TagIntroStart()
            {
                // The tag lookups return the first match or null; the match is exact, so a tag
                // read in lower case is not found.
                return data.Where(x => x.video_part == "INTRO_START").FirstOrDefault();
            }

            /// <summary>
            /// restituisce i dati relativi al tag
            /// </summary>
            /// <returns></returns>
            public TimeCodeData TagIntroStop()
            {
                return data.Where(x => x.video_part == "INTRO_STOP").FirstOrDefault();
            }

            /// <summary>
            /// restituisce i dati relativi al tag
            /// </summary>
            /// <returns></returns>
            public TimeCodeData TagGameplayStart()
            {
                return data.Where(x => x.video_part == "GAMEPLAY_START").FirstOrDefault();
            }

            /// <summary>
            /// restituisce i dati relativi al tag
            /// </summary>
            /// <returns></returns>
            public TimeCodeData TagGameplayStop()
            {
                return data.Where(x => x.video_part == "GAMEPLAY_STOP").FirstOrDefault();
            }

            /// <summary>
            /// restituisce i dati relativi al tag
            /// </summary>
            /// <returns></returns>
            public TimeCodeData TagExtraStart(int index = 1)
            {
                // Indexes outside 1 to 999 give null because the tag uses a three-digit number: 7
                // looks up "EXTRA_START_007".
                if (index < 1 || index > 999) { return null; }
                return data.Where(x => x.video_part == "EXTRA_START_" + index.ToString("000")).FirstOrDefault();
            }

            /// <summary>
            /// restituisce i dati relativi al tag
            /// </summary>
            /// <returns></returns>
            public TimeCodeData TagExtraStop(int index = 1)
            {
                // Same numbering as TagExtraStart: 12 looks up "EXTRA_STOP_012".
                if (index < 1 || index > 999) { return null; }
                return data.Where(x => x.video_part == "EXTRA_STOP_" + index.ToString("000")).FirstOrDefault();
            }

            /// <summary>
            /// indica se il file timecode è completo e quindi utilizabile in una conversione
            /// </summary>
            /// <returns></returns>
            public bool DataIsValid()
            {
                TimeCodeData tag_intro_start = TagIntroStart();
                TimeCodeData tag_intro_stop = TagIntroStop();
                // Only the presence of the intro and gameplay start and stop tags is checked;
                // their order and times are not compared, and extra tags are optional.
                if (tag_intro_start == null || tag_intro_stop == null) { return false; }

                TimeCodeData tag_gameplay_start = TagGameplayStart();
                TimeCodeData tag_gameplay_stop = TagGameplayStop();
                if (tag_gameplay_start == null || tag_gameplay_stop == null) { return false; }

                return true;
            }

            /// <summary>
            /// Scompone un valore in Ore, Minuti, Secondi e Millisecondi
            /// </summary>
            /// <param name="valore_msec">valore in Millesecondi</param>
            /// <returns>restituisce un Tempo</returns>
            public static TimeValues SeparaDati(Int64 valore_msec)
            {
                // Starts from a zero instance, so 0 ms returns 00:00:00.000 straight away.
                TimeValues tempo = new TimeValues();
                if (valore_msec == 0) { return tempo; }

                Int64 diff = valore_msec;

                Int64 tmp = 0;
                // Integer division peels off each unit in turn. Example: 3723004 ms gives 1 hour,
                // leaving 123004; then 2 minutes, leaving 3004; then 3 seconds and 4 ms, shown as
                // "01:02:03.004".
                tmp = diff / (60 * 60 * 1000); // ore
                tempo.ore = Convert.ToInt32(tmp);
                // The remainder shrinks only when the quotient is positive, so for a negative
                // input the ms field keeps the whole value: -1500 gives secondi -1 and
                // millisecondi -1500.
                if (tmp > 0) { diff -= (tmp * 60 * 60 * 1000); }

                tmp = diff / (60 * 1000); // minuti
                tempo.minuti = Convert.ToInt32(tmp);
                if (tmp > 0) { diff -= (tmp * 60 * 1000); }

                tmp = diff / (1000); // secondi
                tempo.secondi = Convert.ToInt32(tmp);
                if (tmp > 0) { diff -= (tmp * 1000); }

                tempo.millisecondi = Convert.ToInt32(diff);

                return tempo;
            }

            public static Int64 CalcolaMillisecondi(TimeValues timeValues)
            {
                // Inverse of SeparaDati for in-range fields: 1 h, 2 min, 3 s, 4 ms gives 3723004.
                // The sum is computed on int fields before it is widened to Int64.
                return ((timeValues.ore * 60 * 60 * 1000) + (timeValues.minuti * 60 * 1000) + (timeValues.secondi * 1000) + timeValues.millisecondi);
            }
        }

        #endregion
        #region VideoConversion

        /// <summary>
        /// Gathers the paths and timecode data for turning one saved session into a video;
        /// output_type, output_file_name and the size fields are left for the caller to set.
        /// </summary>
        public class VideoConversion
        {
            /// <summary>
            /// custom has no fixed format here; the other values match the tags offered in
            /// CaricaMenuVideoDownload without the "_ms" variants.
            /// </summary>
            public enum OutputType { mp4, mp4_hd, avi, mp3, custom }

            public OutputType output_type;
            public string output_file_name = "";
            public int output_width;
            public int output_height;
            public string folder_name = "";
            public string full_folder_name = "";
            public string file_gameinfo = "";
            public bool is_mame = true;
            public UtilityADB.TimeCodeFile timecode_file;
            public UtilityADB.SavedGameData game_data;
            /// <summary>
            /// Kept for the input paths read in the constructor.
            /// </summary>
            private ApplicationConfig config;

            public VideoConversion(ApplicationConfig config, UtilityADB.SavedGameData saved_game_data)
            {
                this.config = config;

                this.game_data = saved_game_data;

                // The two branches differ only in the base input folder and in the name prefix:
                // the is_mame case uses the game name alone, the other uses system name, "-", game
                // name.
                if (saved_game_data.is_mame)
                {
                    // Folder name is game, entity and date joined by dots: game_name "g1", entity
                    // "shortplay", date_gameplay "d" give "g1.shortplay.d".
                    this.folder_name = string.Join(".", new string[] { game_data.game_name, game_data.entity, game_data.date_gameplay });
                    this.full_folder_name = System.IO.Path.Combine(this.config.mame_videosnaps.input_path, folder_name);
                    this.file_gameinfo = System.IO.Path.Combine(full_folder_name, game_data.game_name + ".info");

                    string timecode_filename = System.IO.Path.Combine(full_folder_name, game_data.game_name + ".inp.timecode");
                    // Loads the timecode file now; if it is missing the list stays empty and
                    // DataIsValid returns false.
                    this.timecode_file = new UtilityADB.TimeCodeFile(timecode_filename);
                }
                else
                {
                    // Example: system "s1", game "g1", entity "shortplay", date "d" give
                    // "s1-g1.shortplay.d", and the info file inside is "s1-g1.info".
                    this.folder_name = string.Join(".", new string[] { game_data.system_name + "-" + game_data.game_name, game_data.entity, game_data.date_gameplay });
                    this.full_folder_name = System.IO.Path.Combine(this.config.mess_videosnaps.input_path, folder_name);
                    this.file_gameinfo = System.IO.Path.Combine(full_folder_name, game_data.system_name + "-" + game_data.game_name + ".info");

                    string timecode_filename = System.IO.Path.Combine(full_folder_name, game_data.system_name + "-" + game_data.game_name + ".inp.timecode");
                    this.timecode_file = new UtilityADB.TimeCodeFile(timecode_filename);
                }
            }

        }

        #endregion
        #region GameSetup

        /// <summary>
        /// Filled by GetGameSetup from the service reply; all fields keep these defaults when the
        /// call fails.
        /// </summary>
        public class GameSetup
        {
            /// <summary>
            /// Picks both the service endpoint and the reply node ("play" or "conversion") in
            /// GetGameSetup.
            /// </summary>
            public enum GameSetupType { MAME_PLAY, MAME_CONVERSION, MESS_PLAY, MESS_CONVERSION }

            public bool os_windows = false;
            public bool read_config = false;
            public bool save_raw = false;
            /// <summary>
            /// Set by GetGameSetup when patch lists "joy1" or "joy2".
            /// </summary>
            public bool patch_joy1 = false;
            public string video_filter = "";
            public string audio_filter = "";
            /// <summary>
            /// Also holds the mess_extra value for the MESS setup types.
            /// </summary>
            public string mame_extra = "";
            public string mess_list_extra = "";
            public string aspect_ratio = "";
            public string patch = "";
        }

        #endregion
        #region MameGame

        public class MameGame
        {
            /// <summary>
            /// Indica questo gioco è un PARENT ?
            /// </summary>
            public bool is_parent { get {
                    // A game with no cloneof is a parent; is_clone is its exact complement.
                    if (cloneof == "")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                } }

            /// <summary>
            /// Indica questo gioco è un CLONE ?
            /// </summary>
            public bool is_clone { get {
                    if (cloneof != "")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                } }

            /// <summary>
            /// Indica questo gioco è avviabile ?
            /// </summary>
            public bool is_valid = true;

            /// <summary>
            /// Indica la versione di MAME per questo gioco
            /// </summary>
            public int emulator_version = 0;

            public string name = "";
            public string description = "";
            public string sourcefile = "";
            public string game_year = "";
            public string romof = "";
            public string cloneof = "";
            public string sampleof = "";
            public string manufacturer = "";

            public bool is_bios = false;
            public bool is_device = false;
            public bool is_mechanical = false;
            public bool is_runnable = false;
            public bool use_chd = false;

            public string control_type = "";
            public string control_ways = "";

            public int display_screens = 0;
            public int display_rotate = 0;
            public int display_width = 0;
            public int display_height = 0;
            public double display_refresh = 0;


            public enum DisplayOrientation { none, horizontal, vertical }
            public enum DriverStatus { none, good, imperfect, preliminary }

            /// <summary>
            /// none means the value was not set; driver_status_desc returns "" for it.
            /// </summary>
            public DriverStatus driver_status = DriverStatus.none;
            public DriverStatus driver_emulation = DriverStatus.none;
            public DriverStatus driver_color = DriverStatus.none;
            public DriverStatus driver_sound = DriverStatus.none;
            public DriverStatus driver_graphic = DriverStatus.none;
            public DriverStatus driver_cocktail = DriverStatus.none;
            public DriverStatus driver_protection = DriverStatus.none;
            public bool driver_savestate = false;

            public enum DisplayType { raster, vector, lcd, unknown }
            public DisplayType display_type = DisplayType.unknown;

            /// <summary>
            /// Indica se questo gioco utilizza uno schermo per il gameplay: È un gioco reale
            /// </summary>
            public bool has_screen {
                get {
                    // A real playable game needs at least one screen and must be runnable and not
                    // a BIOS, device or mechanical set; any one failing test gives false.
                    if (display_screens != 0 && is_runnable && !is_bios && !is_device && !is_mechanical)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            public string driver_status_desc()
            {
                if (driver_status == DriverStatus.good) { return "good"; }
                if (driver_status == DriverStatus.imperfect) { return "imperfect"; }
                if (driver_status == DriverStatus.preliminary) { return "preliminary"; }
                return "";
            }

            public string display_type_desc()
            {
                if (display_type == DisplayType.lcd) { return "lcd"; }
                if (display_type == DisplayType.raster) { return "raster"; }
                if (display_type == DisplayType.vector) { return "vector"; }
                if (display_type == DisplayType.unknown) { return "unknown"; }
                return "";
            }

            public DisplayOrientation display_orientation()
            {
                // A missing width or height means no known screen, so orientation is none whatever
                // the rotation.
                if (this.display_height == 0 || this.display_width == 0) { return DisplayOrientation.none; }

                // Only a rotation of 90 or 270 makes the screen vertical; 0, 180 and any other
                // value count as horizontal.
                if (this.display_rotate == 90 || this.display_rotate == 270)
                {
                    return DisplayOrientation.vertical;
                }
                else
                {
                    return DisplayOrientation.horizontal;
                }
            }

            public string display_orientation_desc()
            {
                // Text form for display: none gives "", the others their lower-case name.
                DisplayOrientation value = display_orientation();

                if (value == DisplayOrientation.none) { return ""; }
                if (value == DisplayOrientation.horizontal) { return "horizontal"; }
                if (value == DisplayOrientation.vertical) { return "vertical"; }

                return "";
            }

            public string driver
            {
                get
                {
                    // Devices and games without a source file have no driver name.
                    if (this.sourcefile == "" || this.is_device) { return ""; }

                    string sfile = this.sourcefile;
                    int pos;
                    // Both separators are stripped in turn, so "src/drivers/x.cpp" and
                    // "src\\drivers\\x.cpp" both give "x.cpp".
                    pos = sfile.LastIndexOf('/');
                    if (pos >= 0) { sfile = sfile.Substring(pos + 1); }
                    pos = sfile.LastIndexOf('\\');
                    if (pos >= 0) { sfile = sfile.Substring(pos + 1); }
                    return sfile;
                }
            }

            public string control_design = "";

            public string software_list = "";
            public string genre = "";
            public string category = "";

        }

        #endregion
        #region FileChecksum

        /// <summary>
        /// Archivio dati contenuto in un file ADB-Tools
        /// </summary>
        public class FileChecksum
        {
            /// <summary>
            /// Separator between the four fields of a data line; ToString and ParseString must use
            /// the same one.
            /// </summary>
            private const string FIELD_SEPARATOR = "|";

            /// <summary>
            /// One line of the checksum list: either a comment, when comment is set, or a file
            /// record of hash, date, size and base name.
            /// </summary>
            public class FileChecksumData
            {
                public long filesize = 0;
                public DateTime filedate = DateTime.MinValue;
                public string sha1 = "";
                public string basename = "";
                public string comment = "";

                /// <summary>
                /// Creates an empty record with only a base name.
                /// </summary>
                public FileChecksumData(string basename = "")
                {
                    this.basename = basename;
                }
                public FileChecksumData(string basename, string sha1, DateTime datetime, long size, string comment = "")
                {
                    this.basename = basename;
                    this.sha1 = sha1;
                    this.filedate = datetime;
                    this.filesize = size;
                    this.comment = comment;
                }

                public override string ToString()
                {
                    // A non-empty comment is written exactly as stored, so header and comment
                    // lines round-trip unchanged.
                    if (comment != "") { return comment; }

                    StringBuilder sb = new StringBuilder();

                    sb.Append(this.sha1);
                    sb.Append(FIELD_SEPARATOR);

                    // The date uses dots in the time part, the same pattern ParseString reads
                    // back.
                    sb.Append(this.filedate.ToString("yyyy-MM-dd HH.mm.ss"));
                    sb.Append(FIELD_SEPARATOR);

                    // Size padded on the left to 12 characters, so a 512-byte file is written as
                    // nine spaces and "512".
                    sb.Append(this.filesize.ToString("#0").PadLeft(12));
                    sb.Append(FIELD_SEPARATOR);

                    sb.Append(this.basename);

                    return sb.ToString();
                }

                public static FileChecksumData ParseString(string text)
                {
                    FileChecksumData data = new FileChecksumData("");

                    // Null, empty and prefixed lines become comment records. An empty line stores
                    // an empty comment, so ToString later formats that record as a data line with
                    // empty hash and name.
                    if (text == null || text == "" || text.StartsWith("#") || text.StartsWith(";") || text.StartsWith("//"))
                    {
                        data.comment = text;
                        return data;
                    }

                    // StringSplitOptions.None keeps empty fields, so positions stay fixed; a name
                    // containing "|" keeps only the part before it.
                    string[] tmp = text.Split(new string[] { FIELD_SEPARATOR }, StringSplitOptions.None);

                    if (tmp.Length >= 1) { data.sha1 = tmp[0]; }
                    if (tmp.Length >= 2)
                    {
                        try
                        {
                            DateTime newDate;
                            newDate = DateTime.MinValue;

                            // Exact invariant parse; a date in another layout leaves filedate at
                            // DateTime.MinValue.
                            if (DateTime.TryParseExact(tmp[1], "yyyy-MM-dd HH.mm.ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out newDate))
                            {
                                data.filedate = newDate;
                            }
                        }
                        catch
                        {
                            data.filedate = DateTime.MinValue;
                        }
                    }
                    // The padded size text is passed to ToInt64 as it is.
                    if (tmp.Length >= 3) { data.filesize = tmp[2].ToInt64(); }
                    if (tmp.Length >= 4) { data.basename = tmp[3]; }

                    return data;
                }

                /// <summary>
                /// Used by AddHeader to put fixed text lines into the list.
                /// </summary>
                public static FileChecksumData CreateComment(string text)
                {
                    FileChecksumData data = new FileChecksumData("");
                    data.comment = text;
                    return data;
                }

                public static FileChecksumData ParseFromFile(string fullname)
                {
                    // Returns null for an empty name or a missing file, and FileChecksum.Add then
                    // skips it.
                    if (fullname == "" || !System.IO.File.Exists(fullname)) { return null; }

                    FileChecksumData data = new FileChecksumData("");

                    data.UpdateFromFile(fullname);

                    return data;
                }

                public void UpdateFromFile(string fullname)
                {
                    // For a missing file the record is reset but keeps the base name, so it can
                    // still be found by Get.
                    if (fullname == "" || !System.IO.File.Exists(fullname))
                    {
                        this.filesize = 0;
                        this.filedate = DateTime.MinValue;
                        this.sha1 = "";
                        this.basename = "";
                        // The base name is the text after the last backslash; a name with none is
                        // kept whole, since LastIndexOf gives -1.
                        if (fullname != "") { this.basename = fullname.Substring(fullname.LastIndexOf("\\") + 1); }
                        return;
                    }

                    this.filesize = Utility.GetFileSize(fullname);
                    // The stored date is the file's creation time.
                    this.filedate = System.IO.File.GetCreationTime(fullname);
                    this.sha1 = Utility.GetFileSHA1(fullname);
                    this.basename = fullname.Substring(fullname.LastIndexOf("\\") + 1);
                }
            }

            /// <summary>
            /// Default file name for the list.
            /// </summary>
            public const string DEFAULT_NAME = "__filelist_crc.txt";
            public string filename = "";

            /// <summary>
            /// Private so rows enter only through ReadFile and the Add overloads, which insert the
            /// header first.
            /// </summary>
            private List<FileChecksumData> data = new List<FileChecksumData>();

            public FileChecksum()
            {

            }

            /// <summary>
            /// Loads at once when a name is given; a missing file leaves the list empty.
            /// </summary>
            public FileChecksum(string filename)
            {
                if (filename == "") { return; }
                this.filename = filename;
                ReadFile("");
            }

            /// <summary>
            /// Same rules as TimeCodeFile.ReadFile: an explicit name is read without changing
            /// this.filename, and the old rows stay if the file is missing.
            /// </summary>
            public bool ReadFile(string filename = "")
            {
                if (filename == "") { filename = this.filename; }
                if (filename == "") { return false; }

                if (!System.IO.File.Exists(filename))
                {
                    return false;
                }

                data = new List<FileChecksumData>();

                using (System.IO.StreamReader sr = new System.IO.StreamReader(filename, System.Text.Encoding.UTF8))
                {
                    while (!sr.EndOfStream)
                    {
                        string text = sr.ReadLine().Trim();

                        // Every line, comment or not, becomes a record, so WriteFile writes the
                        // header and comments back in order.
                        data.Add(FileChecksumData.ParseString(text));
                    }
                    sr.Close();
                }
                return true;

            }

            /// <summary>
            /// An empty list is not written.
            /// </summary>
            public bool WriteFile(string filename = "")
            {
                if (filename == "") { filename = this.filename; }
                if (filename == "") { return false; }
                if (data.Count == 0) { return false; }

                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false, System.Text.Encoding.UTF8))
                {
                    foreach (FileChecksumData row in data)
                    {
                        sw.WriteLine(row.ToString());
                    }
                    sw.Close();
                }
                return true;
            }

            public void Add(string fullname)
            {
                // The header goes in only when the list is empty, so a list read from a file,
                // which already has its header as comment rows, does not get a second one; after
                // Clear it is added again.
                if (data.Count == 0)
                {
                    AddHeader();
                }

                // The header is added even when the file turns out to be missing and nothing else
                // is added.
                FileChecksumData newData = FileChecksumData.ParseFromFile(fullname);
                if (newData == null) { return; }

                data.Add(newData);
            }

            public void Add(FileChecksumData data)
            {
                if (this.data.Count == 0)
                {
                    AddHeader();
                }

                this.data.Add(data);
            }

            public void Clear()
            {
                data.Clear();
            }

            public FileChecksumData Get(string filename)
            {
                // Exact, case-sensitive match on the base name; the first match wins if a name
                // appears twice.
                if (data.Count == 0 || filename == "") { return null; }
                return data.Where(x => x.basename == filename).FirstOrDefault();
            }

            private void AddHeader()
            {
                // These lines become comment records in order and are written back unchanged by
                // WriteFile.
                foreach (string item in new string[] {
                        "# --",
                        "# -- ADB-TOOLS CRC FILE",
                        "# --",
                        "# -- ITALIANO",
                        "# -- Questo file è creato automaticamente dal programma ADB-Tools (tools.retroarchive.example) e non va modificato a mano.",
                        "# -- Se si cancella si corre il rischio di scaricare inutilmente dati dal sito.",
                        "# -- In caso di dubbi, contattare l'autore.",
                        "# -- Sito web:     https://tools.retroarchive.example/?lang=it",
                        "# -- Informazioni: https://tools.retroarchive.example/?page=contacts&lang=it",
                        "# --",
                        "# -- ENGLISH",
                        "# -- This file is generated by program ADB-Tools (tools.retroarchive.example) and should not be edited.",
                        "# -- If you delete this file you'll need to download extra data from website next time you'll update your collection.",
                        "# -- In doubt, please contact the author.",
                        "# -- Web site:    https://tools.retroarchive.example/?lang=en",
                        "# -- Information: https://tools.retroarchive.example/?page=contacts&lang=en",
                        "# --"
                    })
                {
                    data.Add(FileChecksumData.CreateComment(item));
                }
            }
        }

        #endregion

        /// <summary>
        /// Shared helper giving the language for requests, the message boxes, and the adb instance
        /// used by CheckAndDownloadLibrary and GetGameSetup.
        /// </summary>
        private Utility utility;

        /// <summary>
        /// Gestisce le utility correlate al sito web
        /// </summary>
        public UtilityADB(Utility utility)
        {
            this.utility = utility;
        }

        /// <summary>
        /// termina l'istanza
        /// </summary>
        ~UtilityADB()
        {
        }

        /// <summary>
        /// esegue il comando con richiesta di un XML in output
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public Request request(string url,WebBrowser browser, bool show_errors=true)
        {
            // Adds the current language from utility, so callers pass only the URL and browser;
            // show_errors defaults to true.
            return new UtilityADB.Request(url, browser, show_errors, this.utility.language);
        }
    


        /// <summary>
        /// Cerca all'interno di un file INFO MAME il protocollo di VIDEOSNAPS
        /// </summary>
        /// <param name="file_game_info"></param>
        /// <returns></returns>
        public int InfoFile_VideosnapsId(string file_game_info)
        {
            // A missing file gives 0 without opening anything.
            if (!System.IO.File.Exists(file_game_info)) { return 0; }

            int result = 0;

            using (System.IO.StreamReader sr = new System.IO.StreamReader(file_game_info, System.Text.Encoding.UTF8))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine().Trim();
                    // Lines are trimmed, but the key test is case-sensitive and the first matching
                    // line wins; "VIDEOSNAPS=123" gives 123.
                    if (line.StartsWith("VIDEOSNAPS="))
                    {
                        result = line.SafeSubstring("VIDEOSNAPS=".Length).ToInt32();
                        break;
                    }
                }
                sr.Close();
            }

            return result;
        }


        /// <summary>
        /// Cerca all'interno di un file INFO MAME la lista del software
        /// </summary>
        /// <param name="file_game_info"></param>
        /// <returns></returns>
        public string InfoFile_SoftwareList(string file_game_info)
        {
            // A missing file or a file without the key gives "".
            if (!System.IO.File.Exists(file_game_info)) { return ""; }

            string result = "";

            using (System.IO.StreamReader sr = new System.IO.StreamReader(file_game_info, System.Text.Encoding.UTF8))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine().Trim();
                    if (line.StartsWith("SOFTWARE_LIST="))
                    {
                        // Returns the text after the key as it is, so "SOFTWARE_LIST=abc" gives
                        // "abc".
                        result = line.SafeSubstring("SOFTWARE_LIST=".Length);
                        break;
                    }
                }
                sr.Close();
            }

            return result;
        }

        /// <summary>
        /// Cerca all'interno di un file INFO MAME l'applicazione del patch JOY1
        /// </summary>
        /// <param name="file_game_info"></param>
        /// <returns></returns>
        public bool InfoFile_PatchJoy1(string file_game_info)
        {
            // A missing file or missing key gives false.
            if (!System.IO.File.Exists(file_game_info)) { return false; }

            bool result = false;

            using (System.IO.StreamReader sr = new System.IO.StreamReader(file_game_info, System.Text.Encoding.UTF8))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine().Trim();
                    if (line.StartsWith("PATCH_JOY1="))
                    {
                        // The value after "PATCH_JOY1=" is converted with ToBool.
                        result = line.SafeSubstring("PATCH_JOY1=".Length).ToBool();
                        break;
                    }
                }
                sr.Close();
            }

            return result;
        }

        /// <summary>
        /// Legge "INP FILE VERSION (0,1,2,3)"
        /// </summary>
        /// <param name="file_game_inp"></param>
        /// <returns></returns>
        public string InpFile_Version(string file_game_inp)
        {
            // The file must exist: opening it is not guarded, so a missing file throws to the
            // caller.
            string result = "";

            using (System.IO.StreamReader sr = new System.IO.StreamReader(file_game_inp, System.Text.Encoding.UTF8))
            {
                if (!sr.EndOfStream)
                {
                    // Reads text characters through a UTF-8 reader, not raw bytes: the first 32
                    // characters are skipped.
                    char[] tmp = new char[32];
                    sr.ReadBlock(tmp, 0, tmp.Length);

                    if (!sr.EndOfStream)
                    {
                        tmp = new char[24];
                        sr.ReadBlock(tmp, 0, tmp.Length);
                        // The result is the five characters starting at offset 5 of the next
                        // 24-character block; a file that ends after the first block gives "".
                        result = new string(tmp).SafeSubstring(5, 5);
                    }
                }
                if (!sr.EndOfStream)
                {
                    sr.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Legge "INP FILE VERSION (0,1,2,3) DATE/TIME CREATION IN TICKS"
        /// </summary>
        /// <param name="file_game_inp"></param>
        /// <returns></returns>
        public DateTime InpFile_DateCreation(string file_game_inp)
        {
            // Opening the file is not guarded, so a missing file throws to the caller; only read
            // failures are caught below.
            DateTime result = DateTime.Now;

            //inpheader.datetime: DATE/TIME CREATION IN TICKS
            System.IO.BinaryReader br = new System.IO.BinaryReader(System.IO.File.Open(file_game_inp, System.IO.FileMode.Open));
            try
            {
                // Skips the first 8 bytes before the 64-bit value.
                Byte[] tmp = new byte[8];
                br.Read(tmp, 0, tmp.Length);
                // The value is read as a little-endian unsigned 64-bit number and converted by
                // Utility.ConvertFromUnixTimestamp.
                result = Utility.ConvertFromUnixTimestamp(br.ReadUInt64());
            }
            catch
            {
                // A file too short to hold the value gives DateTime.MinValue.
                result = DateTime.MinValue;
            }
            // The reader is closed whether or not the read succeeded.
            if (br != null)
            {
                br.Close();
            }

            return result;
        }

        /// <summary>
        /// Legge "INP FILE VERSION (0,1,2,3) DATE/TIME CREATION IN TICKS ROM NAME TO PLAY"
        /// </summary>
        /// <param name="file_game_inp"></param>
        /// <returns></returns>
        public string InpFile_RomName(string file_game_inp)
        {
            string result = "";

            System.IO.BinaryReader br = null;
            Byte[] tmp = null;

            try
            {
                // Unlike InpFile_DateCreation, opening is inside the try, so a missing file gives
                // "".
                br = new System.IO.BinaryReader(System.IO.File.Open(file_game_inp, System.IO.FileMode.Open));

                // Skips 8 + 8 + 2 + 2 = 20 bytes before the name field.
                tmp = new byte[8];
                //inpheader.magic: MAME INPUT\0
                br.Read(tmp, 0, tmp.Length);
                //inpheader.datetime: DATE/TIME CREATION IN TICKS
                br.Read(tmp, 0, tmp.Length);

                tmp = new byte[2];
                br.Read(tmp, 0, tmp.Length);
                br.Read(tmp, 0, tmp.Length);

                //inpheader.systemname: NAME OF THE GAME
                tmp = new byte[12];
                // The name field is 12 bytes.
                br.Read(tmp, 0, tmp.Length);

                // Trailing NUL padding is trimmed, so a name shorter than 12 bytes comes back
                // without it.
                result = System.Text.Encoding.UTF8.GetString(tmp).TrimEnd('\0');

            }
            catch
            {
                result = "";
            }
            finally
            {
                // Closed in finally so the file handle is released on every path.
                if (br != null)
                {
                    br.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Esegue   MAME -help   e cerca il numero di versione per il software MAME eseguibile
        /// </summary>
        /// <param name="filename_exe"></param>
        /// <returns></returns>
        public int MameVersion(string filename_exe)
        {
            int result = 0;
            string param = "-help";

            // A start failure, such as a missing executable, is caught and gives 0.
            try
            {
                using Process spawn = new Process();
                spawn.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(filename_exe);
                spawn.StartInfo.UseShellExecute = false;
                spawn.StartInfo.FileName = filename_exe;
                spawn.StartInfo.Arguments = param;
                spawn.StartInfo.RedirectStandardOutput = true;
                spawn.StartInfo.CreateNoWindow = true;
                spawn.Start();

                // Short pause before reading; ReadLine then blocks until the first line arrives or
                // the output closes.
                System.Threading.Thread.Sleep(100);

                // Only the first output line is examined. If there is no output, ReadLine returns
                // null, which reads as an empty line and gives 0.
                string line = (spawn.StandardOutput.ReadLine() ?? "").Trim();
                // Waits for the process to end so it does not outlive the call.
                spawn.WaitForExit();

                if (line != "")
                {
                    // pos must be above 0, so " v0." has to come after some text on the line.
                    int pos = line.IndexOf(" v0.");
                    if (pos > 0)
                    {
                        // Takes the digits right after " v0." up to the first other character:
                        // "Tool v0.42b" gives "42" and 42.
                        line = line.SafeSubstring(pos + " v0.".Length).ToUpper();

                        string value = "";
                        foreach (char character in line)
                        {
                            if (character >= '0' && character <= '9')
                            {
                                value += character.ToString();
                            }
                            else
                            {
                                break;
                            }
                        }

                        // No digits after the marker leaves value empty, converted by ToInt32.
                        result = value.ToInt32();
                    }
                }
            }
            catch (Exception)
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// controlla se esiste un dato libreria a partire dal suo nome
        /// </summary>
        /// <param name="config"></param>
        /// <param name="libreria"></param>
        /// <returns></returns>
        public bool LibraryIsInstalled(ApplicationConfig config, ApplicationData.LIBRERIA libreria)
        {
            // A library with no check file always counts as installed.
            if (libreria.check_file == "") { return true; }
            // The check file is looked for under config.system.library_path.
            if (System.IO.File.Exists(System.IO.Path.Combine(config.system.library_path, libreria.check_file))) { return true; }
            return false;
        }

        /// <summary>
        /// scarica una libreria facendo domanda sì|no
        /// </summary>
        /// <param name="config"></param>
        /// <param name="libreria"></param>
        /// <returns></returns>
        public bool DownloadLibrary(ApplicationConfig config, ApplicationData.LIBRERIA libreria, WebBrowser browser)
        {
            // With no download URL there is nothing to fetch, so this counts as success and no
            // dialog opens.
            if (libreria.url_download == "")
            {
                return true;
            }

            try
            {
                // The form gets the config, library, utility and browser it needs to download and
                // shows the yes or no question.
                frmDownloadLibrary frm = new frmDownloadLibrary()
                {
                    config = config,
                    libreria = libreria,
                    utility = utility,
                    browser = browser
                };
                // Any result but OK, including a cancelled question, counts as not downloaded.
                if (frm.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }
            catch
            {
                // An exception while building or showing the form also counts as not downloaded.
                return false;
            }

            return true;
        }

        /// <summary>
        /// controlla se una libreria è presente, altrimenti la richiede con un download
        /// </summary>
        /// <param name="config"></param>
        /// <param name="libreria"></param>
        /// <returns></returns>
        public bool CheckAndDownloadLibrary(ApplicationConfig config, ApplicationData.LIBRERIA libreria, WebBrowser browser)
        {
            // Checks first, downloads only if missing, then checks again, so a dialog that returns
            // OK without placing the check file still gives false.
            if (utility.adb.LibraryIsInstalled(config, libreria)) { return true; }

            if (utility.adb.DownloadLibrary(config, libreria, browser))
            {
                if (utility.adb.LibraryIsInstalled(config, libreria)) { return true; }
            }

            return false;
        }



        /// <summary>
        /// riempie il menu per scaricare il video pubblicato di un gioco; ogni voce chiama
        /// mnuVideoDownload_Click con il tipo nel Tag
        /// </summary>
        public void CaricaMenuVideoDownload(ApplicationConfig config, ContextMenuStrip mnuVideoDownload, ImageList imlIcons, string entity, EventHandler mnuVideoDownload_Click)
        {
        // Clears the menu first so repeated calls rebuild it instead of adding duplicates.
        mnuVideoDownload.Items.Clear();
        mnuVideoDownload.ImageList = imlIcons;
        ToolStripMenuItem mnuItem = new ToolStripMenuItem();
        ToolStripLabel mnuTitle = null;
        // Only "shortplay" gets the section titles and the second set of multi-screen entries;
        // other entities get the four plain items.
        if (entity == "shortplay")
        {
            mnuTitle = new ToolStripLabel();
            mnuTitle.Text = config.term("SCHERMO SINGOLO", "SINGLE SCREEN");
            mnuTitle.ForeColor = System.Drawing.Color.DarkGray;
            mnuTitle.Font = new System.Drawing.Font(mnuTitle.Font.FontFamily, mnuTitle.Font.Size, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            mnuVideoDownload.Items.Add(mnuTitle);
        }
        mnuItem = new ToolStripMenuItem();
        mnuItem.Text = config.term("MP4 a risoluzione nativa", "MP4 at native resolution");
        // The Tag is the format key that DownloadVideo receives as tipo.
        mnuItem.Tag = "mp4";
        mnuItem.ImageKey = "youtube";
        mnuItem.Font = new System.Drawing.Font(mnuItem.Font.FontFamily, mnuItem.Font.Size, System.Drawing.FontStyle.Bold);
        mnuItem.Click += mnuVideoDownload_Click;
        mnuVideoDownload.Items.Add(mnuItem);
        // Separator between the first, bold item and the other formats.
        mnuVideoDownload.Items.Add(new ToolStripSeparator());
        mnuItem = new ToolStripMenuItem();
        mnuItem.Text = config.term("MP4 a 1080p verticali", "MP4 at 1080p");
        mnuItem.Tag = "mp4_hd";
        mnuItem.ImageKey = "file_mp4";
        mnuItem.Click += mnuVideoDownload_Click;
        mnuVideoDownload.Items.Add(mnuItem);
        mnuItem = new ToolStripMenuItem();
        mnuItem.Text = config.term("AVI a risoluzione nativa", "AVI native resolution");
        mnuItem.Tag = "avi";
        mnuItem.ImageKey = "file_avi";
        mnuItem.Click += mnuVideoDownload_Click;
        mnuVideoDownload.Items.Add(mnuItem);
        mnuItem = new ToolStripMenuItem();
        mnuItem.Text = config.term("MP3 (solo audio)", "MP3 (audio only)");
        mnuItem.Tag = "mp3";
        mnuItem.ImageKey = "file_mp3";
        mnuItem.Click += mnuVideoDownload_Click;
        mnuVideoDownload.Items.Add(mnuItem);

        if (entity == "shortplay")
        {
            mnuVideoDownload.Items.Add(new ToolStripSeparator());

            mnuTitle = new ToolStripLabel();
            mnuTitle.Text = config.term("MULTI SCHERMO", "MULTIPLE SCREENS");
            mnuTitle.ForeColor = System.Drawing.Color.DarkGray;
            mnuTitle.Font = new System.Drawing.Font(mnuTitle.Font.FontFamily, mnuTitle.Font.Size, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            mnuVideoDownload.Items.Add(mnuTitle);

            // Multi-screen items repeat the same four formats with "_ms" added to the Tag, for
            // example "mp4_ms_hd".
            mnuItem = new ToolStripMenuItem();
            mnuItem.Text = config.term("MP4 a risoluzione nativa", "MP4 at native resolution");
            mnuItem.Tag = "mp4_ms";
            mnuItem.ImageKey = "youtube";
            mnuItem.Font = new System.Drawing.Font(mnuItem.Font.FontFamily, mnuItem.Font.Size, System.Drawing.FontStyle.Bold);
            mnuItem.Click += mnuVideoDownload_Click;
            mnuVideoDownload.Items.Add(mnuItem);
            mnuItem = new ToolStripMenuItem();
            mnuItem.Text = config.term("MP4 a 1080p verticali", "MP4 at 1080p");
            mnuItem.Tag = "mp4_ms_hd";
            mnuItem.ImageKey = "file_mp4";
            mnuItem.Click += mnuVideoDownload_Click;
            mnuVideoDownload.Items.Add(mnuItem);
            mnuItem = new ToolStripMenuItem();
            mnuItem.Text = config.term("AVI a risoluzione nativa", "AVI native resolution");
            mnuItem.Tag = "avi_ms";
            mnuItem.ImageKey = "file_avi";
            mnuItem.Click += mnuVideoDownload_Click;
            mnuVideoDownload.Items.Add(mnuItem);
            mnuItem = new ToolStripMenuItem();
            mnuItem.Text = config.term("MP3 (solo audio)", "MP3 (audio only)");
            mnuItem.Tag = "mp3_ms";
            mnuItem.ImageKey = "file_mp3";
            mnuItem.Click += mnuVideoDownload_Click;
            mnuVideoDownload.Items.Add(mnuItem);
        }
        }

        /// <summary>
        /// scarica nel file scelto dall'utente il video pubblicato di un gioco nel formato tipo
        /// (mp4, mp4_hd, avi, mp3 e le versioni multi schermo "_ms")
        /// </summary>
        public void DownloadVideo(ApplicationConfig config, WebBrowser browser, Form form, string video_mp4, string game_name, string tipo)
        {
            // An empty video path means nothing is published, so no dialog opens.
            if (video_mp4 == "")
                return;

            SaveFileDialog dlg = new SaveFileDialog();
            // Extension from the format key: "mp3..." gives ".mp3", "avi..." gives ".avi",
            // anything else ".mp4", so "avi_ms" saves as ".avi".
            dlg.FileName = game_name + (tipo.StartsWith("mp3") ? ".mp3" : tipo.StartsWith("avi") ? ".avi" : ".mp4");
            dlg.OverwritePrompt = true;
            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            // A path starting with "/" is made absolute through config.url; any other value is
            // used as a full URL.
            string url = (video_mp4.StartsWith("/") ? config.url(video_mp4) : video_mp4);
            // The format is added as a type parameter with "?" or "&" depending on whether the URL
            // already has a query.
            url += (url.Contains("?") ? "&" : "?") + "type=" + Utility.EscapeUrlParameter(tipo);
            form.Cursor = Cursors.WaitCursor;
            try
            {
                Exception errore = null;
                // The completion callback stores the download error, and WaitForDownload blocks
                // until it has run, so errore is read only after the download ends.
                browser.download_file_async(url, dlg.FileName, null, (s, a) => errore = a.Error);
                browser.WaitForDownload();
                // Rethrowing sends a download error to the same catch as any other failure, so the
                // user sees one error box.
                if (errore != null)
                    throw errore;
                utility.ShowInfo(config.term("Video scaricato correttamente", "Video downloaded successfully"));
            }
            catch (Exception ex)
            {
                utility.ShowError(config.term("Errore durante il download del video", "Error downloading the video"), ex);
            }
            // Reset after both success and error paths, since the catch does not leave the method.
            form.Cursor = Cursors.Default;
        }

        /// <summary>
        /// restituisce l'insieme dei dati relativi al setup di un gioco
        /// </summary>
        /// <param name="config"></param>
        /// <param name="browser"></param>
        /// <param name="game_type"></param>
        /// <param name="machine_name"></param>
        /// <param name="entity"></param>
        /// <param name="list_name"></param>
        /// <param name="software_name"></param>
        /// <returns></returns>
        public UtilityADB.GameSetup GetGameSetup(ApplicationConfig config, WebBrowser browser, UtilityADB.GameSetup.GameSetupType game_type, string machine_name, string entity = "shortplay", string list_name = "", string software_name = "")
        {
            // Callers always get a GameSetup with default fields when the request fails; null is
            // returned only for an unknown game_type.
            UtilityADB.GameSetup result = new GameSetup();

            string url = "";
            string nodename = "";

            // The PLAY and CONVERSION types differ only in the ajax action and the reply node. The
            // MESS types also send machine, software name and list, and all four escape every
            // parameter.
            if (game_type == GameSetup.GameSetupType.MAME_PLAY)
            {
                nodename = "play";
                url = config.url("/service_mame.php?ajax=ixvivan_play_setup&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&game_name=" + Utility.EscapeUrlParameter(machine_name) + "&entity=" + Utility.EscapeUrlParameter(entity));
            }
            else if (game_type == GameSetup.GameSetupType.MAME_CONVERSION)
            {
                nodename = "conversion";
                url = config.url("/service_mame.php?ajax=ixvivan_conversion_setup&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&game_name=" + Utility.EscapeUrlParameter(machine_name) + "&entity=" + Utility.EscapeUrlParameter(entity));
            }
            else if (game_type == GameSetup.GameSetupType.MESS_PLAY)
            {
                nodename = "play";
                url = config.url("/service_mess.php?ajax=ixvivan_play_setup&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&machine=" + Utility.EscapeUrlParameter(machine_name) + "&software_name=" + Utility.EscapeUrlParameter(software_name) + "&software_list=" + Utility.EscapeUrlParameter(list_name) + "&entity=" + Utility.EscapeUrlParameter(entity));
            }
            else if (game_type == GameSetup.GameSetupType.MESS_CONVERSION)
            {
                nodename = "conversion";
                url = config.url("/service_mess.php?ajax=ixvivan_conversion_setup&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) + "&machine=" + Utility.EscapeUrlParameter(machine_name) + "&software_name=" + Utility.EscapeUrlParameter(software_name) + "&software_list=" + Utility.EscapeUrlParameter(list_name) + "&entity=" + Utility.EscapeUrlParameter(entity));
            }
            else
            {
                return null;
            }

            // Errors are shown to the user because show_errors is true.
            UtilityADB.Request response = this.utility.adb.request(url, browser, true);

            if (response.ok)
            {
                // If the reply lacks this node, getNode returns null and every nodeString and
                // nodeBoolean call below falls back to its default.
                XmlNode node = response.getNode(nodename);

                result.video_filter = response.nodeString(node, "video_filter", "");
                result.audio_filter = response.nodeString(node, "audio_filter", "");

                if (game_type == GameSetup.GameSetupType.MAME_PLAY || game_type == GameSetup.GameSetupType.MAME_CONVERSION)
                {
                    result.mame_extra = response.nodeString(node, "mame_extra", "");
                }
                else if (game_type == GameSetup.GameSetupType.MESS_PLAY || game_type == GameSetup.GameSetupType.MESS_CONVERSION)
                {
                    // The MESS extra options go into mame_extra as well, so callers read one field
                    // for both types.
                    result.mame_extra = response.nodeString(node, "mess_extra", "");
                }

                result.mess_list_extra = response.nodeString(node, "mess_list_extra", "");

                result.aspect_ratio = response.nodeString(node, "aspect_ratio", "");

                result.os_windows = response.nodeBoolean(node, "os_windows", false);
                result.read_config = response.nodeBoolean(node, "read_config", false);
                result.save_raw = response.nodeBoolean(node, "save_raw", false);
                result.patch = response.nodeString(node, "patch", "");
                result.patch_joy1 = false;

                // patch is a comma list; values are trimmed and lower-cased, so "abc, JOY2" sets
                // patch_joy1 to true.
                if (result.patch != "")
                {
                    var patches = result.patch.Split(',');
                    foreach (string item in patches)
                    {
                        string value = item.Trim().ToLower();
                        if (value == "joy1" || value == "joy2")
                        {
                            result.patch_joy1 = true;
                            break;
                        }
                    }
                }
            }

            // On a failed request the defaults set in GameSetup are returned unchanged.
            return result;
        }

    }

}
