/*
 * Four ways a selection can change; Replace, the first member, is the default value.
 */
namespace EVRALIX.Visualization.Query;

public enum SelectionChange {
    Replace,
    Add,
    Toggle,
    Remove,
}
