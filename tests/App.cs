using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Program = Brarira.Framework.CE.Program;

namespace Brarira.Tests
{
	/// <summary>
	/// Sets CE.Program up as an app's Main does, with this test assembly as the app.
	/// </summary>
	internal static class App
	{
		public const int ProductId = 99;

		public static string ConfigFile
		{
			get { return Path.Combine(Program.Location, "Brarira.Framework.Tests.dll.config"); }
		}

		public static void Start()
		{
			Program.SetAssembly(typeof(App).Assembly);
			Program.Company = "Brarira";
			Program.Title = "Tests";
			Program.ProductId = ProductId;
			Program.RequiresRegistration = true;
			Program.RequiresYear = true;
			Program.DisclaimerText = null;
		}

		/// <summary>
		/// Starts with no settings file and no backup.
		/// </summary>
		public static void ClearSettings()
		{
			File.Delete(ConfigFile);
			File.Delete(ConfigFile + ".old");
		}
	}

	/// <summary>
	/// The device owner name in the registry, as the Control Panel keeps it, for the length of
	/// a test; the earlier one comes back after.
	/// </summary>
	internal class Owner : IDisposable
	{
		private readonly object _earlier;

		public Owner(string name)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("ControlPanel\\Owner"))
			{
				_earlier = key.GetValue("Owner");
				key.SetValue("Owner", Encoding.Unicode.GetBytes(name + "\0"));
			}
		}

		public void Dispose()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("ControlPanel\\Owner"))
			{
				if (_earlier == null)
					key.DeleteValue("Owner", false);
				else
					key.SetValue("Owner", _earlier);
			}
		}
	}
}
