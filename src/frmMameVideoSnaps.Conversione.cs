/*
 * Turns a recorded MAME gameplay into a finished video and manages the server-side booking state
 * of each game in the video snaps list. ConvertToVideo gets metadata and per-game setup from the
 * website and copies the recording's nvram, cfg, dif, hi, inp and timecode files into the MAME
 * folders. It then runs MAME in playback mode to write an uncompressed AVI, and runs avconv one or
 * more times to cut, fade, join and encode that AVI. Each booking helper calls the same
 * videosnaps_manage service with a different status value; PrenotaGioco first asks
 * ControllaSeVideoPresente for the existing record to decide whether a booking is allowed. The
 * click handlers go through the selected rows of lvwGames, call these helpers for each row, and
 * refresh the list with MostraGiochi even after an error was shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Web;
using System.Xml;
using System.Threading;
using Microsoft.Win32;


namespace IxviVan
{
    public partial class frmMameVideoSnaps : System.Windows.Forms.Form
    {

        /// <summary>
        /// Returns false only when the request data is missing or has an empty game or folder name;
        /// otherwise it returns true or throws. The parameter data shadows the form's own data
        /// field, which is why the library lookup goes through this.data. The format argument is
        /// not read: the output kind comes from data.output_type. Steps run in a fixed order:
        /// metadata, setup, raw AVI (reused or produced by MAME), then avconv commands run one
        /// after another from format_commands, then an optional copy to data.output_file_name.
        /// </summary>
        private bool ConvertToVideo(UtilityADB.VideoConversion data, string format = "mp4")
        {
            // Every failure inside, including the wrapped MAME and avconv errors, reaches the
            // outer catch, which restores the cursor, logs and rethrows.
            try
            {
                // DATI NON VALIDI
                if (data == null || data.game_data.game_name == "" || data.game_data.folder_name == "") { return false; }

                // CONTROLLA E SCARICA LA LIBRERIA DI CONVERSIONE
                if (!utility.adb.CheckAndDownloadLibrary(config, this.data.libreria_avconv, browser)) { throw new Exception(config.term("Impossibile trovare il programma aggiuntivo:", "Additional library not found:") + "\n" + this.data.libreria_avconv.title); }

                // The wait cursor and the progress label stay up for the whole conversion;
                // DoEvents repaints them because all the work runs on the UI thread.
                MouseWait();
                lblLogConversione.Text = "";
                lblLogConversione.Show();
                System.Windows.Forms.Application.DoEvents();
                utility.log.Add("BEGIN CONVERSION - " + data.game_data.folder_name);

                // PERCORSI INIZIALI
                string mame_path = Path.GetDirectoryName(txtEseguibileMame.Text);
                // game_name is the MAME driver name used for the .inp/.cfg/.hi files; folder_name
                // is the recording's own folder and names every intermediate and output file.
                string game_name = data.game_data.game_name;
                // input_path is the recording folder under the configured input path; all staged
                // files are read from here.
                string input_path = Path.Combine(config.mame_videosnaps.input_path, data.game_data.folder_name);

                // STRINGA DI CONVERSIONE
                string args = "";

                // ANTEPRIMA
                lblLogConversione.Text = config.term("Recupero metadati...", "Loading metadata...");
                // Progress text is set and DoEvents called before each slow step, so the label
                // shows the current phase while the thread is blocked.
                System.Windows.Forms.Application.DoEvents();

                // METADATI
                string m_title = "";
                // These four strings become the -metadata values of the encoded file; they start
                // empty so a failed request still leaves usable values.
                string m_artist = "";
                string m_genre = "";
                string m_comment = "";
                // The value returned for the recording's .inp file is sent to the metadata service
                // as the version parameter.
                string version = utility.adb.InpFile_Version(Path.Combine(input_path, data.game_data.game_name + ".inp"));
                // gameplay dates are stored with dashes; removing them sends a compact yyyyMMdd
                // form, the same form used by the booking calls below.
                string url = config.url("/service_mame.php?ajax=ixvivan_metadata" +
                                     "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                                     "&game_name=" + Utility.EscapeUrlParameter(data.game_data.game_name) +
                                     "&author=" + Utility.EscapeUrlParameter(cboUserName.Text) +
                                     "&version=" + Utility.EscapeUrlParameter(version) +
                                     "&entity=" + Utility.EscapeUrlParameter(data.game_data.entity) +
                                     "&date=" + Utility.EscapeUrlParameter(data.game_data.date_gameplay.Replace("-", "")));
                // The request goes through the shared browser session; when response.ok is false
                // the fields simply keep their empty defaults.
                UtilityADB.Request response = utility.adb.request(url, browser, true);
                if (response.ok)
                {
                    // Each metadata field is read from its XML path with an empty string as
                    // fallback, so a partial answer does not throw.
                    m_title = response.getString("metadata/title", "");
                    m_artist = response.getString("metadata/artist", "");
                    m_genre = response.getString("metadata/genre", "");
                    m_comment = response.getString("metadata/comments", "") + "\n";
                }
                // DEFAULT
                if (m_title == "") { m_title = data.game_data.game_name + " - No description"; }
                // The title always ends with " [TEST]"; for a game "abc" with no server title it
                // becomes "abc - No description [TEST]".
                m_title = m_title + " [TEST]";
                m_comment = "";
                // The notice names the application and its running version so the video's comment
                // field identifies the tool that produced it.
                m_comment = m_comment + "NOTICE: This is a preview video created by " + config.GetApplicationName() + " version " + config.CurrentApplicationVersion;
                // Prima di registrare tutti i giochi avevo impostato il joy1 come default per i giochi listati nel file joystickjoy1.ini.
                // Dal 31 agosto 2019 ho deciso di aggiungere a config.ini le configurazioni con setting expert
                // Se trovo nel file .info una configurazione della periferica con il tag "joy1", forzo l'opzione questa opzione.
                // Alcuni giochi iniziali registrati erano impostati il joytick 1 in modo errato (es: SVg_35s7, utelx42s e altri di utelx)
                bool patch_joy1_setting = utility.adb.InfoFile_PatchJoy1(Path.Combine(input_path, data.game_data.game_name + ".info"));

                // The setup carries the MAME extra options, the readconfig and joy1 flags and the
                // avconv video filter, audio filter and aspect ratio used by every encode command
                // below.
                lblLogConversione.Text = config.term("Recupero opzioni di conversione...", "Loading conversions options...");
                System.Windows.Forms.Application.DoEvents();
                // OPZIONI PER MAME: le opzioni sono caricati direttamente dal database.
                UtilityADB.GameSetup setup = utility.adb.GetGameSetup(config,
                    browser, 
                    UtilityADB.GameSetup.GameSetupType.MAME_PLAY, 
                    data.game_data.game_name, 
                    data.game_data.entity);

                // raw_avi_file is where the raw video is kept in the output folder; mame_file_name
                // is where MAME writes it, because -aviwrite is given only a file name and lands
                // in MAME's snap folder.
                lblLogConversione.Text = config.term("Generazione file video non compresso...", "Generating raw video file...");
                System.Windows.Forms.Application.DoEvents();
                // CREA FILE AVI MAME (non compresso)
                string raw_avi_file = Path.Combine(config.mame_videosnaps.output_path, data.game_data.folder_name + ".raw.avi");
                // The two paths share the same file name so a finished MAME run only needs a move,
                // not a rename.
                string mame_file_name = Path.Combine(mame_path, "snap", data.game_data.folder_name + ".raw.avi");
                // An existing raw AVI is left from an earlier run; reusing it skips the MAME
                // playback entirely, which is the slow part.
                if (File.Exists(raw_avi_file))
                {
                    string msg = config.term("Un file AVI RAW è già presente nella cartella di lavoro.\nPosso riutilizzarlo?", "An AVI RAW file exists in the working folder.\nCan I use this file?");
                    // Any answer but Yes deletes the old file, which forces the block below to
                    // regenerate it.
                    if (utility.QuestionBox(msg) != DialogResult.Yes)
                    {
                        Utility.DeleteFile(raw_avi_file, true);
                    }
                }
                // Everything in this block stages the recording into MAME and replays it; it runs
                // only when no raw AVI is available.
                if (!File.Exists(raw_avi_file))
                {
                    // COPIA FILE NVRAM e CFG
                    string nvram_path_origin = Path.Combine(input_path, "nvram");
                    // The nvram folder for the game is emptied and recreated before copying, so
                    // playback starts from the recording's saved memory and not from leftovers of
                    // a previous game session.
                    string nvram_path_destination = Path.Combine(mame_path, "nvram\\" + game_name);
                    // Clearing first matters: a file present in MAME but absent from the recording
                    // would otherwise survive and change the replay.
                    Utility.DeleteDirectory(nvram_path_destination, true);
                    Utility.CreateDirectory(nvram_path_destination);
                    // A recording without an nvram folder still gets an empty nvram directory.
                    if (Directory.Exists(nvram_path_origin)) { Utility.CopyDirectory(nvram_path_origin, nvram_path_destination, true); }
                    string cfg_file_origin = Path.Combine(input_path, game_name + ".cfg");
                    string cfg_file_destination = Path.Combine(mame_path, "cfg", game_name + ".cfg");
                    // Each of cfg, dif, hi, inp and inp.timecode follows the same pattern: delete
                    // MAME's copy, then copy the recording's file into MAME's cfg, diff, hi or inp
                    // subfolder under the same name.
                    Utility.DeleteFile(cfg_file_destination, true);
                    Utility.CopyFile(cfg_file_origin, cfg_file_destination, true);
                    string dif_file_origin = Path.Combine(input_path, game_name + ".dif");
                    string dif_file_destination = Path.Combine(mame_path, "diff", game_name + ".dif");
                    Utility.DeleteFile(dif_file_destination, true);
                    Utility.CopyFile(dif_file_origin, dif_file_destination, true);
                    string hi_file_origin = Path.Combine(input_path, game_name + ".hi");
                    string hi_file_destination = Path.Combine(mame_path, "hi", game_name + ".hi");
                    Utility.DeleteFile(hi_file_destination, true);
                    Utility.CopyFile(hi_file_origin, hi_file_destination, true);
                    string inp_file_origin = Path.Combine(input_path, game_name + ".inp");
                    string inp_file_destination = Path.Combine(mame_path, "inp", game_name + ".inp");
                    Utility.DeleteFile(inp_file_destination, true);
                    Utility.CopyFile(inp_file_origin, inp_file_destination, true);
                    string timecode_file_origin = Path.Combine(input_path, game_name + ".inp.timecode");
                    string timecode_file_destination = Path.Combine(mame_path, "inp", game_name + ".inp.timecode");
                    Utility.DeleteFile(timecode_file_destination, true);
                    Utility.CopyFile(timecode_file_origin, timecode_file_destination, true);

                    // CREA FILE AVI MAME (non compresso)
                    MameEmulator emulator = new MameEmulator(txtEseguibileMame.Text);
                    // Argument order: ROM paths, optional -joy1 joy (only when both the setup flag
                    // and the .info check are true), user options, configured conversion options,
                    // setup extras, -readconfig or -noreadconfig, the playback and aviwrite file
                    // names, the exit-after-playback switch, extra conversion options, and finally
                    // the game name as the system to run.
                    args = emulator.parameterRomPath(mame_path + "\\roms", txtPathRoms1.Text, txtPathRoms2.Text, txtPathRoms3.Text) +
                           (setup.patch_joy1 && patch_joy1_setting ? " -joy1 joy" : "") +
                           " " + txtOpzioniMame.Text + " " + config.mame_videosnaps.mame_convert_options + " " + setup.mame_extra +
                           (setup.read_config ? " -readconfig" : " -noreadconfig") + 
                           " -playback " + data.game_data.game_name + ".inp" +
                           " -aviwrite " + data.game_data.folder_name + ".raw.avi" +
                           emulator.parameterExitAfterPlayback() +
                           " " + txtOpzioniMameConv.Text + 
                           " " + data.game_data.game_name;
                    try
                    {
                        // The full command line is logged before starting so a failing run can be
                        // repeated by hand.
                        utility.log.Add("AVI-RAW creation command: " + txtEseguibileMame.Text + " " + args);
                        using Process process = new Process();
                        // The working directory is MAME's own folder, so the relative inp, cfg,
                        // nvram and snap folders resolve to the ones just populated.
                        process.StartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(txtEseguibileMame.Text);
                        process.StartInfo.UseShellExecute = false;
                        process.StartInfo.FileName = txtEseguibileMame.Text;
                        process.StartInfo.Arguments = args;
                        process.StartInfo.RedirectStandardError = true;
                        process.StartInfo.CreateNoWindow = true;
                        // Only stderr is redirected; its text becomes the error message when MAME
                        // exits with a non-zero code.
                        process.Start();
                        // A half-second pause follows the start before reading begins.
                        System.Threading.Thread.Sleep(500);
                        // Reading stderr to the end before WaitForExit avoids a hang when MAME
                        // fills the redirected pipe and waits for it to be drained.
                        string output = process.StandardError.ReadToEnd().Trim();
                        process.WaitForExit();
                        // A non-zero exit code is an error even if the AVI exists; with no stderr
                        // text the message falls back to the exit code.
                        if (process.ExitCode != 0)
                        {
                            // For example exit code 1 with empty stderr gives the message "EXIT
                            // CODE MAME 1".
                            if (output == "") {  output = "EXIT CODE MAME " + process.ExitCode; }
                            throw new System.Exception(output);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in starting or running MAME is rethrown with the full
                        // command and the inner message in the chosen language, keeping the
                        // original exception as inner.
                        throw new System.Exception(config.term("Errore durante l'avvio del MAME.\nComando: " + txtEseguibileMame.Text + " " + args + "\nMESSAGGIO: " + ex.Message, "Error loading MAME.\nCommand: " + txtEseguibileMame.Text + " " + args + "\nMESSAGE: " + ex.Message), ex);
                    }
                    // CONTROLLI
                    if (!File.Exists(mame_file_name)) { throw new System.Exception("File avi Mame non generato correttamente!"); }
                    // The target is deleted first so the move does not collide with a partial file
                    // from an earlier attempt.
                    Utility.DeleteFile(raw_avi_file, true);
                    // After the move, MAME's snap folder no longer holds the file, and the output
                    // folder holds the only raw copy.
                    Utility.MoveFile(mame_file_name, raw_avi_file, true);
                }
                // Checked again outside the block so the reuse path and the generate path both end
                // here with a raw AVI or an error.
                if (!File.Exists(raw_avi_file)) { throw new System.Exception(config.term("File avi Mame non generato correttamente!", "AVI raw Mame not generated!")); }


                // PERCORSO LIBRERIA
                string app_files_path = config.system.library_path;
                // avconv is expected inside the library folder whose presence was checked at the
                // start of the method.
                string lib = Path.Combine(app_files_path, "libav-11.3-win32", "bin", "avconv.exe");
                // videomp4 is the output base path without extension; every file below is named by
                // adding a suffix: .raw.avi, .raw.part1.avi, .raw.part2.avi, .xvid.log, .mp4,
                // .hd.mp4 or .avi.
                string videomp4 = Path.Combine(config.mame_videosnaps.output_path, data.game_data.folder_name);
                // Commands are collected first and run afterwards in list order, which matters for
                // the part files and for xvid's two passes.
                List<string> format_commands = new List<string>();
                // FORMAT HD/MP4/AVI
                string videofile = "";
                // TIMECODE
                if (data.timecode_file.DataIsValid())
                {
                    // With valid timecode data the raw video is cut into a gameplay part and an
                    // intro part, each with fades, and the final encode joins them; without it the
                    // whole raw AVI is encoded as is.
                    UtilityADB.TimeCodeFile.TimeCodeData tag_intro_start = data.timecode_file.TagIntroStart();
                    UtilityADB.TimeCodeFile.TimeCodeData tag_intro_stop = data.timecode_file.TagIntroStop();
                    UtilityADB.TimeCodeFile.TimeCodeData tag_gameplay_start = data.timecode_file.TagGameplayStart();
                    UtilityADB.TimeCodeFile.TimeCodeData tag_gameplay_stop = data.timecode_file.TagGameplayStop();
                    // PART1
                    args = "-y -i " + Utility.EscapeShellParameter(videomp4 + ".raw.avi", true) +
                           " -ss " + tag_gameplay_start.start + " -t " + tag_gameplay_stop.elapsed +
                           " -c:a copy -c:v rawvideo -vf fade=in:" + tag_gameplay_start.frame_start.ToString("0") + ":30,fade=out:" + (tag_gameplay_stop.frame_start - 20).ToString("0") + ":20 " + Utility.EscapeShellParameter(videomp4 + ".raw.part1.avi", true);
                    // Part one takes the gameplay segment: it seeks to the gameplay start, keeps
                    // its length, copies audio, keeps raw video and fades in over 30 frames and
                    // out over the last 20; for example a stop frame_start of 1800 fades out from
                    // frame 1780 to 1800.
                    format_commands.Add(args);
                    // PART2
                    args = "-y -i " + Utility.EscapeShellParameter(videomp4 + ".raw.avi", true) +
                           " -ss " + tag_intro_start.start + " -t " + tag_intro_stop.elapsed +
                           " -c:a copy -c:v rawvideo -vf fade=in:" + tag_intro_start.frame_start.ToString("0") + ":30,fade=out:" + (tag_intro_stop.frame_start - 5).ToString("0") + ":5 " + Utility.EscapeShellParameter(videomp4 + ".raw.part2.avi", true);
                    // Part two takes the intro segment the same way but fades out over only 5
                    // frames; part one still comes first in the joined video, so the gameplay
                    // plays before the intro.
                    format_commands.Add(args);

                    // Only one of the three output branches matches data.output_type, and
                    // videofile is set by whichever one runs; it is the file later copied to
                    // output_file_name.
                    if (data.output_type == UtilityADB.VideoConversion.OutputType.mp4)
                    {
                        // MP4
                        videofile = videomp4 + ".mp4";
                        // The concat input lists part1 then part2 in a single escaped argument
                        // separated by a pipe; the encode uses x264 with MP3 audio at 192k and a
                        // 29.97 output frame rate, adding the setup's video filter, audio filter
                        // and aspect only when they are not empty.
                        args = "-y -i concat:" + Utility.EscapeShellParameter(videomp4 + ".raw.part1.avi|" + videomp4 + ".raw.part2.avi", true) +
                                " -c:v libx264 -preset veryslow -q 1 -global_quality 1 -pix_fmt yuv444p " +
                                (setup.video_filter != "" ? "-vf " + setup.video_filter + " " : "") +
                                "-strict experimental -c:a libmp3lame -b:a 192k " +
                                (setup.audio_filter != "" ? "-af " + setup.audio_filter + " " : "") +
                                (setup.aspect_ratio != "" ? "-aspect " + setup.aspect_ratio + " " : "") +
                                "-r 29.97 -metadata title=" + Utility.EscapeShellParameter(m_title, true) + " -metadata artist=" + Utility.EscapeShellParameter(m_artist, true) +
                                " -metadata genre=" + Utility.EscapeShellParameter(m_genre, true) + " -metadata comment=" + Utility.EscapeShellParameter(m_comment.Replace("\n", "\\n"), true) + "  " + Utility.EscapeShellParameter(videofile, true);
                        format_commands.Add(args);
                    }

                    // HD output uses the same encode as MP4 with a scale filter appended after any
                    // setup video filter, and a .hd.mp4 suffix.
                    if (data.output_type == UtilityADB.VideoConversion.OutputType.mp4_hd)
                    {
                        // MP4 (HD)
                        videofile = videomp4 + ".hd.mp4";
                        // scale=trunc(oh*a/4)*4:1080 sets height 1080 and width to height times
                        // input aspect, rounded down to a multiple of 4; at 4:3 that is 1440, at
                        // 5:4 1350 becomes 1348.
                        args = "-y -i concat:" + Utility.EscapeShellParameter(videomp4 + ".raw.part1.avi|" + videomp4 + ".raw.part2.avi", true) +
                                " -c:v libx264 -preset veryslow -q 1 -global_quality 1 -pix_fmt yuv444p " +
                                (setup.video_filter != "" ? "-vf " + setup.video_filter + ",scale=trunc(oh*a/4)*4:1080 " : "-vf scale=trunc(oh*a/4)*4:1080 ") +
                                "-strict experimental -c:a libmp3lame -b:a 192k " +
                                (setup.audio_filter != "" ? "-af " + setup.audio_filter + " " : "") +
                                (setup.aspect_ratio != "" ? "-aspect " + setup.aspect_ratio + " " : "") +
                                "-r 29.97 -metadata title=" + Utility.EscapeShellParameter(m_title, true) + " -metadata artist=" + Utility.EscapeShellParameter(m_artist, true) +
                                " -metadata genre=" + Utility.EscapeShellParameter(m_genre, true) + " -metadata comment=" + Utility.EscapeShellParameter(m_comment.Replace("\n", "\\n"), true) + "  " + Utility.EscapeShellParameter(videofile, true);
                        format_commands.Add(args);
                    }

                    // Xvid output needs two commands: pass 1 writes statistics to the .xvid.log
                    // file and pass 2 reads them to hit the 1400k video bitrate.
                    if (data.output_type == UtilityADB.VideoConversion.OutputType.avi)
                    {
                        // AVI xvid
                        videofile = videomp4 + ".avi";
                        // Metadata newlines are replaced with a literal backslash-n so each
                        // metadata value stays a single argument on the command line.
                        args = "-y -i concat:" + Utility.EscapeShellParameter(videomp4 + ".raw.part1.avi|" + videomp4 + ".raw.part2.avi", true) +
                            " -c:v libxvid -b:v 1400k -pass 1 -passlogfile " + Utility.EscapeShellParameter(videomp4 + ".xvid.log", true) +
                            " " + (setup.video_filter != "" ? "-vf " + setup.video_filter + " " : "") +
                            "-strict experimental -c:a libmp3lame -b:a 192k " +
                            (setup.audio_filter != "" ? "-af " + setup.audio_filter + " " : "") +
                            (setup.aspect_ratio != "" ? "-aspect " + setup.aspect_ratio + " " : "") +
                            "-r 29.97 -metadata title=" + Utility.EscapeShellParameter(m_title, true) + " -metadata artist=" + Utility.EscapeShellParameter(m_artist, true) +
                            " -metadata genre=" + Utility.EscapeShellParameter(m_genre, true) + " -metadata comment=" + Utility.EscapeShellParameter(m_comment.Replace("\n", "\\n"), true) + "  " + Utility.EscapeShellParameter(videofile, true);
                        format_commands.Add(args);
                        // Pass 2 must come after pass 1 in format_commands because it reads the
                        // same passlogfile; it writes the final .avi over pass 1's output.
                        args = "-y -i concat:" + Utility.EscapeShellParameter(videomp4 + ".raw.part1.avi|" + videomp4 + ".raw.part2.avi", true) +
                            " -c:v libxvid -b:v 1400k -pass 2 -passlogfile " + Utility.EscapeShellParameter(videomp4 + ".xvid.log", true) +
                            " " + (setup.video_filter != "" ? "-vf " + setup.video_filter + " " : "") +
                            "-strict experimental -c:a libmp3lame -b:a 192k " +
                            (setup.audio_filter != "" ? "-af " + setup.audio_filter + " " : "") +
                            (setup.aspect_ratio != "" ? "-aspect " + setup.aspect_ratio + " " : "") +
                            "-r 29.97 -metadata title=" + Utility.EscapeShellParameter(m_title, true) + " -metadata artist=" + Utility.EscapeShellParameter(m_artist, true) +
                            " -metadata genre=" + Utility.EscapeShellParameter(m_genre, true) + " -metadata comment=" + Utility.EscapeShellParameter(m_comment.Replace("\n", "\\n"), true) + "  " + Utility.EscapeShellParameter(videofile, true);
                        // Both passes use the same filters, aspect and metadata, so only the pass
                        // number differs between the two commands.
                        format_commands.Add(args);
                    }

                }
                else
                {
                    // MP4
                    if (data.output_type == UtilityADB.VideoConversion.OutputType.mp4)
                    {
                        // MP4
                        videofile = videomp4 + ".mp4";
                        // Without timecodes the single raw AVI is the input and no part files are
                        // created; the encode settings match the timecode MP4 branch.
                        args = "-y -i " + Utility.EscapeShellParameter(videomp4 + ".raw.avi", true) +
                                " -c:v libx264 -preset veryslow -q 1 -global_quality 1 -pix_fmt yuv444p " +
                                (setup.video_filter != "" ? "-vf " + setup.video_filter + " " : "") +
                                "-strict experimental -c:a libmp3lame -b:a 192k " +
                                (setup.audio_filter != "" ? "-af " + setup.audio_filter + " " : "") +
                                (setup.aspect_ratio != "" ? "-aspect " + setup.aspect_ratio + " " : "") +
                                "-r 29.97 -metadata title=" + Utility.EscapeShellParameter(m_title, true) + " -metadata artist=" + Utility.EscapeShellParameter(m_artist, true) +
                                " -metadata genre=" + Utility.EscapeShellParameter(m_genre, true) + " -metadata comment=" + Utility.EscapeShellParameter(m_comment.Replace("\n", "\\n"), true) + "  " + Utility.EscapeShellParameter(videofile, true);
                        format_commands.Add(args);
                    }
                    if (data.output_type == UtilityADB.VideoConversion.OutputType.mp4_hd)
                    {
                        // MP4 (HD)
                        videofile = videomp4 + ".hd.mp4";
                        // Same HD scaling as the timecode branch, applied to the whole raw AVI.
                        args = "-y -i " + Utility.EscapeShellParameter(videomp4 + ".raw.avi", true) +
                                " -c:v libx264 -preset veryslow -q 1 -global_quality 1 -pix_fmt yuv444p " +
                                (setup.video_filter != "" ? "-vf " + setup.video_filter + ",scale=trunc(oh*a/4)*4:1080 " : "-vf scale=trunc(oh*a/4)*4:1080 ") +
                                "-strict experimental -c:a libmp3lame -b:a 192k " +
                                (setup.audio_filter != "" ? "-af " + setup.audio_filter + " " : "") +
                                (setup.aspect_ratio != "" ? "-aspect " + setup.aspect_ratio + " " : "") +
                                "-r 29.97 -metadata title=" + Utility.EscapeShellParameter(m_title, true) + " -metadata artist=" + Utility.EscapeShellParameter(m_artist, true) +
                                " -metadata genre=" + Utility.EscapeShellParameter(m_genre, true) + " -metadata comment=" + Utility.EscapeShellParameter(m_comment.Replace("\n", "\\n"), true) + "  " + Utility.EscapeShellParameter(videofile, true);
                        format_commands.Add(args);
                    }

                    // The two-pass xvid sequence again, reading the whole raw AVI instead of the
                    // joined parts.
                    if (data.output_type == UtilityADB.VideoConversion.OutputType.avi)
                    {
                        // AVI xvid
                        videofile = videomp4 + ".avi";
                        // The -pass 1 and -pass 2 commands both name videofile as output; the
                        // .xvid.log file links them.
                        args = "-y -i " + Utility.EscapeShellParameter(videomp4 + ".raw.avi", true) +
                            " -c:v libxvid -b:v 1400k -pass 1 -passlogfile " + Utility.EscapeShellParameter(videomp4 + ".xvid.log", true) +
                            " " + (setup.video_filter != "" ? "-vf " + setup.video_filter + " " : "") +
                            "-strict experimental -c:a libmp3lame -b:a 192k " +
                            (setup.audio_filter != "" ? "-af " + setup.audio_filter + " " : "") +
                            (setup.aspect_ratio != "" ? "-aspect " + setup.aspect_ratio + " " : "") +
                            "-r 29.97 -metadata title=" + Utility.EscapeShellParameter(m_title, true) + " -metadata artist=" + Utility.EscapeShellParameter(m_artist, true) +
                            " -metadata genre=" + Utility.EscapeShellParameter(m_genre, true) + " -metadata comment=" + Utility.EscapeShellParameter(m_comment.Replace("\n", "\\n"), true) + "  " + Utility.EscapeShellParameter(videofile, true);
                        format_commands.Add(args);
                        // Pass 2 repeats pass 1 with only the pass number changed.
                        args = "-y -i " + Utility.EscapeShellParameter(videomp4 + ".raw.avi", true) +
                            " -c:v libxvid -b:v 1400k -pass 2 -passlogfile " + Utility.EscapeShellParameter(videomp4 + ".xvid.log", true) +
                            " " + (setup.video_filter != "" ? "-vf " + setup.video_filter + " " : "") +
                            "-strict experimental -c:a libmp3lame -b:a 192k " +
                            (setup.audio_filter != "" ? "-af " + setup.audio_filter + " " : "") +
                            (setup.aspect_ratio != "" ? "-aspect " + setup.aspect_ratio + " " : "") +
                            "-r 29.97 -metadata title=" + Utility.EscapeShellParameter(m_title, true) + " -metadata artist=" + Utility.EscapeShellParameter(m_artist, true) +
                            " -metadata genre=" + Utility.EscapeShellParameter(m_genre, true) + " -metadata comment=" + Utility.EscapeShellParameter(m_comment.Replace("\n", "\\n"), true) + "  " + Utility.EscapeShellParameter(videofile, true);
                        format_commands.Add(args);
                    }

                }
                // CONVERSIONE
                foreach (string command in format_commands)
                {
                    // Each command is logged with the avconv path before it runs, in list order;
                    // the first failure stops the rest.
                    utility.log.Add("Conversion command: " + lib + " " + command);
                    using Process avconv = new Process();
                    // avconv runs from its own bin folder, while every file argument above is a
                    // full escaped path, so the working directory does not affect the inputs.
                    avconv.StartInfo.WorkingDirectory = Path.GetDirectoryName(lib);
                    avconv.StartInfo.UseShellExecute = false;
                    avconv.StartInfo.FileName = lib;
                    avconv.StartInfo.Arguments = command;
                    avconv.StartInfo.RedirectStandardOutput = false;
                    // avconv reports progress on stderr; only that stream is redirected so it can
                    // be shown line by line.
                    avconv.StartInfo.RedirectStandardError = true;
                    avconv.StartInfo.CreateNoWindow = true;
                    try
                    {
                        avconv.Start();
                        // The loop below reads stderr one line at a time and shows each line with
                        // a clock time in the label, calling DoEvents so the form keeps repainting
                        // while it waits.
                        System.Threading.Thread.Sleep(500);
                        string st = "";
                        // Lines are read until the process reports it has exited; empty or null
                        // lines are not shown.
                        do
                        {
                            System.Windows.Forms.Application.DoEvents();
                            // ReadLine blocks until avconv writes a line or closes the stream.
                            st = avconv.StandardError.ReadLine();
                            if (st != null && st != "")
                            {
                                lblLogConversione.Text = "[" + DateTime.Now.ToString("HH:mm:ss") + "] " + st;
                                System.Windows.Forms.Application.DoEvents();
                            }
                        } while (!avconv.HasExited);
                        // WaitForExit makes sure the exit code is available before it is checked.
                        avconv.WaitForExit();
                        // A non-zero exit code stops the whole conversion; later commands in the
                        // list are not run.
                        if (avconv.ExitCode != 0)
                        {

                            throw new System.Exception("EXIT CODE " + avconv.ExitCode);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Start failures and exit-code failures are both reported with the same
                        // conversion message in the chosen language.
                        throw new System.Exception(config.term("Errore durante la conversione.\nMESSAGGIO: " + ex.Message, "Error during GAMEPLAY part conversion.\nMESSAGE: " + ex.Message));
                    }
                }
                // When the caller asked for a specific output name, the final videofile is copied
                // there after any existing file with that name is deleted; the file in the output
                // folder stays.
                if (data.output_file_name != "")
                {
                    Utility.DeleteFile(data.output_file_name, true);
                    Utility.CopyFile(videofile, data.output_file_name, true);
                }
                // On success the cursor and label are reset before returning true.
                MouseDefault();
                lblLogConversione.Text = "";
                lblLogConversione.Hide();
                System.Windows.Forms.Application.DoEvents();
                utility.log.Add("END CONVERSION - " + data.game_data.folder_name);

                return true;
            }
            catch (Exception ex)
            {
                // On failure the cursor is reset and the exception is logged with the folder name
                // before being rethrown to the caller.
                MouseDefault();
                utility.log.Add("CONVERSION ERROR - " + data.game_data.folder_name, ex);
                // The exception is rethrown so the caller decides how to show it.
                throw ex;
            }
        }

        /// <summary>
        /// Books every selected game that has valid row data, using the entity currently selected
        /// on the form.
        /// </summary>
        private void cmdStatoPrenota_Click(object sender, EventArgs e)
        {
            try
            {
                // Each selected row is handled in turn; an exception stops the remaining rows and
                // is shown once.
                foreach (ListViewItem row in lvwGames.SelectedItems)
                {
                    lvwGamesData record = row.Tag as lvwGamesData;
                    // Rows whose Tag is not lvwGamesData, or whose data is not ok, are skipped.
                    if (record != null && record.ok)
                    {
                        PrenotaGioco(record.game_name, selectedEntity);
                    }
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
            // The list is reloaded after the loop, even when an error was shown, so it reflects
            // what the server accepted.
            MostraGiochi(true);
        }

        /// <summary>
        /// Returns the new booking id from the server, or 0 when no booking was made: empty entity,
        /// an entity that needs no booking, a blocked game, a declined confirmation or a failed
        /// request.
        /// </summary>
        public int PrenotaGioco(string game_name, string entity)
        {
            bool gioco_gia_realizzato = false;
            bool prenotazione_impedita = false;
            // An empty entity returns 0 before any server call.
            if (entity == "") return 0;
            // Entities that need no booking return 0 without contacting the server.
            if (!lvwGamesData.RichiedePrenotazione(entity)) return 0;

            // The current server record decides the path: none or own booking goes straight to
            // booking, a published video asks first, and some states block.
            lvwGamesData record = ControllaSeVideoPresente(game_name, entity);
            if (record != null)
            {
                // The checks run in order, so a STATO_OK record is never blocked even if another
                // user made it.
                if (record.status == Costanti.VideoSnaps_Stato.STATO_OK)
                {
                    // Il gioco ha già un video con stato, e può essere ripreso! 
                    gioco_gia_realizzato = true;
                }
                else if (record.status == Costanti.VideoSnaps_Stato.STATO_DA_CONVERTIRE)
                {
                    // Il gioco è segnato come non compatibile, e impedisco la prenotazione!
                    prenotazione_impedita = true;
                }
                else if ((record.author != cboUserName.Text) &&
                         ((record.status == Costanti.VideoSnaps_Stato.STATO_IN_CORSO) ||
                          (record.status == Costanti.VideoSnaps_Stato.STATO_PRENOTATO)))
                {
                    // Il gioco è stato prenotato da un altro utente, e impedisco la prenotazione!
                    prenotazione_impedita = true;
                }

            }

            // record is never null here because the blocking flag is only set inside the record
            // check above.
            if (prenotazione_impedita)
            {
                string data_partita = "";
                // The date part of the message is added only when the record has a gameplay date.
                if (record.date_gameplay != "") { data_partita = Format.Date(record.date_gameplay); }
                string msg = config.term("Il gioco " + game_name + " è stato prenotato da " + (record.author) + (data_partita != "" ? " in data " + data_partita : ""),
                    "The game " + game_name + " is already reserved by " + (record.author) + (data_partita != "" ? " on date " + data_partita : ""));
                // Mostro l'errore se ci sono problemi
                utility.ShowWarning(msg);
                return 0;
            }

            // For a game that already has a published video, booking continues only if the user
            // answers Yes.
            if (gioco_gia_realizzato)
            {
                string data_partita = "";
                if (record.date_gameplay != "") { data_partita = Format.Date(record.date_gameplay); }
                string msg = config.term("Il gioco " + game_name + " ha già un video pubblicato" + (record.author != cboUserName.Text ? " da " + record.author : "") + (data_partita != "" ? " il " + data_partita : "") +
                                         "\nVuoi prenotarlo per fare un altro video?"
                                        ,"The game " + game_name + " has been already done" + (record.author != cboUserName.Text ? " by " + record.author : "") + (data_partita != "" ? " on date " + data_partita : "") +
                                         "\nWould you make a better gameplay?");
                // Any answer other than Yes returns 0 and nothing is sent to the server.
                if (utility.QuestionBox(msg) != DialogResult.Yes)
                {
                    return 0;
                }
            }

            // Imposto la prenotazione
            int videosnaps_id = 0;
            // Booking sends status prenotato with id 0 for a new record; administrators send the
            // date picked in dtpToday, others send today, both as yyyyMMdd.
            string url = config.url("/service_mame.php?ajax=videosnaps_manage" +
                                "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                                "&status=prenotato" +
                                "&id=0" +
                                "&game_name=" + Utility.EscapeUrlParameter(game_name) +
                                "&author=" + Utility.EscapeUrlParameter(cboUserName.Text) +
                                (data.user.is_administrator ? "&date=" + Utility.EscapeUrlParameter(dtpToday.Value.ToString("yyyy-MM-dd").Replace("-", "")) : "&date=" + Utility.EscapeUrlParameter(DateTime.Now.ToString("yyyy-MM-dd").Replace("-", ""))) +
                                "&entity=" + Utility.EscapeUrlParameter(entity));

            // The request uses the shared browser session.
            UtilityADB.Request response = utility.adb.request(url, browser, true);
            if (response.ok)
            {
                // The id is read from the response with 0 as fallback, so a successful answer
                // without an id also counts as no booking.
                videosnaps_id = response.getInt32("videosnaps_id", 0);
            }
            // Callers treat 0 as "not booked"; cmdStatoNota skips the note in that case.
            return videosnaps_id;
        }
        /// <summary>
        /// Queries the server with status verifica and returns the game's current record, or null
        /// when the request fails or the answer has no videosnaps node.
        /// </summary>
        public lvwGamesData ControllaSeVideoPresente(string game_name, string entity)
        {
            lvwGamesData record = null;
            // The current user name is sent as author along with game and entity.
            string url = config.url("/service_mame.php?ajax=videosnaps_manage" +
                                "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                                "&status=verifica" +
                                "&id=0" +
                                "&game_name=" + Utility.EscapeUrlParameter(game_name) +
                                "&author=" + Utility.EscapeUrlParameter(cboUserName.Text) +
                                "&entity=" + Utility.EscapeUrlParameter(entity));
            UtilityADB.Request response = utility.adb.request(url, browser, true);

            if (response.ok)
            {
                // Only the first videosnaps node is read; its presence alone means a record
                // exists.
                XmlNode node = response.getNode("videosnaps");
                if (node != null)
                {
                    record = new lvwGamesData();
                    // The id comes from an attribute of the node, the other fields from its child
                    // elements, each with a default of 0 or an empty string when missing.
                    record.videosnaps_id = response.attrInt32(node, "id", 0);
                    record.author = response.nodeString(node, "author", "");
                    record.date_gameplay = response.nodeString(node, "date_gameplay", "");
                    record.status = response.nodeInt32(node, "status", 0);
                    record.note = response.nodeString(node, "note", "");
                }
            }
            // A null return tells PrenotaGioco that nothing blocks the booking.
            return record;
        }
        /// <summary>
        /// Releases a booking with status libero; returns true only when the server answers ok. No
        /// entity is sent, only the id and the game name.
        /// </summary>
        public bool LiberaGioco(int videosnaps_id, string game_name)
        {
            bool ris = false;
            // The id identifies which booking record to release; the current user name is sent as
            // author.
            string url = config.url("/service_mame.php?ajax=videosnaps_manage"+
                                "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token)+
                                "&status=libero"+
                                "&id=" + videosnaps_id.ToString() +
                                "&game_name=" + Utility.EscapeUrlParameter(game_name) +
                                "&author=" + Utility.EscapeUrlParameter(cboUserName.Text));
            UtilityADB.Request response = utility.adb.request(url, browser, true);
            if (response.ok)
            {
                ris = true;
            }
            return ris;
        }
        /// <summary>
        /// Stores a note on an existing booking record with status note; returns whether the server
        /// answered ok.
        /// </summary>
        public bool AggiungiNotaGioco(int videosnaps_id, string game_name, string note)
        {
            bool ris = false;
            string url = config.url("/service_mame.php?ajax=videosnaps_manage" +
                                "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                                "&status=note" +
                                "&id=" + videosnaps_id.ToString() +
                                "&game_name=" + Utility.EscapeUrlParameter(game_name) +
                                "&note=" + Utility.EscapeUrlParameter(note) +
                                "&author=" + Utility.EscapeUrlParameter(cboUserName.Text));
            UtilityADB.Request response = utility.adb.request(url, browser, true);
            if (response.ok)
            {
                ris = true;
            }
            return ris;
        }
        /// <summary>
        /// Marks a record as failed with status errore and a note; returns whether the server
        /// answered ok.
        /// </summary>
        public bool ErroreGioco(int videosnaps_id, string game_name, string note)
        {
            bool ris = false;
            string url = config.url("/service_mame.php?ajax=videosnaps_manage" +
                                "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                                "&status=errore" +
                                "&id=" + videosnaps_id.ToString() +
                                "&game_name=" + Utility.EscapeUrlParameter(game_name) +
                                "&note=" + Utility.EscapeUrlParameter(note) +
                                "&author=" + Utility.EscapeUrlParameter(cboUserName.Text));
            UtilityADB.Request response = utility.adb.request(url, browser, true);
            if (response.ok)
            {
                ris = true;
            }
            return ris;
        }
        /// <summary>
        /// Marks a record as done with status ok; the author is passed in by the caller rather than
        /// taken from cboUserName, and only administrators send a date from dtpToday.
        /// </summary>
        public bool CompletaGioco(int videosnaps_id, string game_name, string autore, string note)
        {
            bool ris = false;
            // The date parameter is left out entirely for non-administrators.
            string url = config.url("/service_mame.php?ajax=videosnaps_manage" +
                                "&login_token=" + Utility.EscapeUrlParameter(config.website.login_token) +
                                "&status=ok" +
                                "&id=" + videosnaps_id.ToString() +
                                "&game_name=" + Utility.EscapeUrlParameter(game_name) +
                                (data.user.is_administrator ? "&date=" + Utility.EscapeUrlParameter(dtpToday.Value.ToString("yyyy-MM-dd").Replace("-", "")) : "") +
                                "&note=" + Utility.EscapeUrlParameter(note) +
                                "&author=" + Utility.EscapeUrlParameter(autore));
            UtilityADB.Request response = utility.adb.request(url, browser, true);
            if (response.ok)
            {
                ris = true;
            }
            return ris;
        }
        /// <summary>
        /// Releases each selected game that is booked, or any selected game when the user is an
        /// administrator, after checking for unsent local recordings.
        /// </summary>
        private void cmdStatoLibero_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem row in lvwGames.SelectedItems)
                {
                    lvwGamesData record = row.Tag as lvwGamesData;
                    // Rows without valid data are skipped.
                    if (record != null && record.ok)
                    {
                        // Ricordo che l'OK serve per l'amministratore.... lo so può andare su tutto! lol!
                        if (record.status == Costanti.VideoSnaps_Stato.STATO_PRENOTATO || data.user.is_administrator)
                        {
                            /* Prima di liberare controllo che non ci sia qualcosa nella directory... */
                            List<string> files = (from x in Directory.GetDirectories(config.mame_videosnaps.input_path, record.game_name + "." + record.entity + ".*", System.IO.SearchOption.TopDirectoryOnly)
                                                 select Path.GetFileName(x).ToLower() into folder_name
                                                 orderby folder_name
                                                 select folder_name).ToList<string>();
                            // Local recording folders are named game.entity.something under the
                            // input path; their names are read lower-cased and sorted.
                            if (files.Count > 0)
                            {
                                string msg = config.term("Il gioco " + record.game_title + " [" + record.game_name + "]\nha una o più partite non ancora spedite al server.\nConfermi la cancellazione di queste partite?",
                                                         "The game " + record.game_title + " [" + record.game_name + "]\nhas one or more gameplay not yet sent to server.\nConfirm deletion of these files?");
                                // Declining keeps both the local folders and the server booking
                                // for this row and moves on to the next selected row.
                                if (utility.QuestionBox(msg) != DialogResult.Yes)
                                {
                                    // continue skips LiberaGioco, so a declined row is never
                                    // released.
                                    continue;
                                }
                                // Each found folder is deleted recursively, then the queue is
                                // reloaded so it no longer lists the deleted recordings.
                                foreach (string x in files) { Utility.DeleteDirectory(Path.Combine(config.mame_videosnaps.input_path, x), true); }
                                // Ricarico la coda!
                                CaricaCoda();
                            }
                            // The release call's result is not checked; the list refresh at the
                            // end shows the server's state.
                            LiberaGioco(record.videosnaps_id, record.game_name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
            // The list is reloaded after all rows, even after an error.
            MostraGiochi(true);
        }

        /// <summary>
        /// Edits the note of each selected game, booking it first when it has no server record yet.
        /// </summary>
        private void cmdStatoNota_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem row in lvwGames.SelectedItems)
                {
                    lvwGamesData record = row.Tag as lvwGamesData;
                    if (record != null && record.ok)
                    {
                        // The note can be edited for a game with no record yet, for the user's own
                        // record, or by an administrator for any record.
                        if (record.videosnaps_id == 0 || record.author == cboUserName.Text || data.user.is_administrator)
                        {
                            // In modalità "any_select" se è la prima volta che aggiungo una nota devo obbligatoriamente creare 
                            // anche il record sul database del server è diventato il propietario della registrazione e non voglio pagare un'altra persona 
                            // a fine mese!
                            if (record.videosnaps_id == 0)
                            {
                                // Registro la prenotazione
                                record.videosnaps_id = PrenotaGioco(record.game_name, record.entity);
                                // Without a booking there is no record to take the note.
                                if (record.videosnaps_id == 0) continue;
                                // Madifico l'autore
                                record.author =	cboUserName.Text;
                            }

                            // The dialog is prefilled with the current note; the new text is sent
                            // only if the user confirms with OK.
                            frmNoteGioco frmNote = new frmNoteGioco();
                            frmNote.Imposta(config.term("Inserisci o modifica le note per il gioco " + record.game_name + ":",
                                                  "Add or change notes for game " + record.game_name + ":"), record.note);
                            // frmNote.Risultato holds the edited note text returned by the dialog.
                            if (frmNote.ShowDialog(this) == DialogResult.OK)
                            {
                                AggiungiNotaGioco(record.videosnaps_id, record.game_name, frmNote.Risultato);
                            }
                            // The dialog is disposed after each row because a new one is created
                            // per row.
                            frmNote.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                utility.ShowError(ex);
            }
            // The list is reloaded after all rows, including any new bookings made above.
            MostraGiochi(true);

        }
    }
}
