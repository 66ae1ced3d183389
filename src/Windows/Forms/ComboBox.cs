/*
 * Combo box of ComboItem entries keyed by integer value, with a mandatory check and a read-only
 * look. Fill puts a blank placeholder with value -1 first, then one item per table row. The
 * selection accessors cast every item to ComboItem and read -1 as no selection, which Validate
 * turns into a ValidationException for a mandatory box.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Brarira.Windows.Forms
{
  /// <summary>
  /// Custom ComboBox.
  /// </summary>
  public class ComboBox : System.Windows.Forms.ComboBox
  {
    // Validation Support
    private bool _isMandatory = false;
    private bool _isReadOnly = false;
    private string _caption = null;
    private bool _isEnabled = true;

    public ComboBox()
    {
    }

    public void Fill(DataTable dt, string valueColumn, string displayColumn)
    {
      this.Items.Clear();

      // NOTE: Add as default selection.
      this.Items.Add(new ComboItem(-1, string.Empty));

      // Each row's value column must convert to int: a DBNull or non-numeric value makes
      // Convert.ToInt32 throw partway, leaving only the items added so far.
      foreach (DataRow row in dt.Rows)
      {
        ComboItem item = new ComboItem();
        item.Value = Convert.ToInt32(row[valueColumn]);
        item.Text = Convert.ToString(row[displayColumn]);

        this.Items.Add(item);
      }

      // Leaves nothing selected rather than the placeholder at index 0; SelectedValue reads -1
      // either way.
      SelectedIndex = -1;
    }

    #region Validation Support

    /// <summary>
    /// This is the text that appears to the client and is used for validation display purposes.
    /// </summary>
    public string Caption
    {
      get
      { return (_caption == null) ? "" : _caption; }
      set
      { _caption = value; }
    }

    public bool IsValid
    {
      get
      {
        // Only ApplicationException and its subclasses, such as ValidationException, become false;
        // other exceptions reach the caller.
        try
        {
          Validate();
          return true;
        }
        catch (ApplicationException)
        {
          return false;
        }
      }
    }

    public int SelectedValue
    {
      get
      {
        // The placeholder from Fill also has value -1, so choosing the blank entry reads the same
        // as no selection and fails a mandatory check.
        if (this.SelectedIndex == -1)
        {
          // -1 signifies a non-selection.
          return -1;
        }
        else
        {
          ComboItem item = (ComboItem)this.SelectedItem;
          return item.Value;
        }
      }
      set
      {
        // The first item whose value matches wins; with a filled list, setting -1 selects the
        // placeholder at index 0, and an unknown value clears the selection.
        for (int i = 0; i < this.Items.Count; i++)
        {
          ComboItem item = (ComboItem)this.Items[i];
          if (item.Value == value)
          {
            this.SelectedIndex = i;
            return;
          }
        }

        this.SelectedIndex = -1;
      }
    }

    public string SelectedText
    {
      get
      {
        if (this.SelectedIndex == -1)
        {
          // -1 signifies a non-selection.
          return "";
        }
        else
        {
          ComboItem item = (ComboItem)this.SelectedItem;
          return item.Text;
        }
      }
      set
      {
        for (int i = 0; i < this.Items.Count; i++)
        {
          ComboItem item = (ComboItem)this.Items[i];
          if (item.Text == value)
          {
            this.SelectedIndex = i;
            return;
          }
        }

        this.SelectedIndex = -1;
      }
    }
    #endregion

    public new bool Enabled
    {
      get
      { return _isEnabled; }
      set
      {
        _isEnabled = value;
        base.Enabled = value;
      }
    }

    public bool ReadOnly
    {
      get
      {
        return _isReadOnly;
      }
      set
      {
        _isReadOnly = value;
        // The inner control is enabled only when the box is neither read-only nor switched off
        // through Enabled.
        base.Enabled = !(_isReadOnly) && _isEnabled;
        this.BackColor = (_isReadOnly) ? Color.LightGray : SystemColors.Window;
      }
    }

    public bool IsMandatory
    {
      get { return _isMandatory; }
      set { _isMandatory = value; }
    }

    /// <summary>
    /// Validate the selection of the combo box.
    /// </summary>
    public void Validate()
    {
      if (this.SelectedValue == -1 && _isMandatory)
      {
        throw new ValidationException(_caption + " must be selected.");
      }
    }
  }
}
