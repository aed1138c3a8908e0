// Stand-in for the WPF-UI library's controls (Wpf.Ui.Controls), which the package feed here does
// not serve. Only the members that PhotoBucket uses, each handing on to WPF's own controls.
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.lepo.co/wpfui/2022/xaml", "Wpf.Ui.Controls")]

namespace Wpf.Ui.Controls
{
    public enum WindowBackdropType
    {
        Mica,
        Tabbed
    }

    public delegate void TypedEventHandler<TSender, TArgs>(TSender sender, TArgs args);

    /// <summary>
    /// The app's main window: a plain WPF window.
    /// </summary>
    public class FluentWindow : Window
    {
    }

    /// <summary>
    /// Shows the title of the window that holds it.
    /// </summary>
    public class TitleBar : TextBlock
    {
        public TitleBar()
        {
            Margin = new Thickness(12, 6, 12, 6);
            Loaded += (s, e) => Text = Window.GetWindow(this)?.Title;
        }
    }

    /// <summary>
    /// A busy indicator: WPF's progress bar, indeterminate while IsIndeterminate is set.
    /// </summary>
    public class ProgressRing : ProgressBar
    {
        public ProgressRing()
        {
            Width = 120;
            Height = 8;
        }
    }

    public class AutoSuggestBoxQuerySubmittedEventArgs : EventArgs
    {
    }

    public class AutoSuggestBoxSuggestionChosenEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A text box that offers, in a drop-down list, the entries of OriginalItemsSource that contain
    /// the typed text. Choosing one puts it into Text and raises SuggestionChosen; Return raises
    /// QuerySubmitted.
    /// </summary>
    public class AutoSuggestBox : TextBox
    {
        private readonly ListBox _suggestions = new ListBox { MaxHeight = 300 };
        private readonly Popup _popup;

        public AutoSuggestBox()
        {
            _popup = new Popup { Child = _suggestions, PlacementTarget = this, StaysOpen = false };
            _suggestions.SelectionChanged += (s, e) =>
            {
                var chosen = _suggestions.SelectedItem;
                if (chosen == null) return;
                Text = chosen.ToString();
                _popup.IsOpen = false;
                SuggestionChosen?.Invoke(this, new AutoSuggestBoxSuggestionChosenEventArgs());
            };
        }

        public IEnumerable OriginalItemsSource { get; set; }

        public event TypedEventHandler<AutoSuggestBox, AutoSuggestBoxQuerySubmittedEventArgs> QuerySubmitted;

        public event TypedEventHandler<AutoSuggestBox, AutoSuggestBoxSuggestionChosenEventArgs> SuggestionChosen;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            var matches = (OriginalItemsSource ?? new object[0]).Cast<object>()
                .Where(x => x.ToString().IndexOf(Text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            _suggestions.ItemsSource = matches;
            _popup.MinWidth = ActualWidth;
            _popup.IsOpen = IsKeyboardFocused && Text.Length > 0 && matches.Count > 0;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                _popup.IsOpen = false;
                QuerySubmitted?.Invoke(this, new AutoSuggestBoxQuerySubmittedEventArgs());
            }
            base.OnKeyDown(e);
        }
    }
}
