/*
 * Table of export rows, where each inner list holds one row's cells.
 */
using System.Collections.Generic;

namespace calraFen.Export;

public class ExportEntries : List<List<object>>
{
}
