/*
 * Text box input kinds; Text, declared first, is the default zero value.
 */
namespace Brarira.Windows.Forms
{
    public enum TextBoxStyle
    {
	    Text,
	    Numeric,
		PostCode
    }
}
