/*
 * Signature for handlers of progress events that carry a ProgressEventArgs.
 */
using System.Windows.Forms;

namespace Brarira.Framework
{
	public delegate void ProgressEventHandler(object sender,
			ProgressEventArgs e);
}
