/*
 * Tests the startup checks, registration and the About box by running the CE Program's modal
 * dialogs and answering them through Dialogs.Answer. The first-start date is kept in the registry
 * under the product id. Each test sets or removes that date before Initialize decides between a
 * new evaluation, an expired one and the disclaimer.
 */
using System;
using System.Windows.Forms;
using Brarira.Framework.Forms;
using Microsoft.Win32;
using Xunit;
using Program = Brarira.Framework.CE.Program;

namespace Brarira.Tests
{
	public class StartupTests
	{
		/// <summary>
		/// Starts as a new install, or with the first start on the given date.
		/// </summary>
		internal static void FirstStart(DateTime? date)
		{
			App.Start();
			App.ClearSettings();
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Apps\\Shared\\Settings"))
			{
				// No value means a new install; a date means the evaluation began that day.
				if (date == null)
					key.DeleteValue(App.ProductId.ToString(), false);
				else
					key.SetValue(App.ProductId.ToString(), date.Value.ToString("yyyy-MM-dd"));
			}
		}

		/// <summary>
		/// Runs the startup check and answers its dialog with the button; gives the dialog's text
		/// and whether its OK button was shown.
		/// </summary>
		internal static bool Initialize(string button, out string text, out bool okShown)
		{
			string shownText = null;
			bool shownOk = false;
			bool started;
			// The step declines any form other than the Disclaimer, and records the dialog's text
			// and whether OK is visible before clicking the given button. Disposing the timer
			// after Initialize returns stops further answers.
			using (Dialogs.Answer(form =>
			{
				if (!(form is Disclaimer))
					return false;
				shownText = Dialogs.Find<TextBox>(form).Text;
				shownOk = Dialogs.Find<Button>(form, "OK").Visible;
				return Dialogs.Click(form, button);
			}))
				started = Program.Initialize();
			text = shownText;
			okShown = shownOk;
			return started;
		}

		[Fact]
		public void FirstStartShowsThirtyDaysAndOkStartsTheEvaluation()
		{
			string text;
			bool okShown;
			FirstStart(null);
			Assert.True(Initialize("OK", out text, out okShown));
			// With no first-start date, the evaluation begins now with 30 days left.
			Assert.Contains("You have 30 days of evaluation left.", text);
			Assert.True(Program.IsEvaluation());
			Assert.False(Program.IsRegistered);
		}

		[Fact]
		public void ExpiredEvaluationHidesOkAndCancelCloses()
		{
			string text;
			bool okShown;
			// Forty days ago is past the 30-day evaluation, so OK is hidden and Cancel makes
			// Initialize return false.
			FirstStart(DateTime.Today.AddDays(-40));
			Assert.False(Initialize("Cancel", out text, out okShown));
			Assert.Contains("Your evaluation period has expired.", text);
			Assert.False(okShown);
			Assert.False(Program.IsEvaluation());
		}

		[Fact]
		public void DisclaimerIsShownAndCancelCloses()
		{
			string text;
			bool okShown;
			FirstStart(null);
			// With registration off, the dialog shows only the disclaimer text.
			Program.RequiresRegistration = false;
			Program.DisclaimerText = "Use at your own risk.";
			Assert.False(Initialize("Cancel", out text, out okShown));
			Assert.Equal("Use at your own risk.", text);
		}
	}

	public class RegistrationTests
	{
		[Fact]
		public void WrongCodeIsRefusedClearedAndNotSaved()
		{
			App.Start();
			App.ClearSettings();
			string message = null, boxes = null;
			// The answers run in order: the keypad gets 1 to 5, the mismatch message box gets OK,
			// then the Register form has its text boxes read and is closed.
			using (new Owner("Jane Doe"))
			using (Dialogs.Answer(
				form => form is Register && Dialogs.Click(form, "1", "2", "3", "4", "5"),
				form => (message = Dialogs.MessageText(form)) != null && Dialogs.Click(form, "OK"),
				form =>
				{
					if (!(form is Register))
						return false;
					boxes = "";
					foreach (Control control in form.Controls)
						if (control is TextBox)
							boxes += control.Text;
					form.Close();
					return true;
				}))
				Program.ShowRegister();
			Assert.StartsWith("The registration code supplied does not match the device Owner Name.", message);
			Assert.Equal("", boxes);
			Assert.False(Program.IsRegistered);
			// The wrong code is not stored in the settings.
			Assert.Null(new Brarira.Framework.Configuration().GetAppSetting("RegistrationKey", null));
		}

		[Fact]
		public void ShortOwnerNameOpensNoKeypad()
		{
			App.Start();
			string message = null;
			Form shown = null;
			// A two-letter owner name gets a message box instead of the Register form.
			using (new Owner("Al"))
			using (Dialogs.Answer(form =>
			{
				shown = form;
				message = Dialogs.MessageText(form);
				return Dialogs.Click(form, "OK");
			}))
				Program.ShowRegister();
			Assert.False(shown is Register);
			Assert.StartsWith("The device owner name must be at least 3 characters", message);
		}
	}

	public class AboutTests
	{
		[Fact]
		public void AboutShowsTheEvaluationDaysLeft()
		{
			string text, message = null;
			bool okShown;
			StartupTests.FirstStart(null);
			StartupTests.Initialize("OK", out text, out okShown);
			using (Dialogs.Answer(form =>
			{
				message = Dialogs.MessageText(form);
				return Dialogs.Click(form, "OK");
			}))
				Program.ShowAbout(null, EventArgs.Empty);
			// Right after a first start, About reports 30 days remaining.
			Assert.Contains("Unregistered (30 days remaining)", message);
		}
	}
}
