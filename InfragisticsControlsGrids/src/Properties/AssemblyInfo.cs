using System.Windows;
using Infragistics;

// The SR class of this assembly reads its strings from src/Strings.resx, embedded under this name.
[assembly: StringResourceLocation("Infragistics.Controls.Grids.Strings")]

// The default styles of the grid's controls are in this assembly's Themes/generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
