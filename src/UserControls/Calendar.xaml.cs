/*
 * Passes two kinds of click to the owner through public delegate fields: a press on a list item
 * sends that ListBoxItem, and the header button sends nothing. Either handler may stay unassigned,
 * and then that click does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UserControls
{
    /// <summary>
    /// Interaction logic for Calendar.xaml
    /// </summary>
    public partial class Calendar : UserControl
    {
        public delegate void OnItemClick(ListBoxItem item);
        public OnItemClick OnItemClickHandler;

        public delegate void OnHeaderClick();
        public OnHeaderClick OnHeaderClickHandler;
        public Calendar()
        {
            InitializeComponent();
        }

        private void calendarItems_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Walks up from the pressed element to the item that contains it. A press on empty
            // list space gives null and is ignored.
            var item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (item == null)
            {
                return;
            }

            OnItemClickHandler?.Invoke(item);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            OnHeaderClickHandler?.Invoke();
        }
    }
}
