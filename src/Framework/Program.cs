using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace Brarira.Framework
{
	/// <summary>
	/// Program Class helps set up common application settings 
	/// for all the applications that use this framework
	/// </summary>
	public abstract class Program
	{
		/// <summary>
		/// Created on first read of Configuration; every later call returns the same instance.
		/// </summary>
		private static Configuration _configuration;
		private static Assembly _assembly;

		/// <summary>
		/// Must be called before Location or WriteLog, which dereference Assembly and throw
		/// NullReferenceException while it is null.
		/// </summary>
		public static void SetAssembly(Assembly assembly)
		{
			_assembly = assembly;
		}

		/// <summary>
		/// Gets the Assembly associated with the <i>entry point executable</i> for the application
		/// </summary>
		public static Assembly Assembly
		{
			get
			{
				return _assembly;
			}
		}

		/// <summary>
		/// Gets the location of the <i>entry point executable</i>
		/// </summary>
		public static string Location
		{
			get
			{
				return Path.GetDirectoryName(new Uri(Assembly.GetName().CodeBase).LocalPath);
			}
		}

		/// <summary>
		/// Gets the Configuration Object which is implmented on this framework
		/// as per the System.Configuration.Configuration class.
		/// Is initialized from the configuration files in the application directory
		/// </summary>
		public static Configuration Configuration
		{
			get
			{
				if (_configuration == null)
					_configuration = new Configuration();
				return _configuration;
			}
		}

		/// <summary>
		/// Gets a setting from the configuration singleton
		/// </summary>
		/// <param name="key">Setting Key</param>
		/// <returns>Setting as string or NULL if key does not exist</returns>
		public static string GetSetting(string key)
		{
			// The default passed on here is an empty string, not null.
			return GetSetting(key, "");
		}

		/// <summary>
		/// Gets a setting from the configuration singleton
		/// </summary>
		/// <param name="key">Setting Key</param>
		/// <param name="defaultValue">Default Value if setting does not exist</param>
		/// <returns>Setting as string or default value if key does not exist</returns>
		public static string GetSetting(string key, object defaultValue)
		{
			// A null defaultValue throws NullReferenceException from ToString().
			return Configuration.GetAppSetting(key, defaultValue.ToString());
		}

		/// <summary>
		/// Write setting to the configuration singleton.
		/// Will override any existing setting.
		/// Call save() to persist the setting
		/// </summary>
		/// <param name="key">Setting Key</param>
		/// <param name="value">Setting value</param>
		public static void SetSetting(string key, object value)
		{
			Configuration.SetAppSetting(key, value);
		}

		/// <summary>
		/// Save the configuration singleton settings to a configuration file
		/// that is written to the same folder as the entry point executable
		/// </summary>
		public static void SaveSettings()
		{
			Configuration.SaveSettings();
		}

		public static void WriteLog(string messageText)
		{
			// The log is named after the entry assembly: a CodeBase ending in "App.exe" gives
			// "App.log" in Location. The file is appended to and closed again for every message.
			using (StreamWriter w = File.AppendText(Path.Combine(Location, Path.GetFileNameWithoutExtension(Assembly.GetName().CodeBase) + ".log")))
			{
				// An empty message is written as a blank line with no timestamp. A null message
				// still gets the timestamp and tab.
				if (messageText != string.Empty)
					messageText = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + "\t" + messageText;
				w.WriteLine(messageText);
			}
		}
	}
}
