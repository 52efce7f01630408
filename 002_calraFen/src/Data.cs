/*
 * Adds two handler delegates, each receiving a sender and a row-change event.
 */
namespace calraFen;

public partial class Data {
    public delegate void TagNamesRowChangeEventHandler(object sender, Data.TagNamesRowChangeEvent e);
    public delegate void TagsRowChangeEventHandler(object sender, Data.TagsRowChangeEvent e);
}
