/*
 * Action button kinds; Custom, declared first, is the default zero value.
 */
namespace Brarira.Windows.Forms
{
    public enum ActionButtonStyle
    {
        Custom,
        Add,
        Edit,
        Find,
        Delete,
        Save,
        Cancel,
        Close,
        Goto,
        Up,
        Down
    }
}
