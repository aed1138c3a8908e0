// Stand-in for the WPF-UI library's theming (Wpf.Ui.Appearance), which the package feed here does
// not serve. Only the light theme that PhotoBucket applies: window backgrounds take WPF's own
// window brush. Backdrops (Mica, Tabbed) are drawn by Windows 11 and are not rebuilt.
using System.Windows;
using Wpf.Ui.Controls;

namespace Wpf.Ui.Appearance
{
    public enum ApplicationTheme
    {
        Light
    }

    public static class ApplicationThemeManager
    {
        public static void Apply(ApplicationTheme theme, WindowBackdropType backdrop, bool updateAccent, bool forceBackground)
        {
            foreach (Window window in Application.Current.Windows)
            {
                WindowBackgroundManager.UpdateBackground(window, theme, backdrop, forceBackground);
            }
        }
    }

    public static class WindowBackgroundManager
    {
        public static void UpdateBackground(Window window, ApplicationTheme theme, WindowBackdropType backdrop, bool forceBackground)
        {
            if (window != null)
            {
                window.Background = SystemColors.WindowBrush;
            }
        }
    }
}
