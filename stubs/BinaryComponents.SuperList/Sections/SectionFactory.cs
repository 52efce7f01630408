// Stands in for BinaryComponents.SuperList.Sections.SectionFactory of the BinaryComponents SuperList library, which no package registry here serves.
using BinaryComponents.Utility.Collections;

namespace BinaryComponents.SuperList.Sections;

/// <summary>
/// Makes the sections that a list is built of; a derived factory set as the list's SectionFactory
/// changes how the list looks.
/// </summary>
public class SectionFactory
{
    public virtual ListSection CreateListSection(ListControl listControl)
    {
        return new ListSection(listControl);
    }

    public virtual HeaderSection CreateHeaderSection(ISectionHost hostControl, EventingList<Column> columns)
    {
        return new HeaderSection(hostControl, columns);
    }

    public virtual HeaderColumnSection CreateHeaderColumnSection(ISectionHost host, HeaderColumnSection.DisplayMode displayMode, Column column)
    {
        return new HeaderColumnSection(host, displayMode, column);
    }

    public virtual GroupSection CreateGroupSection(ListControl listControl, RowIdentifier ri, HeaderSection headerSecton, int position, int groupIndentWidth)
    {
        return new GroupSection(listControl, ri, headerSecton, position, groupIndentWidth);
    }

    public virtual RowSection CreateRowSection(ListControl listControl, RowIdentifier rowIdenifier, HeaderSection headerSection, int position)
    {
        return new RowSection(listControl, rowIdenifier, headerSection, position);
    }

    /// <summary>Makes a cell of the class that the column names in its CellType, else a plain one.</summary>
    public virtual CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
    {
        Type? cellType = hcs.Column.CellType;
        if (cellType != null && typeof(CellSection).IsAssignableFrom(cellType))
        {
            return (CellSection)Activator.CreateInstance(cellType, host, hcs, item)!;
        }
        return new CellSection(host, hcs, item);
    }
}
