	/*
	 * Extends the standard text box so that a Style setting drives formatting, key filtering and
	 * validation. The Text setter reformats Numeric input to a fixed number of decimals through
	 * ConvertToDouble, and DecimalPlaces, NumericValue and OnLostFocus all route values back
	 * through it. OnKeyPress filters keys with IsNumericKeyValid and applies the custom letter
	 * casing. The focus handlers raise the soft input panel through coredll and, on leaving,
	 * colour the background from IsValid.
	 */
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Globalization;
	using System.Runtime.InteropServices;

	namespace Brarira.Windows.Forms
	{
	public class TextBox : System.Windows.Forms.TextBox
	{
		
		enum SIPStatus { SIPF_OFF = 0, SIPF_ON = 1 };
		[DllImport("coredll.dll")]
		extern static int SipShowIM(SIPStatus i);

		private TextBoxStyle _style;
		private CharacterCasing _characterCasing = CharacterCasing.Normal;
		private bool _isMandatory;
		private int _decimalPlaces;
		private string _caption;
		private double _minValue = -999999999.0;
		private double _maxValue = 999999999.0;

		/// <summary>
		/// Numeric limits input to 10 characters and right-aligns it; PostCode forces upper case
		/// and 9 characters; other styles keep the previous settings. Text is then cleared.
		/// </summary>
		public TextBoxStyle Style
		{
			get {return _style;}
			set 
			{
				_style = value;
				switch (_style)
				{
					case TextBoxStyle.Numeric:
						this.MaxLength = 10;
						this.TextAlign = HorizontalAlignment.Right;
						break;
					case TextBoxStyle.PostCode:
						CharacterCasing=Brarira.Windows.Forms.CharacterCasing.Upper;
						this.MaxLength = 9;
						break;
				}	
				this.Text = "";
			}
		}

		/// <summary>
		/// Applied only by OnKeyPress to typed letters; text assigned in code keeps its case.
		/// </summary>
		public CharacterCasing CharacterCasing
		{
			get {return _characterCasing;}
			set {_characterCasing=value;}
		}

		public string Caption
		{
			get 
			{
				if (_caption == null)
					return "";
				else
					return _caption;
			}
			set {_caption = value;}
		}

		public bool IsValid
		{
			get 
			{
				try
				{
					// Generate an exception if the validation fails
					this.Validate();
					return true;
				}
				catch (ApplicationException)
				{
					return false;
				}
			}			
		}

		public bool IsMandatory
		{
			get {return _isMandatory;}
			set {_isMandatory = value;}
		}

		public int DecimalPlaces
		{
			get {return _decimalPlaces;}
			set 
			{
				_decimalPlaces = value;
				// Self-assignment sends the current text back through the Text setter, so a
				// Numeric value is reformatted to the new precision, for example 3.14159 becoming
				// 3.14 with two places.
				this.Text = this.Text;
			}
		}

		public double MinNumericValue 
		{
			get {return _minValue;}
			set {_minValue = value;}
		}

		public double MaxNumericValue 
		{
			get {return _maxValue;}
			set {_maxValue = value;}
		}

		public override string Text
		{
			get { return base.Text; }
			set 
			{
				// Numeric text is parsed and rewritten with the 'f' format, so with two places and
				// a point separator "12,5" is stored as "12.50"; unparseable text becomes zero.
				switch (_style)
				{
					case TextBoxStyle.Numeric:
						if (value.Length == 0)
						{
							base.Text = "";
							return;
						}
						value = ConvertToDouble(value).ToString("f" + _decimalPlaces.ToString());
						break;
					default:
						break;
				}
				base.Text = value;
			}
		}

		public double NumericValue
		{
			get 
			{
				if (_style == TextBoxStyle.Numeric)
				{
					try {return Double.Parse(this.Text);}
					catch {return 0;}
				}
				else
					return 0;
			}
			set
			{
				if (_style == TextBoxStyle.Numeric)
					this.Text = value.ToString("f" + _decimalPlaces.ToString());
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			switch (_style)
			{
				case TextBoxStyle.Numeric:
					// Prevent invalid entries
					e.Handled = !IsNumericKeyValid(e.KeyChar);
					break;
				default:
					break;
				}

			// Letters are rebuilt into the text by hand: the selection is replaced by the cased
			// letter, the result is cut to MaxLength and the caret is placed after it. With "ab",
			// caret 1 and upper casing, 'x' gives "aXb". Handled stops a second insert.
			if (Char.IsLetter(e.KeyChar) && _characterCasing != CharacterCasing.Normal)
			{
				string charToAdd = "";
				switch (_characterCasing)
				{
					case CharacterCasing.Upper:
						charToAdd = Char.ToUpper(e.KeyChar).ToString();
						break;
					case CharacterCasing.Lower:
						charToAdd = Char.ToLower(e.KeyChar).ToString();
						break;
				}
				int selectionStart = this.SelectionStart;
				string text = "";				
				if (selectionStart > 0)
					text = this.Text.Substring(0, selectionStart);
				text += charToAdd;

				if (selectionStart + this.SelectionLength < this.Text.Length)
					text += this.Text.Substring(selectionStart + this.SelectionLength);
				if (text.Length > this.MaxLength)
					text = text.Substring(0, this.MaxLength);
				this.Text = text;
				this.SelectionStart = selectionStart + 1;
				e.Handled = true;
			}
			base.OnKeyPress (e);
		}
		
		protected override void OnTextChanged(EventArgs e)
		{
			switch (_style)
			{
				case TextBoxStyle.Numeric:
					this.ForeColor = this.Text.StartsWith("-") ? Color.Red : Color.Black;
					break;
				default:
					break;
			}

			base.OnTextChanged (e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			if (this.Enabled && !this.ReadOnly)
				SipShowIM(SIPStatus.SIPF_ON);
			base.OnGotFocus (e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if (this.Enabled && !this.ReadOnly)
			{
				// Every style but PostCode is reformatted through the Text setter before IsValid
				// picks the background colour.
				switch (_style)
				{
					case TextBoxStyle.PostCode:
						break;
					default:
						this.Text = this.Text;
						break;
				}
				this.BackColor = this.IsValid ? SystemColors.Window : Color.Tomato;
			}
			base.OnLostFocus (e);
		}

		#region Dispose
    
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Validates the content of the text box and throws a ValidationException if it is not valid
		/// </summary>
		public void Validate()
		{
			// Whitespace-only text passes unless the box is mandatory; range checks run only on
			// non-blank text.
			if (this.Text.Trim() == "")
			{
				if (_isMandatory)
					throw new ValidationException(_caption + " must be supplied.");
				else
					return;
			}

			switch (this._style)
			{
				case TextBoxStyle.Numeric:
					// Bounds are inclusive: with 0 and 100, 100 passes and 100.5 throws.
					if (this.NumericValue > _maxValue || this.NumericValue < _minValue)
						throw new ValidationException(_caption + " must be between " + _minValue.ToString() + " and " + _maxValue.ToString() + ".");
					break;
				default:
					break;
			}		
		}

		private double ConvertToDouble(string stringValue)
		{ 
			try
			{
				NumberFormatInfo nfi = NumberFormatInfo.CurrentInfo;
				string digitSeparator = nfi.NumberDecimalSeparator;

				// Both comma and point become the culture's decimal separator, so either key
				// enters a fraction; any conversion failure yields 0.
				stringValue = stringValue.Replace(",", digitSeparator);
				stringValue = stringValue.Replace(".", digitSeparator);
				return Convert.ToDouble(stringValue);
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns true to let the key through. The checks work on the text as it would be with the
		/// current selection removed.
		/// </summary>
		private bool IsNumericKeyValid(char keyChar)
		{
			if (this.ReadOnly)
				return true;

			NumberFormatInfo nfi = NumberFormatInfo.CurrentInfo;
			char digitSeparator = Convert.ToChar(nfi.NumberDecimalSeparator);
			string text = this.Text;
			if (this.SelectionLength > 0)
				text = text.Remove(this.SelectionStart, this.SelectionLength);
			
			bool textContainsDigitSeparator = (text.IndexOf(digitSeparator) > -1);
			int textLength = text.Length;
			int currentPosition = this.SelectionStart;
			int digitSeparatorPosition = text.IndexOf(digitSeparator);

			if (Char.IsDigit(keyChar))
			{
				// If a minus sign is within the string
				if (text.IndexOf("-") > -1 && 
					text.IndexOf("-") > currentPosition - 1)
					return false;
				// If leading zero present
				if ((text.StartsWith("0") && (currentPosition == 1)) ||
					(text.StartsWith("-0") && (currentPosition == 2)))
					return false;
				// In the fraction part, a digit beyond the allowed places is refused; when the
				// places are full, the digit overwrites the one after the caret instead. With
				// "1.25", two places and caret 2, typing 7 yields "1.75", and returning false
				// keeps the key from being inserted as well.
				if (textContainsDigitSeparator && currentPosition > digitSeparatorPosition)
				{
					if (currentPosition - digitSeparatorPosition > _decimalPlaces)
						return false;
					else if (textLength - digitSeparatorPosition > _decimalPlaces)
					{
						string s = text.Remove(currentPosition,1);
						s = s.Insert(currentPosition, keyChar.ToString());
						this.Text = s;
						this.SelectionStart = currentPosition + 1;
						return false;
					}
				}
				// Do not allow leading zeros
				if (keyChar == '0')
				{
					if (text.StartsWith("-") && textLength > 1 && currentPosition == 1)
						return false;
					if (textLength > 0 && currentPosition == 0)
						return false;
				}
				return true;
			}
			else if ((keyChar == digitSeparator) && !textContainsDigitSeparator && _decimalPlaces > 0)
			{
				// The separator is allowed once and only where at most DecimalPlaces characters
				// follow it; "12345" with two places accepts it at caret 3, giving 123.45.
				if (textLength - currentPosition > _decimalPlaces)
					return false;
				return true;
			}
			else if ((keyChar == '-') && (!text.StartsWith("-") && currentPosition == 0))
				return true;
			else if (keyChar == 8)
				return true;
			else
				return false;
		}
	}
}
