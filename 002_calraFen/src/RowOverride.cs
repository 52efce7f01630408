/*
 * Replaces a list control's section factory with one that builds its own group, row, cell, header
 * and list sections, and puts the earlier factory back on Dispose. Activate toggles this through
 * one static instance: the first call installs the factory and the next call restores the old one
 * and clears the instance. The sections set minimum heights through Global.ScaleY and paint the
 * headers with gradients and lines in colors from the bralevoLib color table. Cells in some
 * columns show a color block, and each group caption adds the sum of its rows' values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.Utility.Collections;
using calraFen;
using bralevoLib;
using static calraFen.Data;

namespace calraFen
{
	internal class RowOverrideExample : IDisposable
	{
		/// <summary>
		/// The single active override, or null when none is installed; Activate reads it to decide
		/// whether to install or to remove.
		/// </summary>
		internal static RowOverrideExample _rowOverride = null;

		private ListControl _listControl;
		private SectionFactory _oldFactory;

		/// <summary>
		/// Calls alternate on and off. On the second call the list argument is ignored and the
		/// instance disposes against the control it was built with.
		/// </summary>
		internal static void Activate(ListControl list)
		{
			if (_rowOverride == null)
			{
				_rowOverride = new RowOverrideExample(list);
			}
			else
			{
				_rowOverride.Dispose();
				_rowOverride = null;
			}
		}

		public RowOverrideExample(ListControl listControl)
		{
			// Kept so that Dispose can put the earlier factory back on the same control.
			_oldFactory = listControl.SectionFactory;
			_listControl = listControl;
			_listControl.IndentColor = Color.White;

			listControl.SectionFactory = new MySectionFactory();
			// Lays the sections out again right after the swap, so the display uses the new
			// factory.
			_listControl.LayoutSections();
		}

		public void Dispose()
		{
			if (_oldFactory != null)
			{
				// Also lays the sections out again, so the sections built by the old factory
				// replace the custom ones.
				_listControl.SectionFactory = _oldFactory;
				_listControl.LayoutSections();
			}
		}

		#region MySectionFactory

		/// <summary>
		/// Each create method returns the matching My* subclass with the arguments passed straight
		/// through.
		/// </summary>
		private class MySectionFactory : SectionFactory
		{
			public override GroupSection CreateGroupSection(ListControl listControl, RowIdentifier ri, HeaderSection headerSecton,
				int position, int groupIndentWidth)
			{
				return new MyGroupSection(listControl, ri, headerSecton, position, groupIndentWidth);
			}

			public override RowSection CreateRowSection(ListControl listControl, RowIdentifier rowIdenifier, HeaderSection headerSection, int position)
			{
				return new MyRowSection(listControl, rowIdenifier, headerSection, position);
			}

			public override ListSection CreateListSection(ListControl listControl)
			{
				return new MyListSection(listControl);
			}

			public override CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
			{
				// The column's CellType is used only as a marker. Columns that name
				// MyColorCellSection get the color block, and every other column gets
				// MyCellSection.
				if (hcs.Column.CellType == typeof(MyColorCellSection))
					return new MyColorCellSection(host, hcs, item);
				return new MyCellSection(host, hcs, item);
			}

			public override HeaderColumnSection CreateHeaderColumnSection(ISectionHost host, HeaderColumnSection.DisplayMode displayMode, Column column)
			{
				return new MyHeaderColumnSection(host, displayMode, column);
			}

			public override HeaderSection CreateHeaderSection(ISectionHost hostControl, EventingList<Column> columns)
			{
				return new MyHeaderSection(hostControl, columns);
			}
		}

		#endregion

		#region MyListSection

		public class MyListSection : ListSection
		{
			public MyListSection(ListControl listControl)
				: base(listControl)
			{
			}

			/// <summary>
			/// DrawRectangle covers width + 1 by height + 1 pixels, so subtracting 1 keeps the
			/// right and bottom border lines inside the section.
			/// </summary>
			public override void Paint(GraphicsSettings gs, Rectangle clipRect)
			{
				// paint base section
				base.Paint(gs, clipRect);

				// draw section border
				gs.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(101, 147, 207))),
					Rectangle.Left, Rectangle.Top, Rectangle.Width - 1, Rectangle.Height - 1);
			}
		}

		#endregion

		#region MyCellSection

		public class MyCellSection : CellSection
		{
			public MyCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
				: base(host, hcs, item)
			{
				// Cells, like the rows and headers below, get a minimum height scaled through
				// Global.ScaleY.
				MinimumHeight = Global.ScaleY(18);
			}
		}

		#endregion

		#region MyColorCellSection

		public class MyColorCellSection : CellSection
		{
			public MyColorCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
				: base(host, hcs, item)
			{
			}

			/// <summary>
			/// base.Paint is not called, so this cell draws only the color block and no text. When
			/// the accessor returns Color.Empty, nothing is painted.
			/// </summary>
			public override void Paint(GraphicsSettings gs, Rectangle clipRect)
			{
				// allow implementor to support a callback for determining the value.  If they don't do that, then we get no color and we just leave the default background

				Rectangle r = HostBasedRectangle;
				Color c = HeaderColumnSection.Column.ColumnItemBackgroundColorAccessor(Item);
				if (c != Color.Empty)
				{
					// Insets the block 5 px from the left and takes its height from the parent
					// section, not from the cell. On a focused row it also moves down 1 px and
					// loses 2 px. Example: parent height 18, focused: y = r.Y + 1 and height = 16.
					Rectangle r1 = new Rectangle(r.X + 5, r.Y + (RowSection.IsFocused ? 1 : 0),
						r.Width - 5, ((Section)Parent).Rectangle.Height - (RowSection.IsFocused ? 2 : 0));

					gs.Graphics.FillRectangle(new SolidBrush(c), r1);
				}
			}
		}

		#endregion

		#region MyHeaderColumnSection

		public class MyHeaderColumnSection : HeaderColumnSection
		{
			public MyHeaderColumnSection(ISectionHost host, HeaderColumnSection.DisplayMode displayMode, Column column) : base(host, displayMode, column)
			{
				MinimumHeight = Global.ScaleY(25);
				CanDrag = false;
			}

			/// <summary>
			/// Shifts a copy of the bounds by the horizontal scroll position, paints the background
			/// by mode, then draws the caption and the sort arrow inside a narrowed rectangle.
			/// </summary>
			public override void Paint(GraphicsSettings gs, Rectangle clipRect)
			{
				using (SolidBrush br = new SolidBrush(Host.TextColor))
				{
					Rectangle r = Rectangle;

					int x = 0;
					if (Parent.LayoutController != null)
					{
						x = Parent.LayoutController.CurrentHorizontalScrollPosition;
						// Rectangle is a struct, so this changes only the local copy and leaves
						// the section's own Rectangle as it is.
						r.X -= x;
					}
					if (Mode == DisplayMode.BoundToRowControl)
					{
						// While the left button is held, a flat end color is used. Otherwise a
						// vertical gradient runs from white to that color.
						if (LeftMouseButtonPressed)
						{
							gs.Graphics.FillRectangle(new SolidBrush(bralevoLib.bralevoLib.colorTable.bralevoGridRowGradientEnd), r);
						}
						else
						{
							gs.Graphics.FillRectangle(new LinearGradientBrush(r, Color.White, bralevoLib.bralevoLib.colorTable.bralevoGridRowGradientEnd, LinearGradientMode.Vertical), r);
						}
						// The bottom line is drawn at y = r.Height - 1, counted from 0 rather than
						// from r.Top. The right separator leaves 4 px free at the top and bottom.
						gs.Graphics.DrawLine(new Pen(new SolidBrush(bralevoLib.bralevoLib.colorTable.OverflowButtonGradientEnd)), r.Left, r.Height - 1, r.Right, r.Height - 1);
						gs.Graphics.DrawLine(new Pen(new SolidBrush(bralevoLib.bralevoLib.colorTable.OverflowButtonGradientEnd)), r.Right - 1, 4, r.Right - 1, r.Bottom - 4);

					}
					else
					{
						DrawBox(gs.Graphics, r);
					}


					// draw caption
					r.X += 2;
					r.Width -= 2;

					// reduce width if the panel has a scrollbar
					if (Parent.LayoutController != null)
					{
						// Reserves ArrowWidth plus a margin on each side of the arrow, so the
						// caption stops short of the sort arrow's space.
						r.Width -= (ArrowWidth + ArrowSpaceXMargin * 2);
					}

					// The caption and the sort arrow share this rectangle, so both are drawn 2 px
					// higher than the section.
					r.Y -= 2;
					DrawCaption(gs, r);

					// draw sort arrow
					DrawSortArrow(gs, r);
				}
			}
		}

		#endregion

		#region MyHeaderSection

		class MyHeaderSection : HeaderSection
		{
			public MyHeaderSection(ISectionHost hostControl, EventingList<Column> columns) : base(hostControl, columns)
			{
				MinimumHeight = Global.ScaleY(25);
			}

			/// <summary>
			/// Fills the whole header strip behind the column sections with the same white-to-end
			/// gradient, and adds a bottom line.
			/// </summary>
			public override void PaintBackground(GraphicsSettings gs, Rectangle clipRect)
			{
				Rectangle r = Rectangle;

				gs.Graphics.FillRectangle(new LinearGradientBrush(r, Color.White, bralevoLib.bralevoLib.colorTable.bralevoGridRowGradientEnd, LinearGradientMode.Vertical), r);

				#region Горизонтальная линия нижней части заголовка грида

				gs.Graphics.DrawLine(new Pen(new SolidBrush(bralevoLib.bralevoLib.colorTable.OverflowButtonGradientEnd)), r.Left, r.Height - 1, r.Right, r.Height - 1);
				#endregion
			}
		}

		#endregion

		#region MyGroupSection

		private class MyGroupSection : GroupSection
		{
			public MyGroupSection(ListControl listControl, RowIdentifier ri, HeaderSection headerSecton, int position, int groupIndentWidth)
				: base(listControl, ri, headerSecton, position, groupIndentWidth)
			{
				MinimumHeight = Global.ScaleY(23);
			}

			/// <summary>
			/// Appends the sum of Value over the group's rows, skipping null values, formatted with
			/// two decimals. Example: base text "Food", values 10.5 and 2 → "Food: 12.50". The
			/// foreach casts each item to EntriesRow, so an item of any other type throws
			/// InvalidCastException.
			/// </summary>
			protected override String Text
			{
				get
				{
					decimal value = 0;
					foreach (EntriesRow row in RowIdentifier.Items)
					{
						if (!row.IsValueNull()) value += row.Value;
					}

					return String.Format("{0}: {1:N2}", base.Text, value);
				}
			}
		}

		#endregion

		#region MyRowSection

		class MyRowSection : RowSection
		{
			public MyRowSection(ListControl listControl, RowIdentifier rowIdentifier, HeaderSection headerSection, int position)
				: base(listControl, rowIdentifier, headerSection, position)
			{
				MinimumHeight = Global.ScaleY(18);

			}
		}

		#endregion

	}
}
