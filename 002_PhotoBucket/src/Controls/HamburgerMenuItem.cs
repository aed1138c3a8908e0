/*
 * A list box item for a hamburger menu that carries a caption, an icon kind, a selection indicator
 * brush and a command as dependency properties. Because they are dependency properties, styles,
 * bindings and XAML can set them. The static constructor points the default style key at this
 * type, so the item's look comes from a theme style keyed to HamburgerMenuItem rather than the
 * ListBoxItem one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro.IconPacks;

namespace PhotoBucket.Controls
{
    public class HamburgerMenuItem : ListBoxItem
    {
        /// <summary>
        /// Text defaults to an empty string rather than null, so a bound caption shows nothing
        /// until it is set.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(HamburgerMenuItem), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(PackIconMaterialKind), typeof(HamburgerMenuItem), new PropertyMetadata(default(PackIconMaterialKind)));
        /// <summary>
        /// The default value is a single Brushes.Blue object that every item shares until it is
        /// given its own brush.
        /// </summary>
        public static readonly DependencyProperty SelectionIndicatorColorProperty =
            DependencyProperty.Register("SelectionIndicatorColor", typeof(Brush), typeof(HamburgerMenuItem), new PropertyMetadata(Brushes.Blue));
        /// <summary>
        /// Null by default, so an item has no command until one is set or bound.
        /// </summary>
        public static readonly DependencyProperty SelectionCommandProperty =
            DependencyProperty.Register("SelectionCommand", typeof(ICommand), typeof(HamburgerMenuItem), new PropertyMetadata(null));
        static HamburgerMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                    typeof(HamburgerMenuItem),
                    new FrameworkPropertyMetadata(typeof(HamburgerMenuItem)));
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public PackIconMaterialKind Icon
        {
            get { return (PackIconMaterialKind)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public Brush SelectionIndicatorColor
        {
            get { return (Brush)GetValue(SelectionIndicatorColorProperty); }
            set { SetValue(SelectionIndicatorColorProperty, value); }
        }

        /// <summary>
        /// HamburgerMenu runs it when the user chooses this item with the mouse.
        /// </summary>
        public ICommand SelectionCommand
        {
            get { return (ICommand)GetValue(SelectionCommandProperty); }
            set { SetValue(SelectionCommandProperty, value); }
        }
    }
}
