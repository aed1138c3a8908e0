// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit), which the package feed here does not
// serve: its message box hands on to WPF's own. WPF's box takes no style, so the style is not used.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, Style messageBoxStyle)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon, defaultResult);
        }
    }
}
