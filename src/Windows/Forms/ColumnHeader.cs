/*
 * Column header that carries the sort state the list view reads when it is clicked: a direction
 * flag, flipped on every sort, and a SortMode choosing text, numeric or date comparison.
 */
using System.Windows.Forms;

namespace Brarira.Windows.Forms
{
  public class ColumnHeader : System.Windows.Forms.ColumnHeader
  {
    private bool _isAscending;
    private ListView.SortMode _sortMode;

    public ColumnHeader()
    {
      // Starts false, so the first click flips it to ascending.
      _isAscending = false;
    }

    public ColumnHeader(string text, int width, HorizontalAlignment textAlign)
    {
      Text = text;
      Width = width;
      TextAlign = textAlign;
      _isAscending = false;
    }

    internal bool IsAscending
    {
      get
      {
        return _isAscending;
      }
      set
      {
        _isAscending = value;
      }
    }

    public ListView.SortMode SortMode
    {
      get
      {
        return _sortMode;
      }
      set
      {
        _sortMode = value;
      }
    }
  }
}
