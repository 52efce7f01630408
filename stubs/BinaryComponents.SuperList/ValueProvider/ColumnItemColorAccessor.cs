// Stands in for the colour providers of BinaryComponents.SuperList.ValueProvider in the BinaryComponents SuperList library, which no package registry here serves.
using System.Drawing;

namespace BinaryComponents.SuperList.ValueProvider;

/// <summary>Gives the colour that a column shows for one item of the list (Color.Empty: none of its own).</summary>
public delegate Color ColumnItemColorAccessor(object item);
