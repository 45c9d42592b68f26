/*
 * Holds the data the application fetches from its website and turns it into WinForms combo box
 * contents. The constructor stores the config, utility and browser, then calls reload. When
 * online, reload makes one request to the global parameters service and copies the XML into setup,
 * several config options, the MAME and MESS release lists, the videosnaps author list and the
 * avconv library record, then empties the MAME game cache. MESS systems, software lists and
 * compatibilities come from a second service through reload_mess_data, which runs on the first
 * read of any of the three MESS properties. Both loaders hold the same lock. The CaricaComboBox
 * methods wrap these lists in display objects, sort them, add leading special rows and choose the
 * selected item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using IxviVan.Extensions;


namespace IxviVan
{
	public class ApplicationData
	{
		/// <summary>
		/// The two user-list loaders use this value to pick the MAME or MESS service path; any
		/// other value makes them return without touching the combo.
		/// </summary>
		public enum TIPO_EMULATORE
		{
			MAME = 1,
			MESS = 2,
		}

		public ApplicationConfig config;
		public Utility utility;
		public WebBrowser browser;
		public Log log;
		/// <summary>
		/// Nothing in this class assigns user, so it keeps its default with null strings, and
		/// is_logged stays false until it is assigned.
		/// </summary>
		public USER user;
		/// <summary>
		/// setup is a struct held in a field, so reload writes its members in place, while a caller
		/// that reads setup receives a copy.
		/// </summary>
		public SETUP setup;

		public VIDEOSNAPS videosnaps;

		/// <summary>
		/// Each online reload replaces these lists with new instances, so a reference taken earlier
		/// keeps the old releases.
		/// </summary>
		public List<EMULATORE> emulatori_mame = new List<EMULATORE>();
		public List<EMULATORE> emulatori_mess = new List<EMULATORE>();

		/// <summary>
		/// The end of every successful online reload empties this cache; nothing in this class adds
		/// to it.
		/// </summary>
		public List<GIOCO_MAME> cache_giochi_mame = new List<GIOCO_MAME>();

		/// <summary>
		/// A null here means not loaded yet; reload_mess_data fills all three fields in the same
		/// call.
		/// </summary>
		private List<SISTEMA_MESS> _sistemi_mess = null;
		private List<SOFTWARE_LIST_MESS> _softwarelist_mess = null;
		private List<string> _compatibility_mess = null;

		public List<SISTEMA_MESS> sistemi_mess
		{
			get
			{
				// The first read of any of the three MESS properties fetches all three lists, so
				// the other two getters then skip the request. If the request fails, the exception
				// reaches the caller before any field is assigned, so the field stays null and the
				// next read tries again.
				if (_sistemi_mess == null) { reload_mess_data(); }
				return _sistemi_mess;
			}
		}

		public List<SOFTWARE_LIST_MESS> softwarelist_mess
		{
			get
			{
				if (_softwarelist_mess == null) { reload_mess_data(); }
				return _softwarelist_mess;
			}
		}

		public List<string> compatibility_mess
		{
			get
			{
				if (_compatibility_mess == null) { reload_mess_data(); }
				return _compatibility_mess;
			}
		}

		public LIBRERIA libreria_avconv;

		public ApplicationData(ApplicationConfig config, Utility utility, WebBrowser browser)
		{
			// log is read from utility before anything else, so utility must not be null.
			this.log = utility.log;

			this.utility = utility;
			this.browser = browser;
			this.config = config;

			// Loading starts in the constructor, so in online mode a failed request makes
			// construction throw.
			this.reload();
		}

		#region user defined

		/// <summary>
		/// reload and reload_mess_data take this one lock, so the two fetches never rebuild the
		/// shared lists at the same time.
		/// </summary>
		private object semaforo = new object();
		public void reload()
		{
			// Offline mode only clears the menu flags; version data, release lists and config
			// options keep whatever values they already had.
			if (config.general.online == ApplicationConfig.GENERAL.Online.offline)
			{
				setup.menu_mame = false;
				setup.menu_mame_download = false;
				setup.menu_mame_videosnaps = false;
				setup.menu_mame_pulizia = false;
				setup.menu_mame_conversion = false;
				
				setup.menu_mess = false;
				setup.menu_mess_download = false;
				setup.menu_mess_videosnaps = false;
				setup.menu_mess_pulizia = false;
			}
			else
			{
				// With no browser the method returns without taking the lock, and every field
				// keeps its previous value.
				if (browser == null) { return; }

				lock (semaforo)
				{
					//carica "setup"

					string url = config.url("/service_arcade.php?ajax=ixvivan_global_parameters");

					// A failed request throws before any field is written, so a failed reload
					// leaves the earlier data in place.
					var request = utility.adb.request(url, browser, true);
					if (request.ok == false)
					{
						throw new Exception("Problemi con la lettura dei dati dal sito web");
					}

					var nodo_setup = request.getNode("setup");

					setup.versione_attuale = request.nodeString(nodo_setup, "versione", "").Trim();
					setup.versione_richiesta = request.nodeString(nodo_setup, "versione_richiesta", "0.0").Trim();
					
					// This is a plain string comparison, so any difference from the running
					// version, an empty value included, marks the version as old.
					if (setup.versione_attuale != config.CurrentApplicationVersion)
					{ setup.versione_vecchia = true; }
					else
					{ setup.versione_vecchia = false; }

					// Versions become major*1000+minor, so "2.15" gives 2015. A string without a
					// dot makes pezzi[1] throw, and any exception during parsing leaves 0.
					int versione_eseguibile = 0;
					try
					{
						var pezzi = config.CurrentApplicationVersion.Split('.');
						versione_eseguibile = pezzi[0].ToInt32() * 1000 + pezzi[1].ToInt32();
					}
					catch
					{
						versione_eseguibile = 0;
					}

					int versione_richiesta = 0;
					try
					{
						var pezzi = setup.versione_richiesta.Split('.');
						versione_richiesta = pezzi[0].ToInt32() * 1000 + pezzi[1].ToInt32();
					}
					catch
					{
						versione_richiesta = 0;
					}

					// The obsolete flag is set only when both numbers parsed to nonzero values and
					// the executable is lower. For example, executable "2.9" (2009) against
					// required "2.15" (2015) is obsolete, while a 0 on either side never sets the
					// flag.
					setup.versione_obsoleta = (versione_eseguibile < versione_richiesta) && (versione_eseguibile != 0) && (versione_richiesta != 0);

					#region url download

					// Developer builds read a separate download node, so testers receive a
					// different build from normal users.
					if (config.system.developer_release)
					{
						//versione developer, scarica la versione per testare
						setup.url_download = request.nodeString(nodo_setup, "url_download_developer", "");
					}
					else
					{
						//versione normale, usa sempre il valore di rilascio
						setup.url_download = request.nodeString(nodo_setup, "url_download", "");
					}

					#endregion
					// Each menu flag is read again from the setup node, which restores menus that
					// an earlier offline reload had cleared.
					setup.menu_mame = request.nodeBoolean(nodo_setup, "menu_mame", false);
					setup.menu_mame_download = request.nodeBoolean(nodo_setup, "menu_mame_download", false);
					setup.menu_mame_videosnaps = request.nodeBoolean(nodo_setup, "menu_mame_videosnaps", false);
					setup.menu_mame_pulizia = request.nodeBoolean(nodo_setup, "menu_mame_pulizia", false);
					setup.menu_mame_conversion = request.nodeBoolean(nodo_setup, "menu_mame_conversion", false);

					setup.menu_mess = request.nodeBoolean(nodo_setup, "menu_mess", false);
					setup.menu_mess_download = request.nodeBoolean(nodo_setup, "menu_mess_download", false);
					setup.menu_mess_videosnaps = request.nodeBoolean(nodo_setup, "menu_mess_videosnaps", false);
					setup.menu_mess_pulizia = request.nodeBoolean(nodo_setup, "menu_mess_pulizia", false);

					// The server supplies the emulator command-line option strings for playing,
					// recording and converting, and they are written straight into config.
					config.mame_videosnaps.mame_play_options = request.nodeString(nodo_setup, "mame_play_options", "");
					config.mame_videosnaps.mame_record_options = request.nodeString(nodo_setup, "mame_record_options", "");
					config.mame_videosnaps.mame_convert_options = request.nodeString(nodo_setup, "mame_convert_options", "");

					config.mess_videosnaps.mess_convert_options = request.nodeString(nodo_setup, "mess_convert_options", "");
					config.mess_videosnaps.mess_play_options = request.nodeString(nodo_setup, "mess_play_options", "");
					config.mess_videosnaps.mess_record_options = request.nodeString(nodo_setup, "mess_record_options", "");

					// info su mame e mess aggiornato

					config.mame_current_version = request.nodeInt64(nodo_setup, "mame_current_version", 0);
					config.mame_current_version_desc = request.nodeString(nodo_setup, "mame_current_version_desc", "");

					config.mess_current_version = request.nodeInt64(nodo_setup, "mess_current_version", 0);
					config.mess_current_version_desc = request.nodeString(nodo_setup, "mess_current_version_desc", "");

					// mame versions

					emulatori_mame = new List<EMULATORE>();
					// Each child of mame_versions becomes one EMULATORE built from its attributes,
					// in document order; the combo loader sorts them later.
					foreach (System.Xml.XmlNode nodo_versione in request.getNode("mame_versions"))
					{
						EMULATORE emulatore = new EMULATORE();
						emulatore.id = request.attrInt64(nodo_versione, "id", 0);
						emulatore.versione = request.attrString(nodo_versione, "version", "");
						emulatore.video_snaps = request.attrBool(nodo_versione, "videosnaps", false);
						emulatore.release_date = request.attrString(nodo_versione, "release_date", "");
						emulatori_mame.Add(emulatore);
					}

					// mess versions

					emulatori_mess = new List<EMULATORE>();
					foreach (System.Xml.XmlNode nodo_versione in request.getNode("mess_versions"))
					{
						EMULATORE emulatore = new EMULATORE();
						emulatore.id = request.attrInt64(nodo_versione, "id", 0);
						emulatore.versione = request.attrString(nodo_versione, "version", "");
						emulatore.video_snaps = request.attrBool(nodo_versione, "videosnaps", false);
						emulatore.release_date = request.attrString(nodo_versione, "release_date", "");
						emulatori_mess.Add(emulatore);
					}

					// videosnaps authors (list)

					this.videosnaps.videosnaps_authors = new List<string>();
					// Author entries whose name attribute is empty are skipped, so the list holds
					// only non-empty names.
					foreach (XmlNode nodo_author in request.getNode("videosnaps_authors"))
					{
						string author = request.attrString(nodo_author, "name", "");

						if (author != "")
						{
							videosnaps.videosnaps_authors.Add(author);
						}
					}

					// avconv info

					LIBRERIA avconv = new LIBRERIA();

					// The XPath selects the libreria element whose name is avconv. If it is
					// absent, libreria_avconv becomes a default LIBRERIA with found false and null
					// strings.
					XmlNode nodo_avconv = request.getNode("librerie/libreria[@name='avconv']");
					if (nodo_avconv != null)
					{
						avconv.name = request.attrString(nodo_avconv, "name", "");
						avconv.title = request.nodeString(nodo_avconv, "title", "");
						avconv.crc_sha1 = request.nodeString(nodo_avconv, "crc_sha1", "");
						avconv.url_download = request.nodeString(nodo_avconv, "url_download", "");
						avconv.home_page = request.nodeString(nodo_avconv, "home_page", "");

						avconv.check_file = request.nodeString(nodo_avconv, "check_file", "");

						// With no check_file the library counts as found; otherwise found reflects
						// whether that file exists under config.system.library_path.
						avconv.found = true;

						if (avconv.check_file != "")
						{
							var fullname = Path.Combine(config.system.library_path, avconv.check_file);
							avconv.found = File.Exists(fullname);
						}
					}
					this.libreria_avconv = avconv;

					//svuota la cache giochi mame
					cache_giochi_mame.Clear();

					//fine
				}
			}

		}

		/// <summary>
		/// Ricarica info solo per mess, compatibilities
		/// </summary>
		public void reload_mess_data()
		{
			// This is the lock shared with reload, so a MESS reload never overlaps the global one.
			lock (semaforo)
			{
				//SYSTEM ROMS, SOFTLIST, COMPATIBILITIES

				string url_mess = config.url("/service_mess.php?ajax=ixvivan_mess_parameters");

				// A failed request throws before the three fields are replaced, so lists loaded
				// earlier stay available.
				var request_mess = utility.adb.request(url_mess, browser, true);
				if (request_mess.ok == false)
				{
					throw new Exception("Problemi con la lettura dei dati dal sito web");
				}

				// ELENCO SYSTEM E SOFTLIST MESS

				//recupera dati nodo "lists"
				_softwarelist_mess = new List<SOFTWARE_LIST_MESS>();
				// Software lists must be built before machines, because each machine links to its
				// lists by id through _softwarelist_mess.
				foreach (System.Xml.XmlNode nodo_sl in request_mess.getNode("lists"))
				{
					SOFTWARE_LIST_MESS sl = new SOFTWARE_LIST_MESS();
					sl.id = request_mess.attrInt64(nodo_sl, "id", 0);
					sl.list_name = request_mess.attrString(nodo_sl, "name", "");
					sl.list_description = request_mess.attrString(nodo_sl, "description", "");

					_softwarelist_mess.Add(sl);
				}

				//recupera dati nodo "machines"
				_sistemi_mess = new List<SISTEMA_MESS>();
				foreach (System.Xml.XmlNode nodo_machine in request_mess.getNode("machines"))
				{
					SISTEMA_MESS machine = new SISTEMA_MESS();
					machine.id = request_mess.attrInt64(nodo_machine, "id", 0);
					machine.rom_name = request_mess.attrString(nodo_machine, "name", "");
					machine.game_description = request_mess.attrString(nodo_machine, "description", "");
					machine.clone_of = request_mess.attrString(nodo_machine, "cloneof", "");

					//recupera le sotto-voci per i software list
					machine.software_lists = new List<SOFTWARE_LIST_SISTEMA_MESS>();
					// The XPath is relative to the current machine node, so only that machine's
					// own software_list elements are read.
					foreach (XmlNode nodo_sl in nodo_machine.SelectNodes("software_lists/software_list"))
					{
						SOFTWARE_LIST_SISTEMA_MESS sl = new SOFTWARE_LIST_SISTEMA_MESS();
						sl.status = request_mess.attrString(nodo_sl, "status", "");
						sl.filter = request_mess.attrString(nodo_sl, "filter", "");

						//aggancia il campo completo tramite id
						long list_id = request_mess.attrInt64(nodo_sl, "id", 0);
						// SOFTWARE_LIST_MESS is a struct, so sl.list is a copy. An id with no
						// match yields the default struct, with id 0 and null names.
						sl.list = this._softwarelist_mess
							.Where(x => x.id == list_id)
							.FirstOrDefault();

						machine.software_lists.Add(sl);
					}

					_sistemi_mess.Add(machine);
				}

				// ELENCO COMPATIBILITIES

				_compatibility_mess = new List<String>();
				// Descriptions are added in document order, with empty and duplicate values kept;
				// the combo loader sorts them later.
				foreach (System.Xml.XmlNode nodo_cp in request_mess.getNode("compatibilities"))
				{
					string descrizione = request_mess.attrString(nodo_cp, "description", "");
					_compatibility_mess.Add(descrizione);
				}

				// FINE
			}
		}

		/// <summary>
		/// The optional special rows come first, with ids -2 (select prompt), 0 (latest) and -1
		/// (any), followed by the releases. A later id match replaces an earlier one, so a release
		/// whose id is 0 takes the selection from "Latest release".
		/// </summary>
		public void CaricaComboBoxEmulatori(ComboBox combo, List<EMULATORE> elenco, long selected_value = 0, bool show_latest_version = true, bool show_any_version = true, bool show_empty = false)
		{
			combo.Items.Clear();
			EmulatorData data = null;
			// This placeholder is not in the list, so when nothing matches selected_value, the
			// first item is selected.
			EmulatorData selected = new EmulatorData();

			if (show_empty)
			{
				data = new EmulatorData()
				{
					id_emulatore = -2,
					description = config.term("Seleziona versione", "Select a release"),
					versione = "",
				};
				if (selected_value == -2) { selected = data; }
				combo.Items.Add(data);
			}
			if (show_latest_version)
			{
				data = new EmulatorData()
				{
					id_emulatore = 0,
					description = config.term("Ultima versione", "Latest release"),
					versione = "",
				};
				if (selected_value == 0) { selected = data; }
				combo.Items.Add(data);
			}

			if (show_any_version)
			{
				data = new EmulatorData()
				{
					id_emulatore = -1,
					description = config.term("Qualsiasi versione", "Any release"),
					versione = "",
				};
				if (selected_value == -1) { selected = data; }
				combo.Items.Add(data);
			}


			// Releases are listed with the highest id first, so ids 12, 15 and 9 appear as 15, 12,
			// 9.
			var elenco_ordinato = elenco.OrderByDescending(x => x.id);
			foreach (var item in elenco_ordinato)
			{
				data = new EmulatorData()
				{
					id_emulatore = item.id,
					description = item.description,
					versione = item.versione,
				};
				if (selected_value == item.id) { selected = data; }
				combo.Items.Add(data);
			}

			if (combo.Items.Count > 0)
			{
				// EmulatorData does not override Equals, so Contains compares references. With all
				// special rows shown and selected_value 7 matching no release, the placeholder is
				// absent, so index 0 (the select prompt) is chosen.
				if (!combo.Items.Contains(selected)) { combo.SelectedIndex = 0; }
				else { combo.SelectedItem = selected; }

				if (combo.SelectedIndex == -1) { combo.SelectedIndex = 0; } //ultima versione
			}
		}

		/// <summary>
		/// caria combobox MESS Systems
		/// </summary>
		/// <param name="combo"></param>
		/// <param name="elenco"></param>
		/// <param name="selected_value"></param>
		/// <param name="softlist_only"></param>
		public void CaricaComboBoxSistemi(ComboBox combo, List<SISTEMA_MESS> elenco, string selected_value = "", bool softlist_only = false)
		{
			// The list always starts with an "(all)" row whose name is "", followed by the
			// systems. When softlist_only is set, systems with null or empty software_lists are
			// left out, so a selected_value naming one of them falls back to "(all)".
			combo.Items.Clear();
			MessSystemData data = null;
			MessSystemData selected = new MessSystemData() { name = "" };

			data = new MessSystemData()
			{
				name = "",
				description = config.term("(tutti)", "(all)"),
				clone_of = "",
			};
			if (selected_value == "") { selected = data; }
			combo.Items.Add(data);

			// OrderBy on strings uses the default comparer, which is culture-sensitive, so the
			// order can differ from ordinal sorting.
			var elenco_ordinato = elenco.OrderBy(x => x.rom_name);
			foreach (var item in elenco_ordinato)
			{
				if (softlist_only && ((item.software_lists == null) || (item.software_lists.Count == 0)))
				{
					// non aggiunge elementi senza software list
				}
				else
				{
					data = new MessSystemData()
					{
						name = item.rom_name,
						description = item.description,
						clone_of = item.clone_of,
					};
					if (selected_value == item.rom_name) { selected = data; }
					combo.Items.Add(data);
				}
			}

			if (combo.Items.Count > 0)
			{
				// The placeholder and the "(all)" row both have an empty name, so an unmatched
				// value and an empty value both select index 0.
				if (selected.name == "")
				{
					combo.SelectedIndex = 0;
				}
				else
				{
					combo.SelectedItem = selected;
				}
			}
		}

		/// <summary>
		/// carica combobox MESS Softwarelists
		/// </summary>
		/// <param name="combo"></param>
		/// <param name="elenco"></param>
		/// <param name="selected_value"></param>
		public void CaricaComboBoxSoftwarelist(ComboBox combo, List<SOFTWARE_LIST_MESS> elenco, string selected_value = "")
		{
			// This follows the same pattern as the systems combo, with software lists sorted by
			// list_name and an empty status on every row.
			combo.Items.Clear();
			MessSoftwarelistData data = null;
			MessSoftwarelistData selected = new MessSoftwarelistData() { name = "" };

			data = new MessSoftwarelistData()
			{
				name = "",
				description = config.term("(tutte)", "(all)"),
				status = "",
			};
			if (selected_value == "") { selected = data; }
			combo.Items.Add(data);

			var elenco_ordinato = elenco.OrderBy(x => x.list_name);
			foreach (var item in elenco_ordinato)
			{
				data = new MessSoftwarelistData()
				{
					name = item.list_name,
					description = item.description,
					status = "",
				};
				if (selected_value == item.list_name) { selected = data; }
				combo.Items.Add(data);
			}
			if (combo.Items.Count > 0)
			{
				if (selected.name == "")
				{
					combo.SelectedIndex = 0;
				}
				else
				{
					combo.SelectedItem = selected;
				}
			}
		}

		/// <summary>
		/// carica combobox MESS System+Softwarelists
		/// </summary>
		/// <param name="combo"></param>
		/// <param name="sistema"></param>
		/// <param name="selected_value"></param>
		public void CaricaComboBoxSoftwarelist(ComboBox combo, SISTEMA_MESS sistema, string selected_value = "")
		{
			// Only the software lists linked to this system are shown, sorted by the linked list's
			// name, and each row carries the link's status so ToString can append it.
			// sistema.software_lists must not be null.
			combo.Items.Clear();
			MessSoftwarelistData data = null;
			MessSoftwarelistData selected = new MessSoftwarelistData() { name = "" };

			data = new MessSoftwarelistData()
			{
				name = "",
				description = config.term("(tutte)", "(all)"),
				status = "",
			};
			if (selected_value == "") { selected = data; }
			combo.Items.Add(data);

			var elenco_ordinato = sistema.software_lists.OrderBy(x => x.list.list_name);
			foreach (var item in elenco_ordinato)
			{
				data = new MessSoftwarelistData()
				{
					name = item.list.list_name,
					description = item.list.description,
					status = item.status,
				};
				if (selected_value == item.list.list_name) { selected = data; }
				combo.Items.Add(data);
			}
			if (combo.Items.Count > 0)
			{
				if (selected.name == "")
				{
					combo.SelectedIndex = 0;
				}
				else
				{
					combo.SelectedItem = selected;
				}
			}
		}

		/// <summary>
		/// carica combobox MESS Compatibilities
		/// </summary>
		/// <param name="combo"></param>
		/// <param name="elenco"></param>
		/// <param name="selected_value"></param>
		public void CaricaComboBoxCompatibilityList(ComboBox combo, List<string> elenco, string selected_value = "")
		{
			// The first row is an empty string, which serves both as no filter and as the fallback
			// selection. Strings compare by value, so SelectedItem finds the matching row;
			// duplicates in elenco are shown as separate rows.
			combo.Items.Clear();
			string selected = "";
			string data = "";

			data = "";
			if (selected_value == "") { selected = data; }
			combo.Items.Add(data);

			var elenco_ordinato = elenco.OrderBy(x => x);
			foreach (var item in elenco_ordinato)
			{
				data = item;
				if (selected_value == item) { selected = data; }
				combo.Items.Add(data);
			}
			if (combo.Items.Count > 0)
			{
				if (selected == "")
				{
					combo.SelectedIndex = 0;
				}
				else
				{
					combo.SelectedItem = selected;
				}
			}
		}

		/// <summary>
		/// carica combobox MESS Compatibilities for System+Softwarelists
		/// </summary>
		/// <param name="combo"></param>
		/// <param name="sistema"></param>
		/// <param name="selected_value"></param>
		public void CaricaComboBoxCompatibilityList(ComboBox combo, SISTEMA_MESS sistema, string selected_value = "")
		{
			combo.Items.Clear();
			string selected = "";
			string data = "";

			data = "";
			if (selected_value == "") { selected = data; }
			combo.Items.Add(data);

			// Only non-empty filter values are collected, and Distinct then removes repeats, so
			// two lists sharing a filter produce a single row.
			List<string> elenco = new List<string>();
			foreach (var item in sistema.software_lists)
			{
				if (item.filter != "")
				{
					elenco.Add(item.filter);
				}
			}

			var elenco_ordinato = elenco.Distinct().OrderBy(x => x);
			foreach (var item in elenco_ordinato)
			{
				data = item;
				if (selected_value == item) { selected = data; }
				combo.Items.Add(data);
			}
			if (combo.Items.Count > 0)
			{
				if (selected == "")
				{
					combo.SelectedIndex = 0;
				}
				else
				{
					combo.SelectedItem = selected;
				}
			}
		}

		/// <summary>
		/// assegna le liste utente a una combo box
		/// </summary>
		/// <param name="combo"></param>
		/// <param name="tipo_emulatore"></param>
		public void CaricaComboBoxListeUtente(ComboBox combo, TIPO_EMULATORE tipo_emulatore)
		{
			List<LISTA_UTENTE> elenco = new List<LISTA_UTENTE>();
			
			string url = "";
			if (tipo_emulatore == TIPO_EMULATORE.MAME)
			{
				// The login token is escaped before it is appended to the query string; it is the
				// only parameter sent.
				url = config.url("/service_mame.php?ajax=ixvivan_liste_utente&login_token=" + Utility.EscapeUrlParameter(config.website.login_token));
			}
			else if (tipo_emulatore == TIPO_EMULATORE.MESS)
			{
				url = config.url("/service_mess.php?ajax=ixvivan_liste_utente&login_token=" + Utility.EscapeUrlParameter(config.website.login_token));
			}
			else
			{
				return;
			}

			// A failure throws before combo.Items.Clear, so the combo keeps its previous items.
			var request = utility.adb.request(url, browser, true);
			if (request.ok == false)
			{
				throw new Exception("Problemi con la lettura dei dati dal sito web");
			}

			//recupera dati nodo "lista_utente"
			foreach (System.Xml.XmlNode nodo_lista in request.getNodeList("lista_utente"))
			{
				int id = request.attrInt32(nodo_lista, "id", 0);
				string titolo = request.attrString(nodo_lista, "titolo", "");
				string descrizione = request.attrString(nodo_lista, "descrizione", "");
				DateTime data = request.attrDateTime(nodo_lista, "data");

				LISTA_UTENTE lista = new LISTA_UTENTE(id, titolo, descrizione);
				lista.data = data;

				elenco.Add(lista);
			}

			//VISUALIZZA QUESTE LISTE UTENTE
			combo.Items.Clear();
			// Rows are sorted by title through ToString. No item is selected, so the caller sets
			// the selection.
			var elenco_ordinato = elenco.OrderBy(x => x.ToString());
			foreach (var item in elenco_ordinato)
			{
				combo.Items.Add(item);
			}
		}

		/// <summary>
		/// assegna le ricerche utente a una combo box
		/// </summary>
		/// <param name="combo"></param>
		/// <param name="tipo_emulatore"></param>
		public void CaricaComboBoxRicercheUtente(ComboBox combo, TIPO_EMULATORE tipo_emulatore)
		{
			// This follows the same flow as CaricaComboBoxListeUtente, but for saved searches on
			// the ricerche_utente service.
			List<RICERCA_UTENTE> elenco = new List<RICERCA_UTENTE>();

			string url = "";
			if (tipo_emulatore == TIPO_EMULATORE.MAME)
			{
				url = config.url("/service_mame.php?ajax=ixvivan_ricerche_utente&login_token=" + Utility.EscapeUrlParameter(config.website.login_token));
			}
			else if (tipo_emulatore == TIPO_EMULATORE.MESS)
			{
				url = config.url("/service_mess.php?ajax=ixvivan_ricerche_utente&login_token=" + Utility.EscapeUrlParameter(config.website.login_token));
			}
			else
			{
				return;
			}

			var request = utility.adb.request(url, browser, true);
			if (request.ok == false)
			{
				throw new Exception("Problemi con la lettura dei dati dal sito web");
			}

			//recupera dati nodo "ricerca_utente"
			foreach (System.Xml.XmlNode nodo_lista in request.getNodeList("ricerca_utente"))
			{
				int id = request.attrInt32(nodo_lista, "id", 0);
				string titolo = request.attrString(nodo_lista, "titolo", "");
				string descrizione = request.attrString(nodo_lista, "descrizione", "");
				DateTime data = request.attrDateTime(nodo_lista, "data");

				RICERCA_UTENTE lista = new RICERCA_UTENTE(id, titolo, descrizione);
				lista.data = data;

				elenco.Add(lista);
			}

			//VISUALIZZA QUESTE RICERCHE UTENTE
			combo.Items.Clear();
			// Rows are sorted by title and none is selected; a failed request leaves the old
			// items, as in the list loader.
			var elenco_ordinato = elenco.OrderBy(x => x.ToString());
			foreach (var item in elenco_ordinato)
			{
				combo.Items.Add(item);
			}
		}

		#endregion

		#region enumerations

		public struct USER
		{
			public string username;
			public string videosnaps_nickname;

			/// <summary>
			/// A null or empty username both count as not logged in.
			/// </summary>
			public bool is_logged { get { return username != "" && username != null; } }
			public bool is_administrator { get { return username == "site_admin"; } }
			public bool is_TelvoLio { get { return videosnaps_nickname == "snap_curator"; } }
			/// <summary>
			/// This is true for one fixed nickname, or whenever is_TelvoLio holds.
			/// </summary>
			public bool enable_hack_games { get { return (videosnaps_nickname == "site_admin") || (is_TelvoLio); } }
			/// <summary>
			/// This requires both the username and the videosnaps nickname to be non-null and
			/// non-empty.
			/// </summary>
			public bool has_videosnaps { get { return username != "" && username != null && videosnaps_nickname != "" && videosnaps_nickname != null; } }
		}

		//versioni emulatore
		public struct EMULATORE
		{
			/// <summary>
			/// CaricaComboBoxEmulatori copies id into id_emulatore; its special rows use -2, -1 and
			/// 0, so a release with one of those ids collides with them.
			/// </summary>
			public long id;
			public string versione;
			public bool video_snaps;
			public string release_date;


			public string description
			{
				get
				{
					string val = this.versione;
					// For example, versione "0.150" with a non-empty release_date gives "0.150 ...
					// " followed by the date as Format.Date renders it.
					if (this.release_date != "") { val = val + " ... " + Format.Date(this.release_date); }
					return val;
				}
			}
		}

		//sistemi disponibili - MESS
		public struct SISTEMA_MESS
		{
			public long id;
			public string rom_name;
			public string game_description;
			public string clone_of;
			public List<SOFTWARE_LIST_SISTEMA_MESS> software_lists;

			public string description
			{
				get
				{
					// The result is rom_name, followed by " ... " and the game description only
					// when that description is non-empty.
					string val = this.rom_name;
					if (this.game_description != "") { val = val + " ... " + this.game_description; }
					return val;
				}
			}
		}

		//MESS Software List
		public struct SOFTWARE_LIST_MESS
		{
			public long id;
			public string list_name;
			public string list_description;

			public string description
			{
				get
				{
					string val = this.list_name;
					if (this.list_description != "") { val = val + " ... " + this.list_description; }
					return val;
				}
			}

			/// <summary>
			/// This copies the three fields member by member, with the same result as assigning the
			/// struct.
			/// </summary>
			public SOFTWARE_LIST_MESS Clone()
			{
				return new SOFTWARE_LIST_MESS()
				{
					id = id,
					list_name = list_name,
					list_description = list_description,
				};
			}
		}

		// SISTEMA < software list < MESS Software List

		public struct SOFTWARE_LIST_SISTEMA_MESS
		{
			public string status;
			public string filter;

			/// <summary>
			/// This is a copy found by id in reload_mess_data, not a reference into
			/// softwarelist_mess.
			/// </summary>
			public SOFTWARE_LIST_MESS list;

			public string description
			{
				get
				{
					string val = this.list.description;
					// The status is added in parentheses only when both the list description and
					// the status are non-empty.
					if (val != "" && this.status != "") { val = val + " (" + this.status + ")"; }
					return val;
				}
			}
		}

		#endregion

		#region classes

		public class GIOCO_MAME
		{
			public string game_name = "";
			public string game_title = "";
			public string cloneof = "";

			public GIOCO_MAME(string game_name, string game_title, string cloneof = "")
			{
				this.game_name = game_name;
				this.game_title = game_title;
				this.cloneof = cloneof;
			}

			public bool ok
			{
				get
				{
					// ok is false only when game_name is empty; title and cloneof are not checked.
					if (this.game_name == "") { return false; }
					return true;
				}
			}

		}

		//INFO su LISTE Utente
		public class LISTA_UTENTE
		{
			public long id;
			public string titolo;
			public string descrizione;
			public DateTime data;

			public LISTA_UTENTE(long id = 0, string titolo = "", string descrizione = "")
			{
				this.id = id;
				this.titolo = titolo;
				this.descrizione = descrizione;
			}

			/// <summary>
			/// The title is both the combo text and the sort key used by CaricaComboBoxListeUtente.
			/// </summary>
			public override string ToString()
			{
				return this.titolo;
			}
		}

		//INFO su RICERCHE Utente
		public class RICERCA_UTENTE
		{
			public long id;
			public string titolo;
			public string descrizione;
			public DateTime data;

			public RICERCA_UTENTE(long id = 0, string titolo = "", string descrizione = "")
			{
				this.id = id;
				this.titolo = titolo;
				this.descrizione = descrizione;
			}

			public override string ToString()
			{
				// The title is both the combo text and the sort key used by
				// CaricaComboBoxRicercheUtente.
				return this.titolo;
			}
		}

		#endregion

		public struct LIBRERIA
		{
			public string name;
			public string title;
			public string home_page;
			public string crc_sha1;
			public bool video_snaps;
			/// <summary>
			/// reload sets found from the presence of the avconv node and of check_file on disk.
			/// </summary>
			public bool found;

			public string url_download;
			public string check_file;
		}

		//impostazioni database per ADB Tools
		public struct SETUP
		{
			public string versione_attuale;
			public bool versione_vecchia;
			public string versione_richiesta;
			/// <summary>
			/// This flag is true only when both version strings parsed and the executable's number
			/// is below the required one.
			/// </summary>
			public bool versione_obsoleta;

			public string url_download;

			public bool menu_mame;
			public bool menu_mame_download;
			public bool menu_mame_videosnaps;
			public bool menu_mame_pulizia;
			public bool menu_mame_conversion;

			public bool menu_mess;
			public bool menu_mess_download;
			public bool menu_mess_videosnaps;
			public bool menu_mess_pulizia;
		}

		//VIDEOSNAPS per mame
		public struct VIDEOSNAPS
		{
			/// <summary>
			/// reload replaces this list on every online reload.
			/// </summary>
			public List<string> videosnaps_authors;
		}
	}

	/// <summary>
	/// This is one combo row for an emulator release or a special entry; the combo shows
	/// description through ToString.
	/// </summary>
	public class EmulatorData
	{
		private string _versione = "";
		public string versione
		{
			set
			{
				this._versione = value;

				// calcola
				this.versione_numero = "";
				// The version number is the text before the first "(", trimmed: "0.150 (2013)" and
				// "0.150(2013)" both give "0.150".
				// A bracket at index 0, or no bracket at all, keeps the whole string.
				int i = this.versione.IndexOf("(");
				if (i > 0)
				{
					this.versione_numero = _versione.SafeSubstring(0, i).Trim();
				}
				else
				{
					this.versione_numero = this._versione;
				}
			}
			get { return this._versione; }
		}
		public string versione_numero { get; set; }
		public long versione_cifre
		{
			get
			{
				long result = 0;
				try
				{
					// Every "0." is removed before parsing, so "0.150" gives 150; any exception,
					// including a null versione_numero, gives 0.
					result = versione_numero.Replace("0.", "").ToInt64();
				}
				catch
				{
					result = 0;
				}
				return result;
			}
		}

		/// <summary>
		/// Special rows use 0, -1 and -2; other values are release ids.
		/// </summary>
		public long id_emulatore { get; set; }
		public string description { get; set; }

		public override string ToString()
		{
			return this.description;
		}
	}

	/// <summary>
	/// This is one combo row for a MESS system; name is "" for the "(all)" row, which the selection
	/// logic depends on.
	/// </summary>
	public class MessSystemData
	{
		public string name { get; set; }
		public string description { get; set; }
		public string clone_of { get; set; }

		public override string ToString()
		{
			return this.description;
		}
	}

	public class MessSoftwarelistData
	{
		public string name { get; set; }
		public string description { get; set; }
		public string status { get; set; }

		public override string ToString()
		{
			// An empty description gives "" even when a status is set; otherwise the uppercase
			// status is appended after " - ", so description "x" with status "ok" shows "x - OK".
			if (this.description == "") { return ""; }

			string val = this.description;
			if (this.status != "") { val = val + " - " + this.status.ToUpper(); }

			return val;
		}
	}
}
