/*
 * Two border styles; FixedSingle, declared first, is the default zero value.
 */
namespace Brarira.Windows.Forms
{
    public enum BorderStyle
    {
        FixedSingle,
        Fixed3D
    }
}
