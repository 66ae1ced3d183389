/*
 * List view that sorts its items itself when a column header is clicked. Each click flips that
 * column's direction, wraps every item with the column index, sorts the wrappers with a comparer
 * chosen by the header's SortMode, then clears and re-adds the items in the new order. SortIndex
 * and Sort let code pick a column and re-run the sort without a click.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Brarira.Windows.Forms
{
  /// <summary>
  /// List view that sorts its items when a column header is clicked. Every column must be a
  /// Brarira ColumnHeader, or the cast in OnColumnClick throws.
  /// </summary>
  public class ListView : System.Windows.Forms.ListView
  {
    public enum SortMode
    {
      Text,
      Numeric,
      DateTime
    }

    private int _sortColumnIndex = -1;

    protected override void OnColumnClick(ColumnClickEventArgs e)
    {
      // Direction flips before sorting, so with the header starting at false the first click sorts
      // ascending and the next descending.
      ColumnHeader header = (ColumnHeader)Columns[e.Column];
      header.IsAscending = !header.IsAscending;
      _sortColumnIndex = e.Column;

      // Suppresses redrawing while every item is removed and re-added.
      BeginUpdate();

      ArrayList itemValues = new ArrayList();

      for (int n = 0; n < Items.Count; n++)
      {
        itemValues.Add(new SortWrapper(Items[n], e.Column));
      }

      itemValues.Sort(0, itemValues.Count,
        new SortWrapper.SortComparer(header));

      Items.Clear();

      for (int n = 0; n < itemValues.Count; n++)
      {
        Items.Add(((SortWrapper)itemValues[n]).Item);
      }

      EndUpdate();
      base.OnColumnClick(e);
    }

    // SortWrapper is a private class for
    // ordering the items of a ListView.
    private class SortWrapper
    {
      private ListViewItem _item;
      private int _columnIndex;

      internal SortWrapper(ListViewItem item, int columnIndex)
      {
        _item = item;
        _columnIndex = columnIndex;
      }

      public ListViewItem Item
      {
        get { return _item; }
      }

      public int ColumnIndex
      {
        get { return _columnIndex; }
      }

      internal string Text
      {
        // A row with fewer sub-items than columns has empty text there.
        get { return _columnIndex < _item.SubItems.Count ? _item.SubItems[_columnIndex].Text : string.Empty; }
      }

      internal DateTime DateTimeValue
      {
        get
        {
          // A missing sub-item or unparsable text falls to DateTime.MinValue here, and to
          // double.MinValue in NumericValue, so such rows come first ascending and last
          // descending.
          try
          { return DateTime.Parse(_item.SubItems[_columnIndex].Text); }
          catch
          { return DateTime.MinValue; }
        }
      }

      internal double NumericValue
      {
        get
        {
          try
          { return Convert.ToDouble(_item.SubItems[_columnIndex].Text); }
          catch
          { return double.MinValue; }
        }
      }

      // SortComparer is a class used by
      // SortWrapper to order the members of an ArrayList.
      internal class SortComparer : IComparer
      {
        private ColumnHeader _columnHeader;

        internal SortComparer(ColumnHeader columnHeader)
        {
          _columnHeader = columnHeader;
        }

        public int Compare(object x, object y)
        {
          SortWrapper itemX = (SortWrapper)x;
          SortWrapper itemY = (SortWrapper)y;

          // Multiplying by -1 reverses the order for descending; Text mode uses string comparison.
          switch (_columnHeader.SortMode)
          {
            case SortMode.Numeric:
              return itemX.NumericValue.CompareTo(itemY.NumericValue) *
                (_columnHeader.IsAscending ? 1 : -1);

            case SortMode.DateTime:
              return itemX.DateTimeValue.CompareTo(itemY.DateTimeValue) *
                (_columnHeader.IsAscending ? 1 : -1);

            default:
              return itemX.Text.CompareTo(itemY.Text) *
                (_columnHeader.IsAscending ? 1 : -1);
          }
        }
      }
    }
    public int SortIndex
    {
      get
      {
        return _sortColumnIndex;
      }
      set
      {
        _sortColumnIndex = value;

        // Setting a column toggles its direction; Sort toggles again and OnColumnClick once more,
        // so SortIndex = 2 on a fresh header (false) followed by Sort() ends ascending.
        if (_sortColumnIndex != -1)
        {
          ColumnHeader header = (ColumnHeader)Columns[_sortColumnIndex];
          header.IsAscending = !header.IsAscending;
        }
      }
    }
    public void Sort()
    {
      if (_sortColumnIndex == -1)
        return;

      // This toggle cancels the one in OnColumnClick, so Sort repeats the last order instead of
      // reversing it.
      ColumnHeader header = (ColumnHeader)Columns[_sortColumnIndex];
      header.IsAscending = !header.IsAscending;
      this.OnColumnClick(new ColumnClickEventArgs(_sortColumnIndex));
    }
  }
}
