// The interfaces of the Primitives namespace are used throughout the grid's own namespace.
global using Infragistics.Controls.Grids.Primitives;
