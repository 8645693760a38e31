/*
 * Shows a titled news list with no header click. A press on an item passes its ListBoxItem to the
 * owner's delegate. The title and header brush are dependency properties, bound through the
 * control's own DataContext, and GetLoader hands the Loader element to the owner.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace UserControls
{
    /// <summary>
    /// Interaction logic for OnlyNewsMain.xaml
    /// </summary>
    public partial class OnlyNewsMain : UserControl
    {
        public delegate void OnItemClick(ListBoxItem item);
        public OnItemClick OnItemClickHandler;


        public static readonly DependencyProperty TitleBackgroundProperty = DependencyProperty.Register("TitleBackground", typeof(Brush), typeof(OnlyNewsMain));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(OnlyNewsMain));

        public List<int> IndexIds { get; set; }
        public Brush TitleBackground
        {
            get { return (Brush)GetValue(TitleBackgroundProperty); }
            set { SetValue(TitleBackgroundProperty, value); }
        }

        public OnlyNewsMain()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Turns named or hex colour text, such as "Red" or "#FF0000", into a solid brush. Text the
        /// converter cannot read makes it throw.
        /// </summary>
        public void setColors(string title)
        {
            TitleBackground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(title));
        }

        public void setColors(Brush title)
        {
            TitleBackground = title;
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        private void newsListAll_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Gives null when the press lands outside every item, and that press is ignored.
            var item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (item == null)
            {
                return;
            }

            // Called without a null check, so OnItemClickHandler must be assigned before any item
            // is pressed.
            OnItemClickHandler(item);
        }


        public AppControls.Loader GetLoader()
        {
            return Loader;
        }


    }
}
