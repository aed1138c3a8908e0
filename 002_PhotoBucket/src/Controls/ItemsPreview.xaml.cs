/*
 * Shows a list of strings bound through SetItemsSource, and restyles the Border that raised each
 * pointer event: darker on hover, half-transparent while pressed. A press also hands the control's
 * own Tag and that Border's Tag, as text, to the OpenFlipView callback, which the owner has to
 * assign beforehand.
 */
namespace PhotoBucket.Controls
{
    public partial class ItemsPreview : System.Windows.Controls.UserControl
    {
        public ItemsPreview()
        {
            InitializeComponent();
        }

        public System.Action<object, string> OpenFlipView { get; set; }

        public void SetItemsSource(System.Collections.ObjectModel.ObservableCollection<string> coll)
        {
            listView.ItemsSource = coll;
        }

        private void UIElement_OnPointerEntered(object sender, System.Windows.Input.MouseEventArgs mouseEventArgs)
        {
            var border = sender as System.Windows.Controls.Border;
            border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
        }

        private void UIElement_OnPointerExited(object sender, System.Windows.Input.MouseEventArgs mouseEventArgs)
        {
            var border = sender as System.Windows.Controls.Border;
            border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
            // Opacity is reset on exit as well as on release, so a press that leaves the item
            // before the button comes up doesn't leave it at 0.5.
            border.Opacity = 1;
        }

        private void UIElement_OnPointerPressed(object sender, System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs)
        {
            var border = sender as System.Windows.Controls.Border;
            border.Opacity = 0.5;
            // OpenFlipView is invoked without a null check, so a press before it is assigned
            // throws; a Border without a Tag passes null as the second argument.
            OpenFlipView(Tag, border.Tag?.ToString());
        }

        private void UIElement_OnPointerReleased(object sender, System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs)
        {
            var border = sender as System.Windows.Controls.Border;
            border.Opacity = 1;
        }
    }
}
