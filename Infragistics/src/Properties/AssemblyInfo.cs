using System.Windows;

// The default styles of XamTree, XamTreeItem and ExpansionIndicator are in this assembly's Themes/generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
