/*
 * Shows a titled video list whose look the owner can tune: icon width and date height as
 * GridLength values, plus separate Visibility switches for the date, icon and thumbnail. All are
 * dependency properties, bound through a DataContext set to the control itself, so changing them
 * updates the view. A press on an item passes its ListBoxItem to the owner's delegate, and
 * GetLoader hands the Loader element to the owner.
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
    /// Interaction logic for OnlyVideoNewsMain.xaml
    /// </summary>
    public partial class OnlyVideoNewsMain : UserControl
    {
        public delegate void OnItemClick(ListBoxItem item);
        public OnItemClick OnItemClickHandler;


        public static readonly DependencyProperty TitleBackgroundProperty = DependencyProperty.Register("TitleBackground", typeof(Brush), typeof(OnlyVideoNewsMain));
        /// <summary>
        /// GridLength lets the owner pass pixel, Auto or star sizes. For example, new
        /// GridLength(40) means 40 pixels, and new GridLength(1, GridUnitType.Star) means one star
        /// share.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register("IconWidth", typeof(GridLength), typeof(OnlyVideoNewsMain));
        public static readonly DependencyProperty DateHeightProperty = DependencyProperty.Register("DateHeight", typeof(GridLength), typeof(OnlyVideoNewsMain));

        /// <summary>
        /// Registered without metadata, so these Visibility properties report Visible, the enum's
        /// zero value, until the owner changes them.
        /// </summary>
        public static readonly DependencyProperty ShowDateProperty = DependencyProperty.Register("ShowDate", typeof(Visibility), typeof(OnlyVideoNewsMain));
        public static readonly DependencyProperty ShowIconProperty = DependencyProperty.Register("ShowIcon", typeof(Visibility), typeof(OnlyVideoNewsMain));
        public static readonly DependencyProperty ShowThumbnailProperty = DependencyProperty.Register("ShowThumbnail", typeof(Visibility), typeof(OnlyVideoNewsMain));


        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(OnlyVideoNewsMain));

        /// <summary>
        /// Has no initial value, so it stays null until the owner assigns it.
        /// </summary>
        public List<int> IndexIds { get; set; }
        public Brush TitleBackground
        {
            get { return (Brush)GetValue(TitleBackgroundProperty); }
            set { SetValue(TitleBackgroundProperty, value); }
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

        public Visibility ShowDate
        {
            get { return (Visibility)GetValue(ShowDateProperty); }
            set { SetValue(ShowDateProperty, value); }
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
        public OnlyVideoNewsMain()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Accepts colour names or hex text. For example, "#80FF0000" gives roughly
        /// half-transparent red, because the first hex pair is alpha (0x80 = 128 of 255). Text the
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

        public AppControls.Loader GetLoader()
        {
            return Loader;
        }

        private void videoListAll_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Gives null for a press outside every item, and that press is ignored.
            var item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (item == null)
            {
                return;
            }

            // Called directly, so the handler must be assigned before any item is pressed.
            OnItemClickHandler(item);
        }
    }
}
