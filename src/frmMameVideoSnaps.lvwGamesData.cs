/*
 * Holds one record of game and video fields, with checks that derive whether richiede_prenotazione
 * and richiede_timecode apply from entity, and whether the record is complete.
 */
using System.Windows.Forms;

namespace IxviVan
{
	public partial class frmMameVideoSnaps : Form
	{
		#region lvwGamesData

		public class lvwGamesData
		{
			public int videosnaps_id = 0;
			public bool multi_screen = false;
			public int emulator_to = 0;

			public bool richiede_prenotazione
			{
				get => RichiedePrenotazione(entity);
			}

			/// <summary>
			/// Only "shortplay" and "shortplay_ms" give true, compared case-sensitively; empty,
			/// null or any other value gives false.
			/// </summary>
			public static bool RichiedePrenotazione(string entity)
			{
				if (entity == "") { return false; }
				if (entity == "shortplay") { return true; }
				if (entity == "shortplay_ms") { return true; }
				return false;
			}

			public bool richiede_timecode
			{
				get => RichiedeTimecode(entity);
			}

			/// <summary>
			/// Uses the same two-value test as RichiedePrenotazione, so both properties always
			/// agree.
			/// </summary>
			public static bool RichiedeTimecode(string entity)
			{
				if (entity == "") { return false; }
				if (entity == "shortplay") { return true; }
				if (entity == "shortplay_ms") { return true; }
				return false;
			}

			/// <summary>
			/// False whenever game_name or entity is still at its "" default.
			/// </summary>
			public bool ok
			{
				get
				{
					if (game_name == "" || entity == "")
					{
						return false;
					}
					return true;
				}
			}

			public string entity = "";
			public string game_name = "";
			public string game_title = "";
			public string cloneof = "";
			public string date_gameplay = "";
			public int status = 1;
			public string author = "";
			public string note = "";
			public string video_youtube = "";
			public string video_mp4 = "";
		}

		#endregion lvwGamesData
	}
}
