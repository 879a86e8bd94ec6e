namespace EVRALIX.Visualization.Hosting.WinForms;

/// <summary>Regions of a tree view row that a pointer position can fall into.</summary>
internal enum RowRegion { None, Blank, Expander, Checkbox, Icon, Label, ToggleSelectable, ToggleEditable, ToggleLabeled }
