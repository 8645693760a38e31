/*
 * Shows a titled news list whose header colour and title come from dependency properties bound to
 * the control itself. A press on a list item, or a release on the header text, calls an optional
 * delegate set by the owner, so the owner decides what the click does. GetLoader hands the Loader
 * element to the owner.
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
    /// Interaction logic for NewsMain.xaml
    /// </summary>
    public partial class NewsMain : UserControl
    {
        public delegate void OnItemClick(ListBoxItem item);
        public OnItemClick OnItemClickHandler;

        public delegate void OnHeaderClick();
        public OnHeaderClick OnHeaderClickHandler;

        public static readonly DependencyProperty TitleBackgroundProperty =DependencyProperty.Register("TitleBackground", typeof(Brush), typeof(NewsMain));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(NewsMain));

        public List<int> IndexIds { get; set; }
        /// <summary>
        /// Starts as an empty list, while IndexIds stays null until it is assigned.
        /// </summary>
        public List<string> DocumentIds = new List<string>();
        public Brush TitleBackground
        {
            get { return (Brush)GetValue(TitleBackgroundProperty); }
            set { SetValue(TitleBackgroundProperty, value); }
        }

        public NewsMain()
        {
            InitializeComponent();
            // Lets bindings in the markup resolve Title and TitleBackground against this control.
            this.DataContext = this;
        }

        /// <summary>
        /// Parses colour text. For example, "#336699" gives an opaque brush with red 0x33, green
        /// 0x66 and blue 0x99. Text the converter cannot read makes it throw.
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


        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OnHeaderClickHandler?.Invoke();
        }

        private void newsList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The preview handler runs before the ListBox handles the press. A press outside any
            // item, such as on empty list space, gives null.
            var item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (item == null)
            {
                return;
            }

            OnItemClickHandler?.Invoke(item);
        }

        public AppControls.Loader GetLoader()
        {
            return Loader;
        }
    }
}
