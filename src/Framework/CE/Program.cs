/*
 * Holds the static app settings and the licensing flow of an app built on Framework.Program, plus
 * small UI, logging and Bluetooth helpers. The host sets ProductId, Company, Title, RequiresYear
 * and the other static properties before calling Initialize, because Initialize reads them.
 * Initialize restores the saved code through the inherited GetSetting and compares it with
 * RegistrationCode, which is a hash of the device owner name, the product id, the assembly major
 * version and the year. Product 15 instead accepts any combination of four sub-product codes and
 * records them in a flag array. Unregistered starts run a 30-day evaluation tracked in the
 * registry, and Register validates a new code and saves it through SetSetting and SaveSettings.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Brarira.Framework.CE
{
	/// <summary>
	/// Application entry point.
	/// </summary>
	public class Program: Framework.Program
	{
		/// <summary>
		/// Company and Title together form the prefix GetResourceImage uses to find embedded
		/// images.
		/// </summary>
		public static string Company
		{
			get { return _company; }
			set { _company = value; }
		}

		/// <summary>
		/// Mixed into every registration code and used as the registry value name for the
		/// evaluation start date; id 15 takes the four-part sub-product path in Register,
		/// Initialize and ShowAbout.
		/// </summary>
		public static int ProductId
		{
			get { return _productId; }
			set { _productId = value; }
		}

		/// <summary>
		/// When false, Initialize skips the evaluation check and its form entirely.
		/// </summary>
		public static bool RequiresRegistration
		{
			get { return _requiresRegistration; }
			set { _requiresRegistration = value; }
		}

		/// <summary>
		/// When false, codes are computed with year 1, and no year is stored or shown.
		/// </summary>
		public static bool RequiresYear
		{
			get { return _requiresYear; }
			set { _requiresYear = value; }
		}

		public static string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		public static string Website
		{
			// Ids 0 to 15 and id 42 return the first address; any other id, such as 16, returns
			// the second.
			get
			{
				// NavStation products have their own support site
				if (_productId <= 15 || _productId == 42)
					return "www.product-support.example";
				else
					return "www.company-site.example";
			}
		}

		public static Version Version
		{
			get
			{
				// Only the Major part enters RegistrationCode, so a code stays valid across minor
				// versions but not across a change of major version.
				return Program.Assembly.GetName().Version;
			}
		}

		private static bool _requiresRegistration = true;
		private static bool _requiresYear = true;

		public Program()
		{
		}

		/// <summary>
		/// Falls back to the current year when none is stored, and int.Parse throws if the stored
		/// text is not a number. Returning 1 matches the year Register hashes when no year is
		/// required.
		/// </summary>
		public static int RegistrationYear
		{
			get
			{
				if (_requiresYear)
					return int.Parse(GetSetting(REG_REGISTRATION_YEAR, DateTime.Today.Year.ToString()));
				else
					return 1;
			}
		}

		public static string DisclaimerText
		{
			get { return _disclaimerText; }
			set	{ _disclaimerText = value; }
		}

		internal static int DaysLeft
		{
			get { return _daysLeft; }
			set { _daysLeft = value; }
		}

		public static string DeviceOwnerName
		{
			get
			{
				// Get any registered owner
				string owner = string.Empty;

				try
				{
					// The Owner value is UTF-16 bytes that end in a null, and text after the first
					// null is dropped. A missing key leaves the name empty. A missing value makes
					// bt null, so the catch returns empty. With no null present, Substring throws
					// and the whole decoded text is kept.
					RegistryKey subkey =
						Registry.CurrentUser.OpenSubKey(REG_OWNER_KEY);
					if (subkey != null)
					{
						byte[] bt = (byte[])subkey.GetValue(REG_OWNER);
						owner = 
							ASCIIEncoding.Unicode.GetString(bt, 0, bt.Length);
						owner = owner.Substring(0, owner.IndexOf("\0"));
						subkey.Close();
					}
				}
				catch {}

				return owner.Trim();
			}
		}

		public static string DeviceName
		{
			get
			{
				string name = string.Empty;
				// Reads the Name value of the LocalMachine Ident key, and gives an empty string
				// when the key or the value is absent.
				RegistryKey subkey =
					Registry.LocalMachine.OpenSubKey("Ident");
				if (subkey != null)
				{
					name = subkey.GetValue("Name", string.Empty).ToString();
					subkey.Close();
				}

				return name;
			}
		}

		public static bool IsRegistered
		{
			get { return _isRegistered; }
		}

		internal static void SetRegistered(bool isRegistered)
		{
			_isRegistered = isRegistered;
		}

		/// <summary>
		/// Initialize sets DaysLeft only when registration is required and missing, so otherwise it
		/// keeps 0 and this returns false.
		/// </summary>
		public static bool IsEvaluation()
		{
			return (_daysLeft > 0);
		}

		/// <summary>
		/// Index i of the flag array holds the product whose enum value is bit 1&lt;&lt;i. Combo
		/// needs all four flags, and any other value returns false.
		/// </summary>
		public static bool IsNavStationRegistered(NavStationProduct product)
		{
			switch (product)
			{
				case NavStationProduct.Tides:
					return _isNavStationRegistered[0];
				case NavStationProduct.Gps:
					return _isNavStationRegistered[1];
				case NavStationProduct.Planner:
					return _isNavStationRegistered[2];
				case NavStationProduct.Logbook:
					return _isNavStationRegistered[3];
				case NavStationProduct.Combo:
				{
					for (int i = 0; i < _isNavStationRegistered.Length; i++)
						if (!_isNavStationRegistered[i])
							return false;

					return true;
				}
				default:
					return false;
			}
		}

		private static int _productId = 0;
		private static string _company;
		private static string _disclaimerText;
		private static int _daysLeft = 0;
		private static string _title;

		private const string REG_REGISTRATION_CODE = "RegistrationKey";
		private const string REG_REGISTRATION_YEAR = "RegistrationYear";
		private const string REG_EVALUATION_KEY = "SOFTWARE\\Apps\\Shared\\Settings";
		private const string REG_OWNER_KEY = "ControlPanel\\Owner";
		private const string REG_OWNER = "Owner";

		private static bool _isRegistered = false;
		/// <summary>
		/// Flags for the four sub-products of id 15, filled by IsValidNavStationRegistration; the
		/// shown code only ever sets them to true.
		/// </summary>
		private static bool[] _isNavStationRegistered = new bool[4];

		/// <summary>
		/// Product 15 accepts any sub-product code and adds its flags to those already set. Other
		/// products need the exact code for their id and year, or for year 1 when years are not
		/// required.
		/// </summary>
		internal static bool Register(string registrationCode, int year)
		{
			bool valid = false;

			if (_productId == 15) // NavStation Combo
				valid = IsValidNavStationRegistration(registrationCode, year);
			else
				valid = (registrationCode ==
				         RegistrationCode(_productId,
				                          _requiresYear ? year : 1));

			if (valid)
			{
				if (_requiresYear)
					SetSetting(REG_REGISTRATION_YEAR, year);

				// Special case for NavStation
				if (_productId == 15)
				{
					// Rebuilds one combined code from all flags now set, so separate purchases
					// merge. For example, with Tides already registered (bit 1) and a GPS code
					// entered (bit 2), the stored code becomes RegistrationCode(3, year), which
					// Initialize later restores as both.
					int productId = 0;
					if (_isNavStationRegistered[0]) productId++;
					if (_isNavStationRegistered[1]) productId+= 2;
					if (_isNavStationRegistered[2]) productId+= 4;
					if (_isNavStationRegistered[3]) productId+= 8;

					registrationCode = RegistrationCode(productId, year);
				}

				// This saved code is what Initialize reads back with GetSetting on the next start.
				SetSetting(REG_REGISTRATION_CODE, registrationCode);
				SaveSettings();
				_isRegistered = true;
			}

			return valid;
		}

		/// <summary>
		/// Scales by dpi/96 only when the width dpi is not 96, truncating each result, so at 192
		/// dpi a 100x50 size becomes 200x100. The height factor is applied only when the width dpi
		/// differs from 96.
		/// </summary>
		public static Size AutoScaleSize(SizeF autoScaleDimensions,
		                                 Size originalSize)
		{
			Size resized = originalSize;

			if (autoScaleDimensions.Width != 96f)
			{
				// Scale relative to 96 dpi
				int width =
					(int)(originalSize.Width * (autoScaleDimensions.Width/96f));
				int height =
					(int)(originalSize.Height * (autoScaleDimensions.Height/96f));

				resized = new Size(width, height);
			}

			return resized;
		}

		/// <summary>
		/// The resource name is Company, a dot, Title without spaces, then .Images. and the file
		/// name, so company X, title Tide Log and logo.png give X.TideLog.Images.logo.png. Any
		/// exception returns null.
		/// </summary>
		public static Bitmap GetResourceImage(string imageFileName)
		{
			try
			{
				string baseName = _company + "." + Title.Replace(" ", "");
				return (new Bitmap(
					Program.Assembly.GetManifestResourceStream(
					baseName + ".Images." + imageFileName)));
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Appends to a log file in Program.Location named after the assembly code base, so App.exe
		/// gives App.log. An empty message gets no timestamp and writes a blank line. The text box
		/// gets a line break only when it already holds text, and DoEvents lets it repaint at once.
		/// </summary>
		public static void WriteLog(string message, TextBox txtMessages)
		{
			// Prefix with date and time
			if (message != string.Empty)
				message = DateTime.Now.ToShortDateString() + " " +
				          DateTime.Now.ToShortTimeString() + "\t" + message;

			// Write to a log file
			StreamWriter sw = File.AppendText(System.IO.Path.Combine(Program.Location,
			                                                         System.IO.Path.GetFileNameWithoutExtension(Program.Assembly.GetName().CodeBase)) +
			                                  ".log");
			sw.WriteLine(message);
			sw.Close();

			if (txtMessages != null)
			{
				// Write to log on screen
				if (txtMessages.Text != string.Empty)
					txtMessages.Text += "\r\n";

				txtMessages.Text += message;
				Application.DoEvents();
			}
		}

		/// <summary>
		/// BluetoothMode treats a nonzero result from either native call as failure and throws an
		/// ApplicationException carrying that code.
		/// </summary>
		[DllImport("BthUtil.dll", SetLastError=true)]
		static extern int BthSetMode(uint dwMode);

		[DllImport("BthUtil.dll", SetLastError=true)]
		static extern int BthGetMode(ref uint dwMode);

		public static BluetoothRadioMode BluetoothMode
		{
			get
			{
				uint mode = 0;
				int err = BthGetMode(ref mode);
				if (err != 0)
					throw new ApplicationException("Error getting Bluetooth " +
					                               "mode: " + err.ToString());

				// The raw mode is cast without a range check, so a value other than 0, 1 or 2
				// yields an unnamed enum value.
				return (BluetoothRadioMode)mode;
			}
			set
			{
				int err = BthSetMode((uint)value);
				if (err != 0)
					throw new ApplicationException("Error setting Bluetooth " +
					                               "mode: " + err.ToString());
			}
		}

		/// <summary>
		/// The event handler signature lets this be wired straight to a click event. Product 15
		/// lists each sub-product flag and, with Tides registered, states expiry at the end of the
		/// year after RegistrationYear, so a stored year Y gives Y+1.
		/// </summary>
		public static void ShowAbout(object sender, EventArgs e)
		{
			string message = "Version " + Version + "\n\n";
			message += ("running on " + Environment.OSVersion + "\n\n");

			if (_productId == 15)
			{
				message += "Registered:\n";
				message += "Tides\t\t" +
						   (IsNavStationRegistered(NavStationProduct.Tides) ?
						    "Yes" : "No") + "\n";
				message += "GPS\t\t" +
						   (IsNavStationRegistered(NavStationProduct.Gps) ?
						    "Yes" : "No") + "\n";
				message += "Planner\t" +
						   (IsNavStationRegistered(NavStationProduct.Planner) ?
						    "Yes" : "No") + "\n";
				message += "Logbook\t" +
						   (IsNavStationRegistered(NavStationProduct.Logbook) ?
						    "Yes" : "No") + "\n";

				if (IsNavStationRegistered(NavStationProduct.Tides))
					message +=
						"Tidal data will expire end " +
						(RegistrationYear + 1).ToString();

				if (Program.IsEvaluation())
					message += "\n" + _daysLeft.ToString() +
					           " days of evaluation remaining.";
			}
			else
			{
				// Other products show the owner name the code was hashed from when registered, or
				// the days left when not.
				if (IsRegistered)
				{
					// Postfix registration year if required
					message += "Registered ";
					if (_requiresYear)
						message += "(" + RegistrationYear.ToString() + ") ";

					message += "to\n" + DeviceOwnerName + "\n\n";
					message += "See " + Website + " for support.";
				}
				else
					message +=
						"Unregistered (" + _daysLeft.ToString() + " days " +
						"remaining)\n\nSee:\n* " + Website + "\n" +
						"* www.pocketgear.com\n" +
						"* www.handango.com\nto " + "register";
			}

			MessageBox.Show(message, "About " + Title, MessageBoxButtons.OK,
			                MessageBoxIcon.Information,
			                MessageBoxDefaultButton.Button1);
		}

		public static void ShowHelp(object sender, EventArgs e)
		{
			MessageBox.Show("Please see the instructions document from the " +
			                "installation package for help.", Title,
			                MessageBoxButtons.OK, MessageBoxIcon.Information,
			                MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Startup check, called by the app's Main before Application.Run.
		/// Returns false when the app must close.
		/// </summary>
		public static bool Initialize()
		{
			// Restore any saved registration
			string registrationCode = GetSetting(REG_REGISTRATION_CODE);
			// Product 15 rebuilds its sub-product flags from the saved code. Other products
			// register only on an exact match with the current owner name, major version and year.
			if (_productId == 15) // NavStation Combo
				SetRegistered(IsValidNavStationRegistration(registrationCode,
				                                            RegistrationYear));
			else
				SetRegistered(registrationCode ==
				              RegistrationCode(_productId, RegistrationYear));

			DialogResult ret;
			// The first start is stored as an invariant yyyy-MM-dd string under the product id, so
			// the device locale does not affect parsing. A first start ten days ago gives days 10
			// and DaysLeft 20; from day 30 onward it is 0.
			if (_requiresRegistration && !_isRegistered)
			{
				// The evaluation runs 30 days from the first start, kept under
				// the product id
				RegistryKey subkey =
					Registry.CurrentUser.CreateSubKey(REG_EVALUATION_KEY);
				string firstStart = (string)subkey.GetValue(_productId.ToString());
				if (firstStart == null)
				{
					firstStart = DateTime.Today.ToString("yyyy-MM-dd",
					                                     CultureInfo.InvariantCulture);
					subkey.SetValue(_productId.ToString(), firstStart);
				}
				subkey.Close();

				int days = (DateTime.Today - DateTime.ParseExact(firstStart,
					"yyyy-MM-dd", CultureInfo.InvariantCulture)).Days;
				DaysLeft = Math.Max(30 - days, 0);

				Forms.Disclaimer frmEvaluation = new Forms.Disclaimer();
				ret = frmEvaluation.ShowRegister(DaysLeft);
				frmEvaluation.Dispose();
				// Retry opens registration and Cancel quits. Any other result continues, but an
				// app that is still unregistered with no days left quits.
				if (ret == DialogResult.Retry)
					ShowRegister();
				else if (ret == DialogResult.Cancel)
					return false;

				if (!_isRegistered && DaysLeft == 0)
					return false;
			}

			// The disclaimer appears only when DisclaimerText is set, with the same Retry and
			// Cancel handling.
			if (_disclaimerText != null)
			{
				Forms.Disclaimer frmDisclaimer = new Forms.Disclaimer();
				ret = frmDisclaimer.ShowDisclaimer();
				frmDisclaimer.Dispose();
				if (ret == DialogResult.Retry)
					ShowRegister();
				else if (ret == DialogResult.Cancel)
					return false;
			}

			return true;
		}

		/// <summary>
		/// RegistrationCode hashes the owner name, so the form opens only if that name has at least
		/// three characters after trimming. DeviceOwnerName returns empty on any read failure,
		/// which also fails this check.
		/// </summary>
		public static void ShowRegister()
		{
			// Validate device has owner name of at least 3 chars
			string ownerName = DeviceOwnerName;
			if (ownerName.Trim().Length < 3)
			{
				Cursor.Current = Cursors.Default;
				MessageBox.Show("The device owner name must be at least 3 " +
				                "characters in order to register this " +
				                "product.", Title, MessageBoxButtons.OK,
				                MessageBoxIcon.Stop,
				                MessageBoxDefaultButton.Button1);
				return;
			}

			Forms.Register frmRegister = new Forms.Register(_requiresYear);
			frmRegister.OwnerName = ownerName;

			// Reset cursor in case we are asleep
			Cursor.Current = Cursors.Default;
			DialogResult ret = frmRegister.ShowDialog();
			// Only a Yes result marks the app registered; other results leave the flag unchanged.
			if (ret == DialogResult.Yes)
				_isRegistered = true;

			frmRegister.Dispose();
		}

		internal static string RegistrationCode(int productId, int year)
		{
			int hash = 0;
			int key;
			// An empty owner name skips the loop and returns 00000. Each character mixes the
			// previous hash times its index (0 on the first pass), the product id times the
			// character code, the major version and the year, and KeyRound is applied after each
			// step.
			string owner = DeviceOwnerName;

			// Keep only the first and last 5 characters of long owner names
			if (owner.Length > 10)
				owner = owner.Remove(5, owner.Length-10);

			// Also roll year back to within 100
			while (year > 100)
			{
				year = year - 100;
			}

			// By here the owner name is at most 10 characters, so ABCDEFGHIJKL has become
			// ABCDEHIJKL. The year is at most 100, so 2024 has become 24.
			char[] cr = owner.ToCharArray();
			for (int i = 0; i < cr.Length; i++)
			{
				key = KeyRound(hash*i);

				key = KeyRound(key + KeyRound(productId * cr[i]));
				key = KeyRound(key * KeyRound(Version.Major));
				hash = KeyRound(key * KeyRound(year));
			}

			// Padded to at least five digits, so a hash of 42 becomes 00042.
			return hash.ToString("00000");
		}

		/// <summary>
		/// Subtracts 65536 until the value is at most 65536, so 70000 becomes 4464 and 65536 itself
		/// is kept. Values at or below that, including negatives, return unchanged.
		/// </summary>
		private static int KeyRound(int key)
		{
			while(key > 65536)
				key -= 65536;

			return key;
		}

		/// <summary>
		/// Tries the code against every id from 1 to 15, each a sum of sub-product bits, and sets
		/// the flags of the first match, so a code matching id 5 sets flags 0 and 2. Flags are
		/// never cleared, so they add to any set by earlier calls.
		/// </summary>
		internal static bool IsValidNavStationRegistration(
			string registrationCode, int year)
		{
			bool valid = true;

			if (registrationCode == RegistrationCode(1, year))
				_isNavStationRegistered[0] = true;
			else if (registrationCode == RegistrationCode(2, year))
				_isNavStationRegistered[1] = true;
			else if (registrationCode == RegistrationCode(4, year))
				_isNavStationRegistered[2] = true;
			else if (registrationCode == RegistrationCode(8, year))
				_isNavStationRegistered[3] = true;
			else if (registrationCode == RegistrationCode(3, year))
			{
				_isNavStationRegistered[0] = true;
				_isNavStationRegistered[1] = true;
			}
			else if (registrationCode == RegistrationCode(5, year))
			{
				_isNavStationRegistered[0] = true;
				_isNavStationRegistered[2] = true;
			}
			else if (registrationCode == RegistrationCode(9, year))
			{
				_isNavStationRegistered[0] = true;
				_isNavStationRegistered[3] = true;
			}
			else if (registrationCode == RegistrationCode(6, year))
			{
				_isNavStationRegistered[1] = true;
				_isNavStationRegistered[2] = true;
			}
			else if (registrationCode == RegistrationCode(10, year))
			{
				_isNavStationRegistered[1] = true;
				_isNavStationRegistered[3] = true;
			}
			else if (registrationCode == RegistrationCode(12, year))
			{
				_isNavStationRegistered[2] = true;
				_isNavStationRegistered[3] = true;
			}
			else if (registrationCode == RegistrationCode(7, year))
			{
				_isNavStationRegistered[0] = true;
				_isNavStationRegistered[1] = true;
				_isNavStationRegistered[2] = true;
			}
			else if (registrationCode == RegistrationCode(11, year))
			{
				_isNavStationRegistered[0] = true;
				_isNavStationRegistered[1] = true;
				_isNavStationRegistered[3] = true;
			}
			else if (registrationCode == RegistrationCode(13, year))
			{
				_isNavStationRegistered[0] = true;
				_isNavStationRegistered[2] = true;
				_isNavStationRegistered[3] = true;
			}
			else if (registrationCode == RegistrationCode(14, year))
			{
				_isNavStationRegistered[1] = true;
				_isNavStationRegistered[2] = true;
				_isNavStationRegistered[3] = true;
			}
			else if (registrationCode == RegistrationCode(15, year))
			{
				_isNavStationRegistered[0] = true;
				_isNavStationRegistered[1] = true;
				_isNavStationRegistered[2] = true;
				_isNavStationRegistered[3] = true;
			}
			// Special static code for NavStation from before NavStation
			// Combo
			else if (registrationCode == "76418")
			{
				_isNavStationRegistered[0] = true;
				_isNavStationRegistered[1] = true;
				_isNavStationRegistered[2] = true;
				_isNavStationRegistered[3] = true;
			}
			else
				valid = false;

			return valid;
		}
	}
}
