using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Brarira.Framework.Forms
{
	/// <summary>
	/// Progress is a Dialog implementation of a ProgressBar
	/// </summary>
	public class Progress : Dialog
	{
		/// <summary>
		/// Resets the device idle timer, so a long run that keeps reporting progress is not treated
		/// as idle.
		/// </summary>
		[DllImport("coredll.dll")]
		private static extern void SystemIdleTimerReset();

		#region Windows Form Designer generated code

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblDescription1;
		private System.Windows.Forms.ProgressBar pbProgress1;
		private System.Windows.Forms.Timer timStart;
		private System.Windows.Forms.ProgressBar pbProgress2;
		private System.Windows.Forms.Label lblDescription2;

		/// <summary>
		/// Initializes the Dialog
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblDescription1 = new System.Windows.Forms.Label();
			this.pbProgress1 = new System.Windows.Forms.ProgressBar();
			this.timStart = new System.Windows.Forms.Timer();
			this.pbProgress2 = new System.Windows.Forms.ProgressBar();
			this.lblDescription2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.btnCancel.Location = new System.Drawing.Point(153, 100);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 20);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblDescription1
			// 
			this.lblDescription1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblDescription1.Location = new System.Drawing.Point(4, 28);
			this.lblDescription1.Name = "lblDescription1";
			this.lblDescription1.Size = new System.Drawing.Size(224, 16);
			this.lblDescription1.Text = "processing...";
			// 
			// pbProgress1
			// 
			this.pbProgress1.Location = new System.Drawing.Point(4, 44);
			this.pbProgress1.Name = "pbProgress1";
			this.pbProgress1.Size = new System.Drawing.Size(224, 16);
			// 
			// timStart
			// 
			this.timStart.Tick += new System.EventHandler(this.timStart_Tick);
			// 
			// pbProgress2
			// 
			this.pbProgress2.Location = new System.Drawing.Point(4, 80);
			this.pbProgress2.Name = "pbProgress2";
			this.pbProgress2.Size = new System.Drawing.Size(224, 16);
			// 
			// lblDescription2
			// 
			this.lblDescription2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.lblDescription2.Location = new System.Drawing.Point(4, 64);
			this.lblDescription2.Name = "lblDescription2";
			this.lblDescription2.Size = new System.Drawing.Size(224, 16);
			this.lblDescription2.Text = "processing...";
			// 
			// Progress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(232, 127);
			this.Controls.Add(this.pbProgress2);
			this.Controls.Add(this.lblDescription2);
			this.Controls.Add(this.lblDescription1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.pbProgress1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Progress";
			this.Text = "Progress";
			this.Controls.SetChildIndex(this.pbProgress1, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.lblDescription1, 0);
			this.Controls.SetChildIndex(this.lblDescription2, 0);
			this.Controls.SetChildIndex(this.pbProgress2, 0);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Dispose of the Dialog
		/// </summary>
		/// <param name="disposing">True to dispose of the controls</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Raised once, from the first timer tick after Show(caption, dualDisplay), so the work
		/// starts only after the dialog has painted.
		/// </summary>
		public event EventHandler Start;

		/// <summary>
		/// Default Constructor for the Progress Dialog
		/// Initializes the Location of the Progress Dialog to 
		/// occupy the bottom 80 pixels of the screen
		/// </summary>
		public Progress()
		{
			InitializeComponent();
			Location = new Point(4, 80);
		}

		/// <summary>
		/// Gets or sets the max value for the Primary progress bar
		/// </summary>
		public int Maximum1
		{
			get { return pbProgress1.Maximum; }
			set
			{
				// Value is clamped first so it never exceeds the new maximum.
				if (pbProgress1.Value > value)
					pbProgress1.Value = value;
				pbProgress1.Maximum = value;
			}
		}

		/// <summary>
		/// Gets or sets the max value for the Secondary progress bar
		/// </summary>
		public int Maximum2
		{
			get { return pbProgress2.Maximum; }
			set
			{
				if (pbProgress2.Value > value)
					pbProgress2.Value = value;
				pbProgress2.Maximum = value;
			}
		}

		/// <summary>
		/// Gets or sets the value for the Primary progress bar
		/// </summary>
		private int Value1
		{
			get { return pbProgress1.Value; }
			set
			{
				// A value above the maximum raises the maximum instead of failing. Every primary
				// change also empties the secondary bar and its label, so each primary step
				// restarts the secondary one.
				if (value > pbProgress1.Maximum)
					pbProgress1.Maximum = value;
				pbProgress1.Value = value;
				lblDescription2.Text = string.Empty;
				pbProgress2.Maximum = 0;
				pbProgress2.Value = 0;
			}
		}

		/// <summary>
		/// Gets or sets the minimum value for the Primary progress bar
		/// </summary>
		private int Minimum1
		{
			get { return pbProgress1.Minimum; }
			set
			{
				if (value < pbProgress1.Value)
					pbProgress1.Value = value;
				pbProgress1.Minimum = value;
			}
		}

		/// <summary>
		/// Gets or sets the value for the Secondary progress bar
		/// </summary>
		private int Value2
		{
			get { return pbProgress2.Value; }
			set
			{
				// A value above the maximum raises the maximum instead of failing.
				if (value > pbProgress2.Maximum)
					pbProgress2.Maximum = value;
				pbProgress2.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum value for the Secondary progress bar
		/// </summary>
		private int Minimum2
		{
			get { return pbProgress2.Minimum; }
			set { pbProgress2.Minimum = value; }
		}

		/// <summary>
		/// Gets or sets whether the progress bar was cancelled
		/// </summary>
		public bool IsCancelled
		{
			get { return _isCancelled; }
		}

		/// <summary>
		/// Picks the bar used when none is named: secondary with two bars, primary with one.
		/// </summary>
		bool _dualDisplay;
		/// <summary>
		/// Set only by the Cancel button and cleared by Show(caption, dualDisplay).
		/// </summary>
		bool _isCancelled;

		/// <summary>
		/// Show the Progress Dialog with a Dual Display (2x progress)
		/// </summary>
		/// <param name="caption">Dialog Caption</param>
		/// <param name="dualDisplay">True to use both progress bars</param>
		public void Show(string caption, bool dualDisplay)
		{
			_dualDisplay = dualDisplay;

			lblDescription2.Visible = dualDisplay;
			pbProgress2.Visible = dualDisplay;
			// Single display drops the second label and bar row, 36 pixels: height 130 becomes 94
			// and Cancel moves from 100 to 64.
			this.Height = dualDisplay ? 130 : 94;
			btnCancel.Top = dualDisplay ? 100 : 64;

			_isCancelled = false;
			btnCancel.Enabled = true;
			Text = caption;

			// The dialog is shown and painted before the timer is enabled, so Start runs with the
			// dialog already on screen.
			Show();
			Application.DoEvents();
			timStart.Enabled = true;
		}

		/// <summary>
		/// Show the Progress Dialog
		/// </summary>
		new private void Show()
		{
			base.Show();
		}

		/// <summary>
		/// Show the Progress Dialog Modally, prevent all input to the application
		/// </summary>
		/// <returns>Dialog Result</returns>
		new private DialogResult ShowDialog()
		{
			return base.ShowDialog();
		}

		/// <summary>
		/// Show progress using a ProgressEventArgs
		/// </summary>
		/// <param name="e">ProgressEventArgs to display the event</param>
		public void ShowProgress(ProgressEventArgs e)
		{
			// Messages are pumped before the check so a pending Cancel click is seen. The worker's
			// loop is then ended by the exception thrown from the next progress call.
			SystemIdleTimerReset();
			Application.DoEvents();
			if (_isCancelled)
				throw new ActionCancelledException();

			ProgressBar progressBar = e.ProgressBar;

			if (progressBar == ProgressBar.Undefined)
				progressBar = _dualDisplay ? ProgressBar.Secondary : ProgressBar.Primary;

			if (e.Reset)
			{
				Reset(e.StatusMessage, e.Maximum, progressBar);
				// Cleared so that reusing the same args object on the next call increments.
				e.Reset = false;
			}
			else
			{
				Increment(e.StatusMessage, e.Maximum, progressBar);
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Increment the progress bar
		/// </summary>
		/// <param name="statusMessage">Status Message to display</param>
		public void Increment(string statusMessage)
		{
			// Re-applies the current maximum of the default bar.
			Increment(statusMessage, _dualDisplay ? Maximum2 : Maximum1, _dualDisplay ? ProgressBar.Secondary : ProgressBar.Primary);
		}

		/// <summary>
		/// Increment the progress bar
		/// </summary>
		/// <param name="statusMessage">Status message to disply</param>
		/// <param name="maximum">Maximum value for the progress bar</param>
		/// <param name="progressBar">Primary on Secondary display</param>
		public void Increment(string statusMessage, int maximum, ProgressBar progressBar)
		{
			Application.DoEvents();
			if (_isCancelled)
				throw new ActionCancelledException();

			switch (progressBar)
			{
				case ProgressBar.Primary:
					// The maximum is set before the increment. Example: maximum 10 and value 3
					// give 4 of 10. A maximum below the current value first lowers the value to
					// it.
					Maximum1 = maximum;
					Value1++;
					lblDescription1.Text = statusMessage;
					break;

				case ProgressBar.Secondary:
					Maximum2 = maximum;
					Value2++;
					lblDescription2.Text = statusMessage;
					break;
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Reset the progress bar
		/// </summary>
		/// <param name="statusMessage">Status message to display</param>
		/// <param name="maximum">Maximum value for the progress bar</param>
		public void Reset(string statusMessage, int maximum)
		{
			Reset(statusMessage, maximum, _dualDisplay ? ProgressBar.Secondary : ProgressBar.Primary);
		}

		/// <summary>
		/// Reset the progress bar
		/// </summary>
		/// <param name="statusMessage">Status message to display</param>
		/// <param name="maximum">Maximum value for the progress bar</param>
		/// <param name="progressBar">Primary or Secondary progress bar</param>
		public void Reset(string statusMessage, int maximum, ProgressBar progressBar)
		{
			Application.DoEvents();
			if (_isCancelled)
				throw new ActionCancelledException();
			switch (progressBar)
			{
				case ProgressBar.Primary:
					// Value goes to 0 before the maximum is set. On the primary bar this also
					// empties the secondary bar.
					Value1 = 0;
					Maximum1 = maximum;
					lblDescription1.Text = statusMessage;
					break;

				case ProgressBar.Secondary:
					Value2 = 0;
					Maximum2 = maximum;
					lblDescription2.Text = statusMessage;
					break;
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Close the Progress Dialog
		/// </summary>
		new private void Close()
		{
			base.Close();
		}

		/// <summary>
		/// Stop the Progress Dialog
		/// </summary>
		public void Stop()
		{
			Close();
			Application.DoEvents();
		}

		private void timStart_Tick(object sender, EventArgs e)
		{
			// Disabled before raising Start, so ticks delivered while the handler pumps messages
			// cannot start the work again.
			timStart.Enabled = false;
			if (Start != null)
				Start(this, new EventArgs());
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Only sets the flag; the work stops when its next ShowProgress, Increment or Reset
			// call throws. The button is disabled so the request is made once.
			_isCancelled = true;
			lblDescription1.Text = "Cancel requested";
			btnCancel.Enabled = false;
			Application.DoEvents();
		}
	}
}
