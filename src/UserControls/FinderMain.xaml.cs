/*
 * Runs a phrase search against the configured portal. Enter in the box, or a press on the button,
 * trims the text, reports a search event and opens a portal search URL through the login manager,
 * adding its token when there is one. The box shows placeholder text while it is empty and
 * unfocused. portal and Manager must be assigned before a search runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UserControls
{
    /// <summary>
    /// Interaction logic for FinderMain.xaml
    /// </summary>
    public partial class FinderMain : UserControl
    {
        public Helpers.Models.PortalConfigration portal;
        public Helpers.Managers.LoginManager Manager;

        public void Clear()
        {
            SearchBoxInput.Text = "";
        }

        public FinderMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Example: input " tax law " is trimmed and encoded to tax+law, giving portal.Url +
        /// "szukaj?phraze=tax+law", with "&amp;jwt=" plus the token added if a token is set.
        /// </summary>
        private void search()
        {
            // Blank or whitespace-only input returns without sending the event or opening
            // anything.
            if (SearchBoxInput.Text.Trim().Length == 0)
            {
                return;
            }

            Helpers.Models.PingEndpoint.sendEvent("search open", Helpers.Managers.ConfigurationManager.Configuration.UserId, SearchBoxInput.Text.Trim(), portal.Id);

            string title = System.Net.WebUtility.UrlEncode(SearchBoxInput.Text.Trim());

            var url = portal.Url + "szukaj?phraze=" + title;
            if (Manager.token != null)
            {
                url = url + "&jwt=" + Manager.token;
            }

            Manager.OpenUrl(url, false);
        }

        private void SearchBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                search();
            }
        }

        private void Button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            search();
        }

        private void SearchBoxInput_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears the box only when it still holds the placeholder, so typed text survives when
            // the box gets focus again.
            if (SearchBoxInput.Text.Trim() == "Wyszukaj")
            {
                SearchBoxInput.Text = "";
            }

        }

        private void SearchBoxInput_LostFocus(object sender, RoutedEventArgs e)
        {
            if (SearchBoxInput.Text.Trim() == "")
            {
                SearchBoxInput.Text = "Wyszukaj";
            }
        }
    }
}
