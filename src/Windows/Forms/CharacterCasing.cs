/*
 * Text casing choices; Lower, declared first, is the default zero value.
 */
namespace Brarira.Windows.Forms
{
    public enum CharacterCasing
    {
        Lower,
        Normal,
        Upper
    }
}
