using System;
using System.Reflection;
using System.Windows.Forms;

namespace Brarira.Tests
{
	/// <summary>
	/// Answers the modal dialogs that a test opens, as a user would: on a timer, the top open
	/// form is handed to each step in turn until the step takes it.
	/// </summary>
	internal static class Dialogs
	{
		public static IDisposable Answer(params Func<Form, bool>[] steps)
		{
			int next = 0, idle = 0;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				FormCollection forms = Application.OpenForms;
				Form top = forms.Count > 0 ? forms[forms.Count - 1] : null;
				if (next < steps.Length && top != null && top.Visible && steps[next](top))
				{
					next++;
					idle = 0;
				}
				else if (++idle > 50 && top != null)
				{
					// The awaited dialog never came: close what is open so the test ends and fails
					top.Close();
				}
			};
			timer.Start();
			return timer;
		}

		/// <summary>
		/// Clicks the form's buttons of these texts in order, from the form's own message loop,
		/// so that a dialog that a click opens runs as it does for a user.
		/// </summary>
		public static bool Click(Form form, params string[] texts)
		{
			foreach (string text in texts)
				form.BeginInvoke((MethodInvoker)Find<Button>(form, text).PerformClick);
			return true;
		}

		public static T Find<T>(Control parent, string text = null) where T : Control
		{
			foreach (Control control in parent.Controls)
				if (control is T && (text == null || control.Text == text))
					return (T)control;
			return null;
		}

		/// <summary>
		/// The text of a message box: Mono's message box form keeps it in this field.
		/// </summary>
		public static string MessageText(Form box)
		{
			FieldInfo field = box.GetType().GetField("msgbox_text",
				BindingFlags.NonPublic | BindingFlags.Instance);
			return field == null ? null : (string)field.GetValue(box);
		}
	}
}
