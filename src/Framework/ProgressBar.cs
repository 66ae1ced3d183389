/*
 * Names a progress bar; Undefined, declared first, is the default zero value.
 */
namespace Brarira.Framework
{
	public enum ProgressBar
	{
		Undefined,
		Primary,
		Secondary
	}
}
