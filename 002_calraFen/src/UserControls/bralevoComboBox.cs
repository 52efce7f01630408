/*
 * Owner-drawn ComboBox of bralevoComboBoxItem entries. Enter raises Submit and is consumed, and
 * typed characters can complete to a matching item. Static helpers draw items for a combo box or a
 * list box and fill any IList from the Categories table, placing each subcategory after its parent
 * and earlier siblings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using bralevoLib;
using static calraFen.Data;
using System.Text;

namespace calraFen
{
	public class bralevoComboBox : ComboBox
	{
		private System.ComponentModel.Container components = null;

		public event EventHandler Submit;
		private bool autoComplete = true;

		#region Свойства конструктора ввода

		/// <summary>
		/// When false, OnKeyPress lets every key through without searching.
		/// </summary>
		[Category("Behavior"), DefaultValue(true)]
		public bool AutoComplete
		{
			get
			{
				return autoComplete;
			}
			set
			{
				autoComplete = value;
			}
		}

		#endregion

		public bralevoComboBox()
		{
			InitializeComponent();

			AutoComplete = true;

			DrawMode = DrawMode.OwnerDrawFixed;
			Sorted = false;
			KeyPress += new KeyPressEventHandler(OnKeyPress);
			DrawItem += new DrawItemEventHandler(bralevoComboBox_DrawItem);
		}

		/// <summary>
		/// Enter returns true whether or not Submit has handlers, so the base class never processes
		/// Enter.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Enter)
			{
				if (this.Submit != null)
				{
					this.Submit(this, new EventArgs());
				}
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void bralevoComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			CustomDrawItem(sender, e);
		}

		/// <summary>
		/// Static so a list box's draw handler can use it too. Top-level items get a type prefix at
		/// the left edge, and sub-items are indented ScaleX(15) without one. There is no
		/// design-mode check and no Trim here.
		/// </summary>
		public static void CustomDrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index >= 0)
			{
				var comboBox = (ListControl)sender;

				System.Collections.IList items;
				if (comboBox is ComboBox)
					items = ((ComboBox)comboBox).Items;
				else
					items = ((ListBox)comboBox).Items;

				Color color;
				bralevoComboBoxItem bralevoItem = (bralevoComboBoxItem)items[e.Index];
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					color = SystemColors.HighlightText; // цвет для подсветки
				else
					color = Color.FromArgb(bralevoItem.ArgbColor); // цвет обычный

				// врезка
				StringFormat fmt = new StringFormat();
				fmt.Alignment = StringAlignment.Near;

				bool selected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);

				e.Graphics.FillRectangle(new SolidBrush(selected ? SystemColors.Highlight : comboBox.BackColor), e.Bounds);

				char ch = '#';
				if (bralevoItem.Type == bralevoComboBoxItem.ItemType.Expense)
					ch = '-';
				else if (bralevoItem.Type == bralevoComboBoxItem.ItemType.Income)
					ch = '+';
				else if (bralevoItem.Type == bralevoComboBoxItem.ItemType.None)
					ch = ' ';

				if (bralevoItem.IsSubItem)
				{
					e.Graphics.DrawString(bralevoItem.Name, comboBox.Font, new SolidBrush(color),
						e.Bounds.X + Global.ScaleX(15), e.Bounds.Y, fmt);
				}
				else
					e.Graphics.DrawString(ch.ToString() + " " + bralevoItem.Name, comboBox.Font, new SolidBrush(color),
						e.Bounds.X, e.Bounds.Y, fmt);

				// врезка
				e.DrawFocusRectangle();
			}
		}

		/// <summary>
		/// Finds the parent by ID, then moves past the sub-items that follow it. Example: [P, s1,
		/// s2, Q] with P's ID: i = 0, j goes from 1 to 3, and it returns 3. If the parent is not
		/// found it returns 0, the top of the list.
		/// </summary>
		public static int IndexOfItemToInsert(Guid ID, System.Collections.IList collection)
		{
			int i = 0, j = 1;

			for (i = 0; i < collection.Count; i++)
			{
				bralevoComboBoxItem item = (bralevoComboBoxItem)collection[i];
				if (item.ID == ID)
				{
					while (collection.Count > (i + j) && ((bralevoComboBoxItem)(collection[i + j])).IsSubItem)
						j++;
					return i + j;
				}
			}

			return 0;
		}
		public static void FillComboBox(System.Collections.IList boxItems)
		{
			FillComboBox(boxItems, false, false);
		}

		public static void FillComboBox(System.Collections.IList boxItems, bool usedOnly)
		{
			FillComboBox(boxItems, false, usedOnly);
		}

		/// <summary>
		/// Clears the target first. Sorting by ParentID puts the rows with a null ParentID first,
		/// because DataTable sorting orders null before values, so every parent is already in the
		/// list when its children are inserted.
		/// </summary>
		public static void FillComboBox(System.Collections.IList boxItems, bool parentsOnly, bool usedOnly)
		{
			boxItems.Clear();
			foreach (Data.CategoriesRow row in Global.dataStorage.Categories.Select("",
				String.Format("{0},{1} DESC,{2}",
				Global.dataStorage.Categories.ParentIDColumn.ColumnName,
				Global.dataStorage.Categories.IncomeColumn.ColumnName,
				Global.dataStorage.Categories.NameColumn.ColumnName)))
			{
				// With usedOnly, a category is kept only if it has entries, split entries or
				// subcategories.
				if (!usedOnly
				|| row.GetEntriesRows().Length > 0
				|| row.GetSplitEntriesRows().Length > 0
				|| row.GetSubcategories().Length > 0)
				{
					bralevoComboBoxItem item;
					item = new bralevoComboBoxItem((row.Income) ? bralevoComboBoxItem.ItemType.Income : bralevoComboBoxItem.ItemType.Expense,
						row.ID, row.Name, !row.IsParentIDNull(), row.GetEntriesRows().Length + row.GetSplitEntriesRows().Length, row.Keywords);
					// Children arrive in Income DESC, Name order within their parent, and each is
					// inserted after the siblings already there, so that order is kept.
					// parentsOnly drops the children.
					if (row.IsParentIDNull()) boxItems.Add(item);
					else if (!parentsOnly)
						boxItems.Insert(IndexOfItemToInsert(row.ParentID, boxItems), item);
				}
			}
		}

		/// <summary>
		/// Selects the first item with a matching ID. If none matches, the selection stays as it
		/// was.
		/// </summary>
		public void SelectItem(Guid id)
		{
			foreach (bralevoComboBoxItem item in this.Items)
				if (item.ID == id)
				{
					SelectedItem = item;
					return;
				}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		// Врезка
		private void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			if (AutoComplete)
			{
				bralevoComboBox acComboBox = (bralevoComboBox)sender;

				// Backspace is not searched, so deleting text does not pull the completion back
				// in.
				if (!e.KeyChar.Equals('\b'))
					SearchItems(acComboBox, ref e);
				else
					e.Handled = false;
			}
			else
				e.Handled = false;
		}

		/// <summary>
		/// The search text runs from the last comma before the caret (the comma included) or from
		/// the start, plus the typed character and the text after the selection. Example: "ab",
		/// caret 2, key 'c' gives "abc". FindString does a case-insensitive prefix match.
		/// </summary>
		private void SearchItems(bralevoComboBox acComboBox, ref KeyPressEventArgs e)
		{
			int selectionStart = acComboBox.SelectionStart;
			int selectionLength = acComboBox.SelectionLength;
			int selectionEnd = selectionStart + selectionLength;

			int intIndex;

			StringBuilder stbSearchString = new StringBuilder();
			int pos = selectionStart > 0 ? acComboBox.Text.LastIndexOf(',', selectionStart - 1) : -1;
			if (pos == -1)
				pos = 0;
			stbSearchString.Append(acComboBox.Text.Substring(pos, selectionStart - pos)).Append(e.KeyChar.ToString()).Append(acComboBox.Text.Substring(selectionEnd));

			intIndex = acComboBox.FindString(stbSearchString.ToString());

			if (intIndex == -1) //нету ничего по этому поиску делается выход из собтятия, позиция остаётся для ввода той же
			{
				e.Handled = false;
				return;
			}

			acComboBox.SelectedIndex = intIndex;

			// Highlights the completed tail after the typed character, so the next key replaces
			// it.
			acComboBox.Select(selectionStart + 1, acComboBox.Text.Length - (selectionStart + 1));

			// Handled stops the character from being inserted a second time, since selecting the
			// item already wrote the text.
			e.Handled = true;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		
		#endregion
	}
}
