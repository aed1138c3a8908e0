using System.Windows;

// Generic.xaml under Themes holds the default styles of this assembly's own controls.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
