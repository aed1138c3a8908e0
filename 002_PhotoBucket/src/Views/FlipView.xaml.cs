/*
 * Code-behind for the flip view only loads its XAML and holds no state or logic.
 */
using PhotoBucket.Model;
using PhotoBucket.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PhotoBucket.Views
{
    /// <summary>
    /// Interaction logic for FlipView.xaml
    /// </summary>
    public partial class FlipView : UserControl
    {
       

        public FlipView()
        {
            InitializeComponent();
        }
    }
}
