/*
 * Enumerates ten named actions, such as copy, delete and move.
 */
namespace calraFen;

public enum ListAction {
    setCategory,
    copy,
    delete,
    verify,
    move,
    edit,
    createrule,
    resolveTransfers,
    findDuplicates,
    makeTransfers,
}
