/*
 * Builds a single window for entering amounts. It holds a group of three checked fields, a list of
 * added rows that sorts by column, three action buttons and a read-only log. Add checks the
 * fields, puts a row in the list, saves the postcode as a setting and writes a log line. Find
 * walks the rows under a progress dialog that can be cancelled. The postcode that Add saves is put
 * back in its field on Load, so the last one used comes back at the next start.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Brarira.Framework;
using Brarira.Framework.Forms;
using Brarira.Windows.Forms;
using ComboBox = Brarira.Windows.Forms.ComboBox;
using ColumnHeader = Brarira.Windows.Forms.ColumnHeader;
using GroupBox = Brarira.Windows.Forms.GroupBox;
using ListView = Brarira.Windows.Forms.ListView;
using TextBox = Brarira.Windows.Forms.TextBox;

namespace Brarira.Example
{
	/// <summary>
	/// Entry of amounts, their list and their log.
	/// </summary>
	public class MainForm : Form
	{
		private TextBox txtAmount = new TextBox();
		private TextBox txtPostcode = new TextBox();
		private ComboBox cboKind = new ComboBox();
		private ListView lvwRows = new ListView();
		private System.Windows.Forms.TextBox txtLog = new System.Windows.Forms.TextBox();

		public MainForm()
		{
			Text = Program.Title;
			ClientSize = new Size(240, 400);

			MainMenu mnuMain = new MainMenu();
			mnuMain.MenuItems.Add("About", new EventHandler(Program.ShowAbout));
			mnuMain.MenuItems.Add("Help", new EventHandler(Program.ShowHelp));
			// ShowRegister takes no arguments, so it is wrapped in an anonymous delegate instead
			// of being passed as an EventHandler like the two items above.
			mnuMain.MenuItems.Add("Register", delegate { Program.ShowRegister(); });
			Menu = mnuMain;

			GroupBox grpEntry = new GroupBox();
			grpEntry.Text = "Entry";
			grpEntry.BorderStyle = Brarira.Windows.Forms.BorderStyle.Fixed3D;
			grpEntry.Bounds = new Rectangle(4, 4, 232, 100);
			// Rows sit 26 pixels apart, at 20, 46 and 72, so each 22-high control leaves a 4-pixel
			// gap and the last ends at 94 inside the 100-high group.
			AddField(grpEntry, "Amount", txtAmount, 20);
			AddField(grpEntry, "Postcode", txtPostcode, 46);
			AddField(grpEntry, "Kind", cboKind, 72);
			Controls.Add(grpEntry);

			txtAmount.Style = TextBoxStyle.Numeric;
			txtAmount.DecimalPlaces = 2;
			txtAmount.MinNumericValue = 0;
			txtAmount.MaxNumericValue = 1000;
			txtAmount.IsMandatory = true;
			txtAmount.Caption = "Amount";
			txtPostcode.Style = TextBoxStyle.PostCode;
			cboKind.IsMandatory = true;
			cboKind.Caption = "Kind";

			DataTable kinds = new DataTable();
			kinds.Columns.Add("Id", typeof(int));
			kinds.Columns.Add("Name", typeof(string));
			kinds.Rows.Add(1, "Food");
			kinds.Rows.Add(2, "Fuel");
			kinds.Rows.Add(3, "Travel");
			// Fill puts a blank item with value -1 ahead of these rows, so the mandatory Kind
			// fails Validate until one of them is chosen.
			cboKind.Fill(kinds, "Id", "Name");

			lvwRows.View = View.Details;
			lvwRows.FullRowSelect = true;
			lvwRows.Bounds = new Rectangle(4, 108, 232, 120);
			// Amount sorts as numbers and Date as dates, so a header click puts 9 before 10.
			AddColumn("Kind", 70, ListView.SortMode.Text);
			AddColumn("Amount", 70, ListView.SortMode.Numeric);
			AddColumn("Date", 88, ListView.SortMode.DateTime);
			Controls.Add(lvwRows);

			// Buttons sit at y 232, between the list ending at 228 and the log starting at 260;
			// Close at x 212 ends at 236, the list's right edge.
			AddButton(ActionButtonStyle.Add, 4, new EventHandler(btnAdd_Click));
			AddButton(ActionButtonStyle.Find, 32, new EventHandler(btnFind_Click));
			AddButton(ActionButtonStyle.Close, 212, delegate { Close(); });

			txtLog.Multiline = true;
			txtLog.ReadOnly = true;
			txtLog.ScrollBars = ScrollBars.Vertical;
			txtLog.Bounds = new Rectangle(4, 260, 232, 136);
			Controls.Add(txtLog);

			Load += delegate { txtPostcode.Text = Program.GetSetting("Postcode"); };
		}

		private void AddField(GroupBox grpEntry, string caption, Control control, int top)
		{
			Label label = new Label();
			label.Text = caption;
			label.Bounds = new Rectangle(8, top + 2, 70, 20);
			control.Bounds = new Rectangle(80, top, 140, 22);
			grpEntry.Controls.Add(label);
			grpEntry.Controls.Add(control);
		}

		private void AddColumn(string text, int width, ListView.SortMode sortMode)
		{
			ColumnHeader header = new ColumnHeader(text, width, HorizontalAlignment.Left);
			header.SortMode = sortMode;
			lvwRows.Columns.Add(header);
		}

		private void AddButton(ActionButtonStyle style, int left, EventHandler click)
		{
			ActionButton button = new ActionButton();
			button.Style = style;
			button.Bounds = new Rectangle(left, 232, 24, 24);
			button.Click += click;
			Controls.Add(button);
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			try
			{
				// The first check that fails throws, so the message names the first bad field in
				// the order amount, postcode, kind, and no row is added.
				txtAmount.Validate();
				txtPostcode.Validate();
				cboKind.Validate();
			}
			catch (ValidationException ex)
			{
				MessageBox.Show(ex.Message, Program.Title);
				return;
			}

			ListViewItem item = new ListViewItem(new string[] {
				cboKind.SelectedText, txtAmount.Text, DateTime.Today.ToShortDateString() });
			lvwRows.Items.Add(item);

			// SaveSettings writes the value out so the Load handler reads it back at the next
			// start.
			Program.SetSetting("Postcode", txtPostcode.Text);
			Program.SaveSettings();
			Program.WriteLog("Added " + cboKind.SelectedText + " " + txtAmount.Text, txtLog);
		}

		private void btnFind_Click(object sender, EventArgs e)
		{
			Progress progress = new Progress();
			progress.Start += delegate
			{
				try
				{
					// Reset sets the range to the row count; each ShowProgress then steps the bar
					// and throws ActionCancelledException once Cancel is pressed, which ends the
					// loop.
					progress.Reset("Finding", lvwRows.Items.Count);
					foreach (ListViewItem item in lvwRows.Items)
					{
						// A slow search, so that Cancel can be pressed
						Thread.Sleep(500);
						progress.ShowProgress(new ProgressEventArgs(
							item.Text + " " + item.SubItems[1].Text, lvwRows.Items.Count, false));
					}
				}
				catch (ActionCancelledException ex)
				{
					Program.WriteLog(ex.Message, txtLog);
				}
				// Reached after both a finished and a cancelled search.
				progress.Stop();
			};
			progress.Show("Find", false);
		}
	}
}
