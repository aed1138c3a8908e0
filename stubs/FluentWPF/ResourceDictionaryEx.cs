// Stand-in for SourceChord.FluentWPF, which the package feed here does not serve: only the global
// theme setting that MainWindow makes. It keeps the chosen theme; WPF's own look is the light one.
namespace SourceChord.FluentWPF
{
    public enum ElementTheme
    {
        Light
    }

    public static class ResourceDictionaryEx
    {
        public static ElementTheme GlobalTheme { get; set; }
    }
}
