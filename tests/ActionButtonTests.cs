/*
 * Checks how ActionButton picks its picture: by preset style, a different picture while disabled,
 * and for the Custom style a bitmap read from the app's embedded resources.
 */
using System;
using System.Drawing;
using System.Linq;
using Brarira.Windows.Forms;
using Xunit;
using Program = Brarira.Framework.CE.Program;

namespace Brarira.Tests
{
	public class ActionButtonTests
	{
		const string Picture = "Brarira.Tests.Images.Pic.bmp";

		/// <summary>
		/// Compares pictures by their top-left pixel only.
		/// </summary>
		static int Colour(ActionButton button)
		{
			return ((Bitmap)button.Image).GetPixel(0, 0).ToArgb();
		}

		[Fact]
		public void EachPresetStyleShowsItsPicture()
		{
			// Skip(1) leaves out the enum's first value, so only the values after it must carry a
			// picture.
			foreach (ActionButtonStyle style in Enum.GetValues(typeof(ActionButtonStyle))
			                                        .Cast<ActionButtonStyle>().Skip(1))
			{
				ActionButton button = new ActionButton();
				button.Style = style;
				Assert.True(button.Image != null, style + " shows no picture");
			}
		}

		[Fact]
		public void DisablingAPresetButtonShowsItsDisabledPicture()
		{
			ActionButton button = new ActionButton();
			button.Style = ActionButtonStyle.Save;
			int enabled = Colour(button);
			button.Enabled = false;
			Assert.NotEqual(enabled, Colour(button));
			button.Enabled = true;
			Assert.Equal(enabled, Colour(button));
		}

		[Fact]
		public void CustomStyleTakesThePictureFromTheAppsResources()
		{
			// App.Start makes the test assembly the app, so resource names resolve in it.
			App.Start();
			ActionButton button = new ActionButton();
			button.Style = ActionButtonStyle.Find;
			Image preset = button.Image;
			button.EnabledImage = Picture;
			// Under a preset style, EnabledImage leaves the preset picture in place.
			Assert.Same(preset, button.Image);
			button.Style = ActionButtonStyle.Custom;
			button.EnabledImage = Picture;
			Assert.Equal(Color.Red.ToArgb(), Colour(button));
		}

		[Fact]
		public void GetResourceImageReadsTheAppsPictureByFileName()
		{
			App.Start();
			Assert.Equal(Color.Red.ToArgb(), Program.GetResourceImage("Pic.bmp").GetPixel(0, 0).ToArgb());
			Assert.Null(Program.GetResourceImage("Missing.bmp"));
		}
	}
}
