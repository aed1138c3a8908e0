using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PhotoBucket.Controls
{
    /// <summary>
    /// The side menu. Content holds its HamburgerMenuItems, which serve as their own list items;
    /// choosing one with the mouse runs that item's SelectionCommand. A selection set from code, by
    /// SelectedIndex or by the item's IsSelected, only moves the highlight.
    /// </summary>
    public class HamburgerMenu : ListBox
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(HamburgerMenu),
                new PropertyMetadata(null, (d, e) => ((HamburgerMenu)d).ItemsSource = e.NewValue as IEnumerable));

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (IsMouseOver && Mouse.LeftButton == MouseButtonState.Pressed)
                (SelectedItem as HamburgerMenuItem)?.SelectionCommand?.Execute(null);
        }
    }
}
