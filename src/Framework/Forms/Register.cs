/*
 * Collects a five-digit registration code through an on-screen keypad and passes it, with a year,
 * to Program.Register. Each digit button click writes its caption into the next of five read-only
 * boxes, and the shared clickNumber counter tracks which box is next. The fifth click triggers the
 * registration attempt. Success sets DialogResult to Yes; failure shows an error and calls
 * btnClear_Click, which empties the boxes and resets the counter so entry starts over. The year
 * comes from nudYear when the constructor was told one is required, and is 1 otherwise.
 */
namespace Brarira.Framework.Forms
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class Register : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mnuMain;

		public Register(bool requiresYear)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text=Brarira.Framework.CE.Program.Title;
			this.requiresYear=requiresYear;
			if ( this.requiresYear ) 
			{
				nudYear.Minimum=2001;
				// Maximum is raised before Value is set because NumericUpDown rejects a Value
				// outside Minimum..Maximum, and the designer's maximum of 2005 would otherwise cap
				// it.
				nudYear.Maximum=DateTime.Today.Year+1;
				nudYear.Value=DateTime.Today.Year;
				nudYear.Visible=true;
				txtYear.Visible=true;
			}
		}

		public string OwnerName
		{
			set
			{
				lblOwnerName.Text="Owner: "+value;
			}
		}

		private void InitializeComponent()
		{
			this.txt1 = new System.Windows.Forms.TextBox();
			this.txt2 = new System.Windows.Forms.TextBox();
			this.txt3 = new System.Windows.Forms.TextBox();
			this.txt4 = new System.Windows.Forms.TextBox();
			this.txt5 = new System.Windows.Forms.TextBox();
			this.btnNumber1 = new System.Windows.Forms.Button();
			this.btnNumber2 = new System.Windows.Forms.Button();
			this.btnNumber3 = new System.Windows.Forms.Button();
			this.btnNumber4 = new System.Windows.Forms.Button();
			this.btnNumber5 = new System.Windows.Forms.Button();
			this.btnNumber6 = new System.Windows.Forms.Button();
			this.btnNumber7 = new System.Windows.Forms.Button();
			this.btnNumber8 = new System.Windows.Forms.Button();
			this.btnNumber9 = new System.Windows.Forms.Button();
			this.btnNumber0 = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.nudYear = new System.Windows.Forms.NumericUpDown();
			this.txtYear = new System.Windows.Forms.Label();
			this.lblOwnerName = new System.Windows.Forms.Label();
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.SuspendLayout();
			// 
			// txt1
			// 
			this.txt1.BackColor = System.Drawing.Color.White;
			this.txt1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.txt1.Location = new System.Drawing.Point(33, 56);
			this.txt1.Name = "txt1";
			this.txt1.ReadOnly = true;
			this.txt1.Size = new System.Drawing.Size(30, 29);
			this.txt1.TabIndex = 18;
			// 
			// txt2
			// 
			this.txt2.BackColor = System.Drawing.Color.White;
			this.txt2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.txt2.Location = new System.Drawing.Point(69, 56);
			this.txt2.Name = "txt2";
			this.txt2.ReadOnly = true;
			this.txt2.Size = new System.Drawing.Size(30, 29);
			this.txt2.TabIndex = 17;
			// 
			// txt3
			// 
			this.txt3.BackColor = System.Drawing.Color.White;
			this.txt3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.txt3.Location = new System.Drawing.Point(105, 56);
			this.txt3.Name = "txt3";
			this.txt3.ReadOnly = true;
			this.txt3.Size = new System.Drawing.Size(30, 29);
			this.txt3.TabIndex = 16;
			// 
			// txt4
			// 
			this.txt4.BackColor = System.Drawing.Color.White;
			this.txt4.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.txt4.Location = new System.Drawing.Point(141, 56);
			this.txt4.Name = "txt4";
			this.txt4.ReadOnly = true;
			this.txt4.Size = new System.Drawing.Size(30, 29);
			this.txt4.TabIndex = 15;
			// 
			// txt5
			// 
			this.txt5.BackColor = System.Drawing.Color.White;
			this.txt5.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.txt5.Location = new System.Drawing.Point(177, 56);
			this.txt5.Name = "txt5";
			this.txt5.ReadOnly = true;
			this.txt5.Size = new System.Drawing.Size(30, 29);
			this.txt5.TabIndex = 14;
			// 
			// btnNumber1
			// 
			this.btnNumber1.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular);
			this.btnNumber1.Location = new System.Drawing.Point(33, 91);
			this.btnNumber1.Name = "btnNumber1";
			this.btnNumber1.Size = new System.Drawing.Size(30, 30);
			this.btnNumber1.TabIndex = 13;
			this.btnNumber1.Text = "1";
			this.btnNumber1.Click += new System.EventHandler(this.btnNumber_Click);
			// 
			// btnNumber2
			// 
			this.btnNumber2.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular);
			this.btnNumber2.Location = new System.Drawing.Point(69, 91);
			this.btnNumber2.Name = "btnNumber2";
			this.btnNumber2.Size = new System.Drawing.Size(30, 30);
			this.btnNumber2.TabIndex = 12;
			this.btnNumber2.Text = "2";
			this.btnNumber2.Click += new System.EventHandler(this.btnNumber_Click);
			// 
			// btnNumber3
			// 
			this.btnNumber3.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular);
			this.btnNumber3.Location = new System.Drawing.Point(105, 91);
			this.btnNumber3.Name = "btnNumber3";
			this.btnNumber3.Size = new System.Drawing.Size(30, 30);
			this.btnNumber3.TabIndex = 11;
			this.btnNumber3.Text = "3";
			this.btnNumber3.Click += new System.EventHandler(this.btnNumber_Click);
			// 
			// btnNumber4
			// 
			this.btnNumber4.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular);
			this.btnNumber4.Location = new System.Drawing.Point(141, 91);
			this.btnNumber4.Name = "btnNumber4";
			this.btnNumber4.Size = new System.Drawing.Size(30, 30);
			this.btnNumber4.TabIndex = 10;
			this.btnNumber4.Text = "4";
			this.btnNumber4.Click += new System.EventHandler(this.btnNumber_Click);
			// 
			// btnNumber5
			// 
			this.btnNumber5.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular);
			this.btnNumber5.Location = new System.Drawing.Point(177, 91);
			this.btnNumber5.Name = "btnNumber5";
			this.btnNumber5.Size = new System.Drawing.Size(30, 30);
			this.btnNumber5.TabIndex = 9;
			this.btnNumber5.Text = "5";
			this.btnNumber5.Click += new System.EventHandler(this.btnNumber_Click);
			// 
			// btnNumber6
			// 
			this.btnNumber6.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular);
			this.btnNumber6.Location = new System.Drawing.Point(33, 127);
			this.btnNumber6.Name = "btnNumber6";
			this.btnNumber6.Size = new System.Drawing.Size(30, 30);
			this.btnNumber6.TabIndex = 8;
			this.btnNumber6.Text = "6";
			this.btnNumber6.Click += new System.EventHandler(this.btnNumber_Click);
			// 
			// btnNumber7
			// 
			this.btnNumber7.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular);
			this.btnNumber7.Location = new System.Drawing.Point(69, 127);
			this.btnNumber7.Name = "btnNumber7";
			this.btnNumber7.Size = new System.Drawing.Size(30, 30);
			this.btnNumber7.TabIndex = 7;
			this.btnNumber7.Text = "7";
			this.btnNumber7.Click += new System.EventHandler(this.btnNumber_Click);
			// 
			// btnNumber8
			// 
			this.btnNumber8.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular);
			this.btnNumber8.Location = new System.Drawing.Point(105, 127);
			this.btnNumber8.Name = "btnNumber8";
			this.btnNumber8.Size = new System.Drawing.Size(30, 30);
			this.btnNumber8.TabIndex = 6;
			this.btnNumber8.Text = "8";
			this.btnNumber8.Click += new System.EventHandler(this.btnNumber_Click);
			// 
			// btnNumber9
			// 
			this.btnNumber9.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular);
			this.btnNumber9.Location = new System.Drawing.Point(141, 127);
			this.btnNumber9.Name = "btnNumber9";
			this.btnNumber9.Size = new System.Drawing.Size(30, 30);
			this.btnNumber9.TabIndex = 5;
			this.btnNumber9.Text = "9";
			this.btnNumber9.Click += new System.EventHandler(this.btnNumber_Click);
			// 
			// btnNumber0
			// 
			this.btnNumber0.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Regular);
			this.btnNumber0.Location = new System.Drawing.Point(177, 127);
			this.btnNumber0.Name = "btnNumber0";
			this.btnNumber0.Size = new System.Drawing.Size(30, 30);
			this.btnNumber0.TabIndex = 4;
			this.btnNumber0.Text = "0";
			this.btnNumber0.Click += new System.EventHandler(this.btnNumber_Click);
			// 
			// btnClear
			// 
			this.btnClear.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.btnClear.Location = new System.Drawing.Point(141, 163);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(66, 23);
			this.btnClear.TabIndex = 3;
			this.btnClear.Text = "Clear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// nudYear
			// 
			this.nudYear.Location = new System.Drawing.Point(105, 28);
			this.nudYear.Maximum = new System.Decimal(new int[] {
																	2005,
																	0,
																	0,
																	0});
			this.nudYear.Minimum = new System.Decimal(new int[] {
																	2001,
																	0,
																	0,
																	0});
			this.nudYear.Name = "nudYear";
			this.nudYear.Size = new System.Drawing.Size(64, 22);
			this.nudYear.TabIndex = 2;
			this.nudYear.Value = new System.Decimal(new int[] {
																  2001,
																  0,
																  0,
																  0});
			this.nudYear.Visible = false;
			// 
			// txtYear
			// 
			this.txtYear.BackColor = System.Drawing.Color.LightSteelBlue;
			this.txtYear.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.txtYear.Location = new System.Drawing.Point(62, 28);
			this.txtYear.Name = "txtYear";
			this.txtYear.Size = new System.Drawing.Size(35, 20);
			this.txtYear.Text = "Year:";
			this.txtYear.Visible = false;
			// 
			// lblOwnerName
			// 
			this.lblOwnerName.BackColor = System.Drawing.Color.LightSteelBlue;
			this.lblOwnerName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblOwnerName.Location = new System.Drawing.Point(4, 4);
			this.lblOwnerName.Name = "lblOwnerName";
			this.lblOwnerName.Size = new System.Drawing.Size(216, 16);
			this.lblOwnerName.Text = "Owner:";
			// 
			// Register
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.LightSteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.lblOwnerName);
			this.Controls.Add(this.txtYear);
			this.Controls.Add(this.nudYear);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnNumber0);
			this.Controls.Add(this.btnNumber9);
			this.Controls.Add(this.btnNumber8);
			this.Controls.Add(this.btnNumber7);
			this.Controls.Add(this.btnNumber6);
			this.Controls.Add(this.btnNumber5);
			this.Controls.Add(this.btnNumber4);
			this.Controls.Add(this.btnNumber3);
			this.Controls.Add(this.btnNumber2);
			this.Controls.Add(this.btnNumber1);
			this.Controls.Add(this.txt5);
			this.Controls.Add(this.txt4);
			this.Controls.Add(this.txt3);
			this.Controls.Add(this.txt2);
			this.Controls.Add(this.txt1);
			this.MaximizeBox = false;
			this.Menu = this.mnuMain;
			this.MinimizeBox = false;
			this.Name = "Register";
			this.Text = "Register";
			this.ResumeLayout(false);

		}
		#region Dispose
    
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion


		#region Private fields
		private System.Windows.Forms.TextBox txt1;
		private System.Windows.Forms.TextBox txt2;
		private System.Windows.Forms.TextBox txt3;
		private System.Windows.Forms.TextBox txt4;
		private System.Windows.Forms.TextBox txt5;
		private System.Windows.Forms.Button btnNumber1;
		private System.Windows.Forms.Button btnNumber2;
		private System.Windows.Forms.Button btnNumber3;
		private System.Windows.Forms.Button btnNumber4;
		private System.Windows.Forms.Button btnNumber5;
		private System.Windows.Forms.Button btnNumber6;
		private System.Windows.Forms.Button btnNumber7;
		private System.Windows.Forms.Button btnNumber8;
		private System.Windows.Forms.Button btnNumber9;
		private System.Windows.Forms.Button btnNumber0;
		private System.Windows.Forms.Button btnClear;
		/// <summary>
		/// Digits entered since the last clear; after the fifth, further clicks fall to the default
		/// case and are ignored until Clear or a failed attempt resets it.
		/// </summary>
		private int clickNumber = 0;
		private bool requiresYear;
		#endregion
		private System.Windows.Forms.NumericUpDown nudYear;
		private System.Windows.Forms.Label txtYear;
		private System.Windows.Forms.Label lblOwnerName;

		#region Event Handlers
		private void btnNumber_Click(object sender, System.EventArgs e)
		{
			// The digit is read from the button caption, so one handler serves all ten buttons.
			string btNo=((System.Windows.Forms.Button)sender).Text;
			clickNumber+=1;
			switch (clickNumber)
			{
				case 1:
					txt1.Text=btNo;
					break;
				case 2:
					txt2.Text=btNo;
					break;
				case 3:
					txt3.Text=btNo;
					break;
				case 4:
					txt4.Text=btNo;
					break;
				case 5:
					txt5.Text=btNo;
					int year;
					if (requiresYear)
						year=(int)nudYear.Value;
					else
						year=1;
					if (Brarira.Framework.CE.Program.Register(txt1.Text+txt2.Text+txt3.Text+txt4.Text+txt5.Text,year))
					{
						MessageBox.Show("Thank you.\nYour product has been registered sucessfully.",
							Brarira.Framework.CE.Program.Title,MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
						// Setting DialogResult closes a form shown with ShowDialog and reports Yes
						// to the caller.
						this.DialogResult=DialogResult.Yes;
					}
					else
					{
						MessageBox.Show("The registration code supplied does not match the device Owner Name.\nPlease enter the correct registration code.",
							Brarira.Framework.CE.Program.Title,MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
						btnClear_Click(sender, e);
					}
					break;
				default:
					break;
			}			
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			clickNumber=0;
			txt1.Text="";
			txt2.Text="";
			txt3.Text="";
			txt4.Text="";
			txt5.Text="";
		}
		#endregion
	}
}
