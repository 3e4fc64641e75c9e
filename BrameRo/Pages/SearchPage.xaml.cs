/*
 * Search screen that greets the host, checks a typed search term and runs Search.SearchDB with a
 * SearchBy mode before pushing SearchListViewPage. Results are read back from Search.SearchList,
 * not returned, and the list page gets no arguments. A typed search needs at least three
 * characters and stays on this page with a toast when nothing matches. The duet and all buttons
 * search with an empty term and always navigate; the favorites button first requires at least one
 * saved favorite.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrameRo.Models;

namespace BrameRo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        public SearchPage()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Runs every time the page is shown, including on return from a results page, so the host
        /// greeting is rebuilt from current settings and the entry is cleared and focused for a new
        /// search.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            lblWelcome.Text = "Welcome to " + Globals.CustomUserSettings.HostIdentifier.ToUpper() + "'s Show";               
            entrySearchText.Text = "";
            entrySearchText.Focus();
           
        }
     

        private void BtnSearch_Clicked(object sender, EventArgs e)
        {
            RunSearch();
        }

        /// <summary>
        /// Shared by the search button and the Enter key so both follow the same validation and
        /// navigation.
        /// </summary>
        private void RunSearch()
        {
            if (entrySearchText.Text == null)
            {
                Plugin.Toast.CrossToastPopUp.Current.ShowToastError("Please Enter a Search Word");
                return;
            }

            // A term such as "ab" (length 2) stops here with a message, before any search runs.
            if (entrySearchText.Text.Length < 3)
            {
                Console.WriteLine("Search Term Not 3 Digits");
                Plugin.Toast.CrossToastPopUp.Current.ShowToastMessage("Please Enter at least 3 digits ");
                return;
            }

            if (entrySearchText.Text != "")
            {
                BusyIndicator.IsRunning = true;

                Search.SearchDB(entrySearchText.Text, SearchBy.Both);

                // Navigates only when the search found something; otherwise the user stays here
                // and sees a toast.
                if (Search.SearchList.Count > 0)
                {
                    BusyIndicator.IsRunning = false;

                    Navigation.PushAsync(new SearchListViewPage());
                }
                else
                {
                    BusyIndicator.IsRunning = false;

                    Plugin.Toast.CrossToastPopUp.Current.ShowToastMessage("No Results");

                }
            }
            else
            {
                Plugin.Toast.CrossToastPopUp.Current.ShowToastError("Please Enter a Search Word");
            }
            // Turns the indicator off after either branch above.
            BusyIndicator.IsRunning = false;
        }
        
        private void LblWebsiteLink_Tapped(object sender, EventArgs e)
        {
            string url = "http://www.tunecatalog.example";

            Navigation.PushAsync(new WebPageViewPage("TuneCatalog.example", url)); 
        }

        private void entrySearchText_EnterPressed(object sender, EventArgs e)
        {
            RunSearch();
        }

        private void BtnSearchDuets_Clicked(object sender, EventArgs e)
        {
            BusyIndicator.IsRunning = true;

            // The Duets mode chooses the songs by itself, so no term is passed.
            Search.SearchDB("", SearchBy.Duets);

            BusyIndicator.IsRunning = false;

            Navigation.PushAsync(new SearchListViewPage());
        }

        private void BtnSearchAll_Clicked(object sender, EventArgs e)
        {
            BusyIndicator.IsRunning = true;

            Search.SearchDB("", SearchBy.All);

            BusyIndicator.IsRunning = false;

            Navigation.PushAsync(new SearchListViewPage());
        }

        private void BtnShowFavoritesPage_Clicked(object sender, EventArgs e)
        {
            // Checked first so that an empty favorites list gives a toast instead of an empty
            // results page.
            if (Globals.CustomUserSettings.Favorites.Count > 0)
            {
                BusyIndicator.IsRunning = true;

                Search.SearchDB("", SearchBy.Favorites);

                BusyIndicator.IsRunning = false;

                Navigation.PushAsync(new SearchListViewPage());
            }
            else
            {
                Plugin.Toast.CrossToastPopUp.Current.ShowToastMessage("No Favorites To Show");
            }
        }

        private void ClearEntryField_Clicked(object sender, EventArgs e)
        {
            // An empty entry fails the length check in RunSearch, since 0 is less than 3.
            entrySearchText.Text = "";
        }
    }
}
