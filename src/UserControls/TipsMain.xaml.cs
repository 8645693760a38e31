/*
 * Shows a panel with two clickable icons. Each icon passes a press to its own optional
 * parameterless delegate set by the owner. The header brush and a dot's visibility are dependency
 * properties, bound through a DataContext set to the control itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UserControls
{
    public partial class TipsMain : UserControl
    {
        public delegate void OnTipClick();
        public OnTipClick OnTipClickHandler;

        public delegate void OnNewQuestionClick();
        public OnNewQuestionClick OnNewQuestionClickHandler;

        public static readonly DependencyProperty TitleBackgroundProperty = DependencyProperty.Register("TitleBackground", typeof(Brush), typeof(TipsMain));
        /// <summary>
        /// With no metadata, the dot starts Visible, the enum's zero value, until the owner sets
        /// another value.
        /// </summary>
        public static readonly DependencyProperty DotVisibilityProperty = DependencyProperty.Register("DotVisibility", typeof(Visibility), typeof(TipsMain));

        public Brush TitleBackground
        {
            get { return (Brush)GetValue(TitleBackgroundProperty); }
            set { SetValue(TitleBackgroundProperty, value); }
        }


        public Visibility DotVisibility
        {
            get { return (Visibility)GetValue(DotVisibilityProperty); }
            set { SetValue(DotVisibilityProperty, value); }
        }

        public TipsMain()
        {
            InitializeComponent();

            this.DataContext = this;
        }

        private void allTipsIcon_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Fires on button press, not release. If no handler is assigned, nothing happens.
            OnTipClickHandler?.Invoke();
        }

        private void newMessageIcon_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnNewQuestionClickHandler?.Invoke();
        }
    }
}
