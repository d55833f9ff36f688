using Infragistics;

// The SR class of this assembly reads its strings from src/Strings.resx, embedded under this name.
[assembly: StringResourceLocation("Infragistics.Olap.Strings")]
