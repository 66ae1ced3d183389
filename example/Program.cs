/*
 * Sets the application details on the framework's static Program before Initialize, and runs the
 * main form only when Initialize returns true.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Brarira.Example
{
	/// <summary>
	/// Application entry point.
	/// </summary>
	public class Program : Brarira.Framework.CE.Program
	{
		[STAThread]
		static void Main()
		{
			SetAssembly(Assembly.GetExecutingAssembly());
			Company = "Brarira";
			Title = "Example";
			ProductId = 20;
			DisclaimerText = "This example is given as it is, with no warranty.";

			if (Initialize())
				Application.Run(new MainForm());
		}
	}
}
