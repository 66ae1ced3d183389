/*
 * Tests settings saved to and read from the app's config file, recovery from a corrupt file, and
 * the log file. Each settings test starts with no config file and no backup.
 */
using System;
using System.IO;
using Brarira.Framework;
using Xunit;
using Program = Brarira.Framework.Program;
using TextBox = System.Windows.Forms.TextBox;

namespace Brarira.Tests
{
	public class SettingsTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so this reset runs before every test.
		/// </summary>
		public SettingsTests()
		{
			App.Start();
			App.ClearSettings();
		}

		[Fact]
		public void SavedSettingIsReadBackAtTheNextStart()
		{
			Program.SetSetting("Postcode", "SW1A 1AA");
			Program.SaveSettings();
			// A new Configuration reads the saved file; a missing key gives the default passed in.
			Assert.Equal("SW1A 1AA", new Configuration().GetAppSetting("Postcode", ""));
			Assert.Equal("none", new Configuration().GetAppSetting("Missing", "none"));
		}

		[Fact]
		public void CorruptFileIsRestoredFromItsBackup()
		{
			Configuration configuration = new Configuration();
			configuration.SetAppSetting("Postcode", "SW1A 1AA");
			configuration.SaveSettings();
			// The file is loaded once more while still good, then overwritten; both later loads
			// read the value back.
			new Configuration();
			File.WriteAllText(App.ConfigFile, "garbage<<");
			Assert.Equal("SW1A 1AA", new Configuration().GetAppSetting("Postcode", ""));
			Assert.Equal("SW1A 1AA", new Configuration().GetAppSetting("Postcode", ""));
		}

		[Fact]
		public void CorruptFileWithNoBackupIsLost()
		{
			File.WriteAllText(App.ConfigFile, "garbage<<");
			Assert.Equal("Config file is corrupt - content lost.",
				Assert.Throws<ApplicationException>(() => new Configuration()).Message);
			Assert.False(File.Exists(App.ConfigFile));
		}
	}

	public class LogTests
	{
		static string[] Log(Action write)
		{
			App.Start();
			string log = Path.Combine(Program.Location, "Brarira.Framework.Tests.log");
			// The log is deleted first, so the lines read back are only those this write added.
			File.Delete(log);
			write();
			return File.ReadAllLines(log);
		}

		[Fact]
		public void WriteLogAppendsATimestampedLineAndABlankOne()
		{
			string[] lines = Log(delegate
			{
				Program.WriteLog("Saved");
				Program.WriteLog("");
			});
			Assert.Equal(2, lines.Length);
			Assert.StartsWith(DateTime.Now.ToShortDateString() + " ", lines[0]);
			Assert.EndsWith("\tSaved", lines[0]);
			Assert.Equal("", lines[1]);
		}

		[Fact]
		public void CeWriteLogAlsoShowsTheLineInTheBox()
		{
			TextBox box = new TextBox();
			box.Multiline = true;
			box.Text = "Earlier";
			string[] lines = Log(() => Brarira.Framework.CE.Program.WriteLog("Added", box));
			Assert.EndsWith("\tAdded", lines[0]);
			Assert.Equal("Earlier\r\n" + lines[0], box.Text);
		}
	}
}
