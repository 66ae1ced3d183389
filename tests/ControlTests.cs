/*
 * Tests the framework's TextBox, ComboBox, ListView and GroupBox. Nested subclasses call the
 * protected OnKeyPress and OnColumnClick, so a test can type a key or click a header without a
 * user. GroupBox borders are checked by drawing the box into a bitmap and reading pixels.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Brarira.Windows.Forms;
using Xunit;
using ComboBox = Brarira.Windows.Forms.ComboBox;
using ListView = Brarira.Windows.Forms.ListView;
using ColumnHeader = Brarira.Windows.Forms.ColumnHeader;
using GroupBox = Brarira.Windows.Forms.GroupBox;
using TextBox = Brarira.Windows.Forms.TextBox;
using BorderStyle = Brarira.Windows.Forms.BorderStyle;

namespace Brarira.Tests
{
	public class TextBoxTests
	{
		/// <summary>
		/// Hands a key to the box as Windows does when it is typed; true when the box refuses it.
		/// </summary>
		class KeyBox : TextBox
		{
			/// <summary>
			/// Handled set to true means the box swallowed the key, either refusing it or inserting
			/// its own text for it.
			/// </summary>
			public bool Refuses(char key)
			{
				KeyPressEventArgs e = new KeyPressEventArgs(key);
				OnKeyPress(e);
				return e.Handled;
			}
		}

		static KeyBox Amount()
		{
			// Invariant culture makes '.' the decimal separator, so expected texts such as 3.50
			// hold on any machine.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			KeyBox box = new KeyBox();
			box.Style = TextBoxStyle.Numeric;
			box.DecimalPlaces = 2;
			box.MinNumericValue = 0;
			box.MaxNumericValue = 1000;
			box.Caption = "Amount";
			return box;
		}

		[Fact]
		public void NumericBoxOnAFormFormatsTheAmount()
		{
			KeyBox box = Amount();
			using (Form form = new Form())
			{
				form.Controls.Add(box);
				// The input panel is raised before GotFocus is passed on
				bool focused = false;
				box.GotFocus += delegate { focused = true; };
				// The form is shown and its messages pumped before Focus, since focus goes only to
				// a visible control.
				form.Show();
				Application.DoEvents();
				box.Focus();
				Assert.True(focused);
				// A comma is taken as the separator and the value is redrawn with two decimals:
				// 3,5 gives 3.50 and NumericValue 3.5.
				box.Text = "3,5";
				Assert.Equal("3.50", box.Text);
				Assert.Equal(3.5, box.NumericValue);
				Assert.True(box.IsValid);
			}
		}

		[Fact]
		public void NumericBoxChecksItsRangeAndShowsNegativeInRed()
		{
			KeyBox box = Amount();
			// Below MinNumericValue the text turns red and Validate names the range; 1000.5 is
			// over the maximum, and 7 is back in range in black.
			box.Text = "-2";
			Assert.Equal(Color.Red, box.ForeColor);
			Assert.False(box.IsValid);
			Assert.Equal("Amount must be between 0 and 1000.",
				Assert.Throws<ValidationException>(() => box.Validate()).Message);
			box.Text = "1000.5";
			Assert.False(box.IsValid);
			box.Text = "7";
			Assert.Equal(Color.Black, box.ForeColor);
			Assert.True(box.IsValid);
		}

		[Fact]
		public void EmptyMandatoryBoxMustBeSupplied()
		{
			KeyBox box = Amount();
			// An empty box passes while it is optional and fails once IsMandatory is set.
			Assert.True(box.IsValid);
			box.IsMandatory = true;
			Assert.Equal("Amount must be supplied.",
				Assert.Throws<ValidationException>(() => box.Validate()).Message);
		}

		[Fact]
		public void NumericBoxRefusesLettersAndDigitsPastItsDecimals()
		{
			KeyBox box = Amount();
			Assert.True(box.Refuses('a'));
			Assert.False(box.Refuses('-'));
			Assert.False(box.Refuses('5'));
			box.Text = "1.25";
			// With the caret after 1.25 both decimal places are used, so another digit is refused,
			// and so is a second separator.
			box.SelectionStart = box.Text.Length;
			Assert.True(box.Refuses('3'));
			Assert.True(box.Refuses('.'));
		}

		[Fact]
		public void PostCodeBoxUpperCasesLetters()
		{
			KeyBox box = new KeyBox();
			box.Style = TextBoxStyle.PostCode;
			// The box takes the key itself and inserts it upper-cased, so it reports the key as
			// handled; with the caret after S, w becomes W.
			Assert.True(box.Refuses('s'));
			box.SelectionStart = 1;
			box.Refuses('w');
			Assert.Equal("SW", box.Text);
		}
	}

	public class ComboBoxTests
	{
		/// <summary>
		/// Fill takes the value and display column names; the blank item it adds first has value
		/// -1.
		/// </summary>
		static ComboBox Kinds()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Id", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add(1, "Food");
			table.Rows.Add(2, "Fuel");
			ComboBox box = new ComboBox();
			box.Fill(table, "Id", "Name");
			return box;
		}

		[Fact]
		public void FillPutsABlankItemFirstAndSelectsByValueOrText()
		{
			ComboBox box = Kinds();
			Assert.Equal(new[] { "", "Food", "Fuel" }, box.Items.Cast<ComboItem>().Select(i => i.Text));
			Assert.Equal(-1, ((ComboItem)box.Items[0]).Value);
			Assert.Equal(-1, box.SelectedValue);
			box.SelectedValue = 2;
			Assert.Equal("Fuel", box.SelectedText);
			box.SelectedText = "Food";
			Assert.Equal(1, box.SelectedValue);
			// An unknown value selects the blank item, giving -1 and empty text.
			box.SelectedValue = 7;
			Assert.Equal(-1, box.SelectedValue);
			Assert.Equal("", box.SelectedText);
		}

		[Fact]
		public void MandatoryBoxWithNothingChosenFailsValidate()
		{
			ComboBox box = Kinds();
			box.IsMandatory = true;
			box.Caption = "Kind";
			Assert.Equal("Kind must be selected.",
				Assert.Throws<ValidationException>(() => box.Validate()).Message);
			box.SelectedValue = 1;
			Assert.True(box.IsValid);
		}

		[Fact]
		public void ReadOnlyDisablesTheBoxAndClearingItRestoresEnabled()
		{
			ComboBox box = Kinds();
			// Read through the base type, so the asserts see the Windows Forms Enabled value that
			// ReadOnly switches.
			System.Windows.Forms.ComboBox shown = box;
			box.ReadOnly = true;
			Assert.False(shown.Enabled);
			Assert.Equal(Color.LightGray, box.BackColor);
			box.ReadOnly = false;
			Assert.True(shown.Enabled);
			// Clearing ReadOnly does not re-enable a box that was disabled through Enabled.
			box.Enabled = false;
			box.ReadOnly = false;
			Assert.False(shown.Enabled);
		}
	}

	public class ListViewTests
	{
		/// <summary>
		/// Passes a header click to the list as Windows does.
		/// </summary>
		class ClickList : ListView
		{
			public void ClickHeader(int column)
			{
				OnColumnClick(new ColumnClickEventArgs(column));
			}
		}

		/// <summary>
		/// Column 1 holds 10, 9 and 2, whose text order 10, 2, 9 differs from their numeric order.
		/// </summary>
		static ClickList Rows()
		{
			ClickList list = new ClickList();
			list.View = View.Details;
			list.Columns.Add(new ColumnHeader());
			list.Columns.Add(new ColumnHeader());
			list.Columns.Add(new ColumnHeader());
			((ColumnHeader)list.Columns[1]).SortMode = ListView.SortMode.Numeric;
			((ColumnHeader)list.Columns[2]).SortMode = ListView.SortMode.DateTime;
			list.Items.Add(new ListViewItem(new[] { "b", "10", "2024-03-01" }));
			list.Items.Add(new ListViewItem(new[] { "a", "9", "2023-12-25" }));
			list.Items.Add(new ListViewItem(new[] { "c", "2", "2024-01-15" }));
			return list;
		}

		static string[] Column(ListView list, int column)
		{
			return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
		}

		[Fact]
		public void HeaderClickSortsNumbersAndTheNextClickFlips()
		{
			ClickList list = Rows();
			int clicks = 0;
			list.ColumnClick += delegate { clicks++; };
			list.ClickHeader(1);
			Assert.Equal(1, clicks);
			// Numeric order puts 2 before 10; a second click on the same header reverses it.
			Assert.Equal(new[] { "2", "9", "10" }, Column(list, 1));
			list.ClickHeader(1);
			Assert.Equal(new[] { "10", "9", "2" }, Column(list, 1));
		}

		[Fact]
		public void DateAndTextColumnsSortByTheirKind()
		{
			ClickList list = Rows();
			list.ClickHeader(2);
			// By date: a (2023-12-25), c (2024-01-15), b (2024-03-01).
			Assert.Equal(new[] { "a", "c", "b" }, Column(list, 0));
			list.ClickHeader(0);
			Assert.Equal(new[] { "a", "b", "c" }, Column(list, 0));
			// A row without the column's sub-item sorts as empty text.
			((ColumnHeader)list.Columns[1]).SortMode = ListView.SortMode.Text;
			list.Items.Add(new ListViewItem("d"));
			list.ClickHeader(1);
			// Compared as text, d's missing value comes first, then 10, 2, 9, giving rows d, b, c,
			// a.
			Assert.Equal(new[] { "d", "b", "c", "a" }, Column(list, 0));
		}

		[Fact]
		public void SortKeepsTheDirectionAndSortIndexChoosesTheColumn()
		{
			ClickList list = Rows();
			list.Sort();
			Assert.Equal(new[] { "b", "a", "c" }, Column(list, 0));
			list.ClickHeader(1);
			list.ClickHeader(1);
			list.Items.Add(new ListViewItem(new[] { "d", "5", "2024-02-01" }));
			// Two clicks left column 1 descending; Sort keeps that for the new row, placing 5
			// between 9 and 2.
			list.Sort();
			Assert.Equal(new[] { "10", "9", "5", "2" }, Column(list, 1));
			list.SortIndex = 2;
			list.Sort();
			// With SortIndex 2 the rows come out in date order, oldest first: a, c, d, b.
			Assert.Equal(new[] { "a", "c", "d", "b" }, Column(list, 0));
		}
	}

	public class GroupBoxTests
	{
		/// <summary>
		/// middle is half the caption's height, the y at which the top border line is drawn.
		/// </summary>
		static Bitmap Draw(BorderStyle style, out int middle)
		{
			GroupBox box = new GroupBox();
			box.Text = "Entry";
			box.BackColor = Color.White;
			box.Size = new Size(100, 60);
			box.BorderStyle = style;
			Bitmap bitmap = new Bitmap(100, 60);
			box.DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 60));
			using (Graphics g = Graphics.FromImage(bitmap))
				middle = Convert.ToInt32(g.MeasureString(box.Text, box.Font).Height / 2);
			return bitmap;
		}

		[Fact]
		public void FixedSingleBorderIsBrokenAroundTheCaption()
		{
			int middle;
			Bitmap bitmap = Draw(BorderStyle.FixedSingle, out middle);
			int frame = SystemColors.WindowFrame.ToArgb();
			Assert.Equal(frame, bitmap.GetPixel(50, 59).ToArgb());
			Assert.Equal(frame, bitmap.GetPixel(0, 40).ToArgb());
			Assert.Equal(frame, bitmap.GetPixel(4, middle).ToArgb());
			// At x 10 the top line is broken for the caption, so the pixel shows the white
			// background.
			Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(10, middle).ToArgb());
		}

		[Fact]
		public void HWndIsTheBoxsOwnWindow()
		{
			GroupBox box = new GroupBox();
			Assert.Equal(box.Handle, box.hWnd);
		}

		[Fact]
		public void Fixed3DBorderIsADarkLineBesideALightOne()
		{
			int middle;
			Bitmap bitmap = Draw(BorderStyle.Fixed3D, out middle);
			// The bottom edge is two rows, dark at y 58 above light at y 59.
			Assert.Equal(SystemColors.ControlDark.ToArgb(), bitmap.GetPixel(50, 58).ToArgb());
			Assert.Equal(SystemColors.ControlLight.ToArgb(), bitmap.GetPixel(50, 59).ToArgb());
		}
	}
}
