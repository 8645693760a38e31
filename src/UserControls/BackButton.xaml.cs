/*
 * Wraps a button whose click calls a parameterless callback set by the owner. The callback is
 * called directly, so it must be assigned before the first click.
 */
using System.Windows;
using System.Windows.Controls;

namespace UserControls
{
    /// <summary>
    /// Interaction logic for BackButton.xaml
    /// </summary>
    public partial class BackButton : UserControl
    {
        public delegate void OnClick();
        public OnClick OnClickHandler;
        public BackButton()
        {
            InitializeComponent();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            OnClickHandler();
        }
    }
}
