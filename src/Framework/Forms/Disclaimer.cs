/*
 * Shows a modal startup dialog with a read-only text box and buttons that return OK, Retry
 * (Register) or Cancel as the DialogResult. The caller picks the mode: ShowRegister builds an
 * evaluation notice, and ShowDisclaimer loads the disclaimer text. Each method sets which buttons
 * are visible and fills the text box before calling ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Brarira.Framework;

namespace Brarira.Framework.Forms
{
	/// <summary>
	/// Dialog for the disclaimer and shareware messages on startup
	/// </summary>
	public class Disclaimer : Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnRegister;
		private System.Windows.Forms.TextBox txtDisclaimer;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.MainMenu mnuMain;

		/// <summary>
		/// Constructor for the disclaimer dialog
		/// </summary>
		public Disclaimer()
		{
			InitializeComponent();
			Text = CE.Program.Title;
		}

		new public DialogResult ShowRegister(int daysLeft)
		{
			// A negative count is clamped to zero, so the expired-trial message appears instead of
			// a negative day count.
			if (daysLeft < 0)
				daysLeft = 0;

			// At zero days OK is hidden, so the dialog can only return Retry or Cancel.
			btnOK.Visible = daysLeft > 0;
			btnRegister.Visible = true;

			txtDisclaimer.Text = "This product is unregistered.  You may evaluate the product for 30 days, after which you must purchase a licence in order to continue using it.\r\n\r\n";

			if (daysLeft > 0)
				txtDisclaimer.Text += "You have " + daysLeft.ToString() + " days of evaluation left.\r\n\r\n";
			else
				txtDisclaimer.Text += "Your evaluation period has expired.\r\n\r\n";

			// The distributor match ignores case. An empty or unknown value lists the program
			// website and both stores.
			switch (Program.GetSetting("Distributor", "").ToLower())
			{
				case "handango":
					txtDisclaimer.Text += "You may purchase from:\r\n* www.handango.com";
					break;
				case "pocketgear":
					txtDisclaimer.Text += "You may purchase from:\r\n* www.pocketgear.com";
					break;
				default:
					txtDisclaimer.Text += "You may purchase from:\r\n* " + CE.Program.Website + "\r\n* www.pocketgear.com\r\n* www.handango.com";
					break;
			}
			return base.ShowDialog();
		}

		new public DialogResult ShowDisclaimer()
		{
			btnOK.Visible = true;
			// Product id 15 checks the combo registration instead of IsRegistered.
			if (CE.Program.ProductId == 15)
				btnRegister.Visible = !CE.Program.IsNavStationRegistered(NavStationProduct.Combo);
			else
				btnRegister.Visible = !CE.Program.IsRegistered;
			txtDisclaimer.Text = CE.Program.DisclaimerText;
			// The cursor is set back to the default so the modal dialog opens without a busy
			// cursor.
			Cursor.Current = Cursors.Default;
			return base.ShowDialog();
		}
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnRegister = new System.Windows.Forms.Button();
			this.txtDisclaimer = new System.Windows.Forms.TextBox();
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnCancel.Location = new System.Drawing.Point(164, 241);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 22);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnOK.Location = new System.Drawing.Point(4, 241);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 22);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// btnRegister
			// 
			this.btnRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRegister.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.btnRegister.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnRegister.Location = new System.Drawing.Point(84, 241);
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.Size = new System.Drawing.Size(72, 22);
			this.btnRegister.TabIndex = 2;
			this.btnRegister.Text = "Register";
			// 
			// txtDisclaimer
			// 
			this.txtDisclaimer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDisclaimer.BackColor = System.Drawing.Color.White;
			this.txtDisclaimer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.txtDisclaimer.Location = new System.Drawing.Point(4, 4);
			this.txtDisclaimer.Multiline = true;
			this.txtDisclaimer.Name = "txtDisclaimer";
			this.txtDisclaimer.ReadOnly = true;
			this.txtDisclaimer.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtDisclaimer.Size = new System.Drawing.Size(232, 233);
			this.txtDisclaimer.TabIndex = 0;
			this.txtDisclaimer.TabStop = false;
			// 
			// Disclaimer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.txtDisclaimer);
			this.Controls.Add(this.btnRegister);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.MaximizeBox = false;
			this.Menu = this.mnuMain;
			this.MinimizeBox = false;
			this.Name = "Disclaimer";
			this.Text = "Disclaimer";
			this.ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion
	}
}
