/*
 * Pairs an integer value with display text for the combo box; ToString returns only the text, so
 * the list shows the text while code reads Value.
 */
namespace Brarira.Windows.Forms
{
  public class ComboItem
  {
    private int _value;
    private string _text;

    public ComboItem() {}
    public ComboItem(int value, string text)
    {
      _value = value;
      _text = text;
    }

    public int Value
    {
      get { return _value; }
      set { _value = value; }
    }

    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    // NOTE: Current desire is to see what text was selected.
    public override string ToString()
    {
      return _text;
    }
  }
}
