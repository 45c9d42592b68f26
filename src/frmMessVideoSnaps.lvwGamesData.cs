/*
 * Holds one listview row's game data as public fields. It derives a combined key, two flags that
 * depend on entity, and a validity check. Each flag wraps a static helper, so a bare entity string
 * can be tested without an instance.
 */
using Microsoft.Win32;
using System.Runtime.Remoting.Channels;
using System.Web;
using System.Windows.Forms;

namespace IxviVan
{
	public partial class frmMessVideoSnaps : Form
	{

		// -----------------------
		// games data for listview
		// -----------------------
		/// <summary>
		/// Row data attached to each lvwGames item through Tag. Every handler skips rows whose Tag is
		/// not this type or whose ok is false.
		/// </summary>
		public class lvwGamesData
		{
			public int videosnaps_id;
			public string entity = "";
			public string game_list = "";
			public string game_name = "";
			public string game_title = "";
			public string cloneof = "";
			public bool multi_screen = false;
			public int emulator_to = 0;
			public string date_gameplay = "";
			public int status = 1;
			public string author = "";
			public string autori = "";
			public string date_play = "";
			public string note = "";
			public string video_youtube = "";
			public string video_mp4 = "";

			/// <summary>
			/// Joins game_list and game_name with a hyphen; for example, "mame" and "pacman" give
			/// "mame-pacman".
			/// </summary>
			public string key
			{
				get
				{
					return this.game_list + "-" + this.game_name;
				}
			}

			public bool richiede_prenotazione
			{
				get
				{
					return RichiedePrenotazione(this.entity);
				}
			}
			/// <summary>
			/// Returns true only for entity "shortplay" or "shortplay_ms"; an empty string and
			/// every other value give false.
			/// </summary>
			public static bool RichiedePrenotazione(string entity)
			{
				if (entity == "")
				{
					return false;
				}
				if (entity == "shortplay" || entity == "shortplay_ms" )
				{
					return true;
				}
				return false;
			}

			public bool richiede_timecode
			{
				get
				{
					return RichiedeTimecode(this.entity);
				}
			}
			/// <summary>
			/// Matches the same two entity values as RichiedePrenotazione, so both flags always
			/// agree for a given entity.
			/// </summary>
			public static bool RichiedeTimecode(string entity)
			{
				if (entity == "")
				{
					return false;
				}
				if (entity == "shortplay" || entity == "shortplay_ms" )
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Returns false when game_list, game_name or entity is empty; no other field is
			/// checked.
			/// </summary>
			public bool ok
			{
				get
				{
					if (this.game_list == "" || this.game_name == "" || this.entity == "")
					{
						return false;
					}
					return true;
				}
			}

		}
	}

}
