namespace Brarira.Windows.Forms
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Reflection;
	using Brarira.Framework;

	public class ActionButton : PictureBox
	{
		
		ActionButtonStyle style;
		string hilightImage;
		string enabledImage;
		string disabledImage;
		string pressedImage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ActionButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public ActionButtonStyle Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
				
				string image;
				// Presets map to a base name. Cancel uses "Undo", so its enabled picture is
				// "Undo_enabled.bmp", read from "Brarira.Framework.Images.Undo_enabled.bmp".
				switch(this.style) 
				{
					case ActionButtonStyle.Add:
						image = "New";
						break;
					case ActionButtonStyle.Edit:
						image = "Edit";
						break;
					case ActionButtonStyle.Find:
						image = "Find";
						break;
					case ActionButtonStyle.Delete:
						image = "Delete";
						break;
					case ActionButtonStyle.Save:
						image = "Save";
						break;
					case ActionButtonStyle.Cancel:
						image = "Undo";
						break;
					case ActionButtonStyle.Close:					
						image = "Close";
						break;
					case ActionButtonStyle.Goto:
						image = "Goto";
						break;
					case ActionButtonStyle.Up:
						image = "Up";
						break;
					case ActionButtonStyle.Down:
						image = "Down";
						break;
					// Custom and any other value clear every name and load nothing. The custom
					// setters ignore input unless Style is already Custom, so set Style first.
					default:
						this.hilightImage = string.Empty;
						this.enabledImage = string.Empty;
						this.disabledImage = string.Empty;
						this.pressedImage = string.Empty;
						return;
				}

				this.hilightImage = image + "_pressed" + ".bmp";
				this.enabledImage = image + "_enabled" + ".bmp";
				this.disabledImage = image + "_disabled" + ".bmp";
				this.pressedImage = image + "_pressed" + ".bmp";

				// Shows the picture for the current enabled state at once.
				this.LoadImage(this.Enabled ? this.enabledImage : this.disabledImage);
			}
		}

		public string HiLightImage
		{
			set 
			{
				if(this.style != ActionButtonStyle.Custom) return;
				this.hilightImage = value;
			}
		}
		
		public string EnabledImage
		{
			set 
			{
				if(this.style != ActionButtonStyle.Custom) return;
				this.enabledImage = value;
				if(this.Enabled)
					LoadImage(this.enabledImage);
			}
		}

		public string DisabledImage
		{
			set 
			{
				if(this.style != ActionButtonStyle.Custom) return;
				this.disabledImage = value;
				if(!this.Enabled)
					LoadImage(this.disabledImage);
			}
		}

		/// <summary>
		/// Only stored here; it is shown on the next mouse down.
		/// </summary>
		public string PressedImage
		{
			set{
				if(this.style != ActionButtonStyle.Custom) return;
				this.pressedImage = value;
			}
		}

		/// <summary>
		/// A missing or unreadable resource is swallowed and the previous picture stays. For
		/// Custom the name must be the full manifest resource name in Program.Assembly. Preset
		/// styles skip empty names.
		/// </summary>
		private void LoadImage(string imageName)
		{
			
			try
			{
				Image oldImage = this.Image;
				if(this.Style == ActionButtonStyle.Custom)
				{
					this.Image = new Bitmap(Program.Assembly.GetManifestResourceStream(imageName));
				}
				else
				{
					if(imageName != string.Empty)
					{
						string path = "Brarira.Framework.Images." + imageName;
						this.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(path));
					}
				}
				// The replaced picture was made here, so it is freed once the new one shows.
				if(oldImage != null && oldImage != this.Image)
					oldImage.Dispose();
			}
			catch
			{
			}
		}

		#region override inherited methods
		/// <summary>
		/// The pressed picture shows only while enabled, so a disabled button keeps its disabled
		/// picture.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(this.Enabled)
				LoadImage(this.pressedImage);
			base.OnMouseDown (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(this.Enabled)
				LoadImage(this.enabledImage);
			base.OnMouseUp (e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			LoadImage(this.Enabled ? this.enabledImage : this.disabledImage);
		}


		#endregion 

		#region Component Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SizeMode = PictureBoxSizeMode.StretchImage;
		}
	}
}
