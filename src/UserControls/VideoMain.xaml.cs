/*
 * Shows a titled video list with a clickable header and a configurable item layout: icon width,
 * date height, and Visibility switches for the date, icon and thumbnail. All are dependency
 * properties, bound against the control itself through DataContext. A press on an item sends its
 * ListBoxItem, and a release on the header sends nothing, each to an optional delegate set by the
 * owner. setColors sets the header brush from text or from a Brush, and GetLoader hands the Loader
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
    /// Interaction logic for VideoMain.xaml
    /// </summary>
    public partial class VideoMain : UserControl
    {
        public delegate void OnItemClick(ListBoxItem item);
        public OnItemClick OnItemClickHandler;

        public delegate void OnHeaderClick();
        public OnHeaderClick OnHeaderClickHandler;

        public static readonly DependencyProperty TitleBackgroundProperty = DependencyProperty.Register("TitleBackground", typeof(Brush), typeof(VideoMain));

        /// <summary>
        /// Without metadata, these Visibility properties report Visible, the enum's zero value,
        /// until they are set.
        /// </summary>
        public static readonly DependencyProperty ShowDateProperty = DependencyProperty.Register("ShowDate", typeof(Visibility), typeof(NewsMain));
        /// <summary>
        /// GridLength accepts pixel, Auto or star sizes. For example, the owner can pass new
        /// GridLength(24) for 24 pixels, or GridLength.Auto.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register("IconWidth", typeof(GridLength), typeof(NewsMain));
        public static readonly DependencyProperty DateHeightProperty = DependencyProperty.Register("DateHeight", typeof(GridLength), typeof(NewsMain));
        public static readonly DependencyProperty ShowIconProperty = DependencyProperty.Register("ShowIcon", typeof(Visibility), typeof(NewsMain));
        public static readonly DependencyProperty ShowThumbnailProperty = DependencyProperty.Register("ShowThumbnail", typeof(Visibility), typeof(NewsMain));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(VideoMain));
        /// <summary>
        /// IndexIds stays null until it is assigned, while DocumentIds starts as an empty list.
        /// </summary>
        public List<int> IndexIds { get; set; }
        public List<string> DocumentIds = new List<string>();


        public Brush TitleBackground
        {
            get { return (Brush)GetValue(TitleBackgroundProperty); }
            set { SetValue(TitleBackgroundProperty, value); }
        }

        public Visibility ShowDate
        {
            get { return (Visibility)GetValue(ShowDateProperty); }
            set { SetValue(ShowDateProperty, value); }
        }
        public GridLength IconWidth
        {
            get { return (GridLength)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        public GridLength DateHeight
        {
            get { return (GridLength)GetValue(DateHeightProperty); }
            set { SetValue(DateHeightProperty, value); }
        }

        public Visibility ShowIcon
        {
            get { return (Visibility)GetValue(ShowIconProperty); }
            set { SetValue(ShowIconProperty, value); }
        }
        public Visibility ShowThumbnail
        {
            get { return (Visibility)GetValue(ShowThumbnailProperty); }
            set { SetValue(ShowThumbnailProperty, value); }
        }

        public VideoMain()
        {
            InitializeComponent();
            // Lets the markup bind to this control's own properties without naming an element.
            this.DataContext = this;
        }

        /// <summary>
        /// Parses colour text. "Navy" and "#000080" give the same brush, while text the converter
        /// cannot read makes it throw.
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

        public AppControls.Loader GetLoader()
        {
            return Loader;
        }

        /// <summary>
        /// The header reacts when the mouse button is released, while list items react when it is
        /// pressed, in the preview phase.
        /// </summary>
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OnHeaderClickHandler?.Invoke();
        }

        private void newsList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the item that contains the pressed element. A press on empty space gives null
            // and is ignored.
            var item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (item == null)
            {
                return;
            }

            OnItemClickHandler?.Invoke(item);
        }
    }
}
