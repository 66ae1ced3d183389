using System.Windows.Forms;

namespace Brarira.Framework.Forms
{
	/// <summary>
	/// Base form of the framework's dialogs
	/// </summary>
	public class Dialog : Form
	{
	}
}
