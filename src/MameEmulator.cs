/*
 * Reads an emulator executable's version by running it once with -help in its own folder and
 * parsing the first output line. It then uses that number to build command-line fragments. The
 * constructor is the only place the version is set. The parameter methods all read versionInt, so
 * a program that fails to start or prints no recognizable line gives version 0 and the older
 * argument forms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using IxviVan.Extensions;
namespace IxviVan
{
	internal class MameEmulator
	{
		private int versionInt;

		private string versionString = "";

		private string signatureText = "";

		public string filename = "";

		public string folder = "";

		public MameEmulator(string filename)
		{
			this.filename = filename;
			folder = Path.GetDirectoryName(this.filename);
			versionInt = 0;
			versionString = "";
			signatureText = "";
			string arguments = "-help";
			try
			{
				using Process process = new Process
				{
					StartInfo = 
					{
						WorkingDirectory = Path.GetDirectoryName(this.filename),
						UseShellExecute = false,
						FileName = this.filename,
						Arguments = arguments,
						RedirectStandardOutput = true,
						CreateNoWindow = true
					}
				};
				process.Start();
				Thread.Sleep(100);
				// Only the first line is read; if there is no output, ReadLine gives null and Trim
				// throws, which the catch turns into version 0.
				string text = process.StandardOutput.ReadLine().Trim();
				process.WaitForExit();
				if (text != "")
				{
					int pos = text.IndexOf(" v0.");
					if (pos > 0)
					{
						signatureText = text;
						// Example: "EMU v0.187 (x)" gives pos 3, the text after the marker becomes
						// "187 (X)", and the loop keeps "187", so versionInt is 187 and
						// versionString is "0.187".
						text = text.SafeSubstring(pos + " v0.".Length).ToUpper();
						string digits = "";
						foreach (char c in text)
						{
							if (c < '0' || c > '9')
							{
								break;
							}
							digits += c;
						}
						versionInt = digits.ToInt32();
						versionString = "0." + digits;
					}
				}
			}
			catch (Exception)
			{
				// signatureText is not cleared here, so release can still hold the line when
				// parsing failed.
				versionInt = 0;
				versionString = "";
			}
		}

		~MameEmulator()
		{
		}

		public int version => versionInt;

		public string release => signatureText;

		public string parameterRomPath(params string[] folders)
		{
			string parameter = "";
			List<string> list = new List<string>();
			foreach (string text in folders)
			{
				string item = text.Trim();
				// Blank entries, repeats and folders that do not exist are dropped before the
				// value is built.
				if (item != "" && !list.Exists((string x) => x == item) && Directory.Exists(item))
				{
					list.Add(item);
				}
			}
			// From 187 on, each folder is escaped separately and a folder containing a space
			// throws; older versions join the folders with ';' and escape the whole string once.
			// The result starts with a space, or is empty when no folder remains.
			if (versionInt >= 187)
			{
				foreach (string path in list)
				{
					if (path.IndexOf(' ') != -1)
					{
						throw new Exception("Non è possibile utilizzare un percorso contenente spazi");
					}
					parameter = parameter + Utility.EscapeShellParameter(path, oneParameter: true) + ";";
				}
				parameter = parameter.Trim(';');
			}
			else
			{
				foreach (string path in list)
				{
					parameter = parameter + path + ";";
				}
				parameter = Utility.EscapeShellParameter(parameter.Trim(';'), oneParameter: true);
			}
			if (parameter != "")
			{
				parameter = " -rompath " + parameter;
			}
			return parameter;
		}

		public string parameterRecordTimecode()
		{
			string text = "";
			if (versionInt >= 171)
			{
				text += " -record_timecode";
			}
			return text;
		}

		public string parameterExitAfterPlayback()
		{
			string text = "";
			if (versionInt >= 171)
			{
				text += " -exit_after_playback ";
			}
			return text;
		}

		public bool exists
		{
			get
			{
				if (filename == "" || !File.Exists(filename))
				{
					return false;
				}
				return true;
			}
		}
	}
}
