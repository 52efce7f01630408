/*
 * Owner-drawn ListBox whose items are bralevoComboBoxItem objects, each drawn with a checkbox. The
 * checked state lives on the items themselves. It is toggled by Space on the selected item, by a
 * double-click on an item, or by a click in the checkbox area, and CheckItem sets it. Each change
 * repaints only that item's rectangle and raises CheckedItemsChanged. CheckedItems and the two
 * Contains overloads scan Items linearly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using bralevoLib;
using static calraFen.Data;

namespace calraFen
{
	public class bralevoCheckListBox : System.Windows.Forms.ListBox
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The cross runs from crossDistance to crossSize inside the box. Example: if ScaleX(9)
		/// gives 9, the lines go from offset 2 to 7.
		/// </summary>
		readonly int boxDimensions;
		readonly int crossDistance;
		readonly int crossSize;

		public bralevoCheckListBox()
		{
			InitializeComponent();

			boxDimensions = Global.ScaleX(9);
			crossDistance = 2;
			crossSize = boxDimensions - crossDistance;

			DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			base.DrawItem += new DrawItemEventHandler(bralevoComboBox_DrawItem);
			base.Click += new EventHandler(bralevoCheckListBox_Click);
			base.DoubleClick += new EventHandler(bralevoCheckListBox_DoubleClick);
			base.KeyDown += new KeyEventHandler(bralevoCheckListBox_KeyDown);
		}

		/// <summary>
		/// Applies ScaleY to the current ItemHeight, so each call scales it again.
		/// </summary>
		internal void Init()
		{
			ItemHeight = Global.ScaleY(ItemHeight);
		}

		/// <summary>
		/// Builds a new list on each get, in list order, so changing the returned list does not
		/// change the box.
		/// </summary>
		public List<bralevoComboBoxItem> CheckedItems
		{
			get
			{
				List<bralevoComboBoxItem> checkedItems = new List<bralevoComboBoxItem>();
				foreach (bralevoComboBoxItem item in this.Items)
					if (item.Checked)
						checkedItems.Add(item);
				return checkedItems;
			}
		}

		private void bralevoCheckListBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				bralevoComboBoxItem item = SelectedItem as bralevoComboBoxItem;
				if (item != null)
				{
					item.Checked = !item.Checked;
					Invalidate(GetItemRectangle(SelectedIndex));
					if (CheckedItemsChanged != null)
						CheckedItemsChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Only sets Checked and never clears it. It repaints and raises the event even if the item
		/// was already checked. An item that is not a bralevoComboBoxItem throws
		/// InvalidCastException.
		/// </summary>
		public void CheckItem(int index)
		{
			bralevoComboBoxItem item = (bralevoComboBoxItem)this.Items[index];
			item.Checked = true;
			Invalidate(GetItemRectangle(index));

			if (CheckedItemsChanged != null)
				CheckedItemsChanged(this, EventArgs.Empty);
		}

		private void bralevoCheckListBox_DoubleClick(object sender, EventArgs e)
		{
			// Reads the current cursor position, converted to client coordinates, because the
			// event carries no point. IndexFromPoint returns -1 when no item is under it.
			Point cp = PointToClient(Control.MousePosition);
			int index = IndexFromPoint(cp);
			if (index > -1)
			{
				bralevoComboBoxItem item = (bralevoComboBoxItem)this.Items[index];
				item.Checked = !item.Checked;
				Invalidate(GetItemRectangle(index));

				if (CheckedItemsChanged != null)
					CheckedItemsChanged(this, EventArgs.Empty);
			}
		}

		private void bralevoCheckListBox_Click(object sender, EventArgs e)
		{
			Point cp = PointToClient(Control.MousePosition);
			int index = IndexFromPoint(cp);
			if (index > -1)
			{
				var item = (bralevoComboBoxItem)this.Items[index];
				// The hit area matches where the text starts: up to ScaleX(30) for sub-items and
				// up to ScaleX(15) for all items. A click further right only changes the
				// selection.
				if ((item.IsSubItem && cp.X <= Global.ScaleX(30)) || cp.X <= Global.ScaleX(15))
				{
					item.Checked = !item.Checked;
					Invalidate(GetItemRectangle(index));

					if (CheckedItemsChanged != null)
						CheckedItemsChanged(this, EventArgs.Empty);
				}
			}
		}

		public event EventHandler CheckedItemsChanged;

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		private void bralevoComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			CustomDrawItem(sender, e);
		}

		/// <summary>
		/// sender is cast to System.Windows.Forms.ListControl, so this works for both a ComboBox
		/// and a ListBox. Index -1 and design mode draw nothing.
		/// </summary>
		public void CustomDrawItem(object sender, DrawItemEventArgs e)
		{
			// draw only if we not in the Designer
			if ((e.Index >= 0) && (!this.DesignMode))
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

				// Prefix for top-level items: '-' for expense, '+' for income, a space for None,
				// and '#' for any other type.
				char ch = '#';
				if (bralevoItem.Type == bralevoComboBoxItem.ItemType.Expense)
					ch = '-';
				else if (bralevoItem.Type == bralevoComboBoxItem.ItemType.Income)
					ch = '+';
				else if (bralevoItem.Type == bralevoComboBoxItem.ItemType.None)
					ch = ' ';

				// Sub-items get an indented box at ScaleX(13), text at ScaleX(30) and no prefix.
				// Top-level items get the box at 3 px and text at ScaleX(15).
				if (bralevoItem.IsSubItem)
				{
					DrawCheckBox(e.Graphics, e.Bounds.X + Global.ScaleX(13), e.Bounds.Y + 2, bralevoItem.Checked, selected);

					e.Graphics.DrawString(bralevoItem.Name, comboBox.Font, new SolidBrush(color),
						e.Bounds.X + Global.ScaleX(30), e.Bounds.Y, fmt);
				}
				else
				{
					DrawCheckBox(e.Graphics, e.Bounds.X + 3, e.Bounds.Y + 2, bralevoItem.Checked, selected);

					var text = ch.ToString() + " " + bralevoItem.Name;
					// Trim removes the spaces left by a None prefix. Example: "Misc" gives "
					// Misc", which is drawn as "Misc".
					e.Graphics.DrawString(text.Trim(), comboBox.Font, new SolidBrush(color),
						e.Bounds.X + Global.ScaleX(15), e.Bounds.Y, fmt);
				}

				// врезка
				e.DrawFocusRectangle();
			}
		}

		/// <summary>
		/// On selected rows, the border and the cross use the highlight text color so they show on
		/// the highlight fill. Otherwise they are dark gray and black.
		/// </summary>
		private void DrawCheckBox(Graphics g, int x, int y, bool isChecked, bool selected)
		{
			var color = selected ?
				new Pen(SystemColors.HighlightText) :
				Pens.DarkGray;
			g.DrawRectangle(color,
				x, y,
				boxDimensions, boxDimensions);

			if (isChecked)
			{
				g.DrawLine(selected ? new Pen(SystemColors.HighlightText) : Pens.Black, x + crossDistance, y + crossDistance, x + crossSize, y + crossSize);
				g.DrawLine(selected ? new Pen(SystemColors.HighlightText) : Pens.Black, x + crossSize, y + crossDistance, x + crossDistance, y + crossSize);
			}
		}

		/// <summary>
		/// Compares by ID and returns true at the first match. An item that is not a
		/// bralevoComboBoxItem throws InvalidCastException in the foreach.
		/// </summary>
		public new bool Contains(Guid id)
		{
			foreach (bralevoComboBoxItem item in this.Items)
				if (item.ID == id)
					return true;
			return false;
		}

		public new bool Contains(string text)
		{
			foreach (bralevoComboBoxItem item in this.Items)
				if (item.Name == text)
					return true;
			return false;
		}
	}
}
