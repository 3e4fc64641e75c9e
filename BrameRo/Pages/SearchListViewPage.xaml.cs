/*
 * Shows the current search results in a list and handles each row's buttons for requesting,
 * viewing lyrics for and favoriting a song, each acting on the OnlineSong in the tapped button's
 * binding context. A song request asks for the singer's name, prefilled with the saved name, saves
 * a changed name to the user settings, then submits the request with the busy indicator running
 * and reports the result in a toast. The lyrics button and the website link each push a web page
 * onto the navigation stack.
 */
using System;

using BrameRo.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Toast;

using BrameRo.Helpers;

namespace BrameRo.Pages {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class SearchListViewPage : ContentPage {

        public SearchListViewPage() {
            InitializeComponent();
        }

        protected override void OnAppearing() {
            base.OnAppearing();

            // The list source is set every time the page appears, not in the constructor, so it
            // shows whatever results exist at that moment.
            SearchResultsListView.ItemsSource = Search.SearchList;
            BusyIndicator.IsRunning = false;
        }

        async void SongRequest_Clicked(object sender, EventArgs e) {
            // The tapped button's binding context is its row's song, and the cast throws if it
            // holds any other type.
            OnlineSong Song = (OnlineSong)((ImageButton)sender).BindingContext;

            // The prompt returns null when cancelled, and its last argument fills in the last
            // saved singer name.
            var SingerName = await DisplayPromptAsync("Song Request", "Singer's Name?", "OK", "Cancel", "Name", -1 , null, Globals.CustomUserSettings.ShowRequestName);

            if (SingerName == null || SingerName == "") {
                CrossToastPopUp.Current.ShowToastError("Please Enter a Valid Singer Name", Plugin.Toast.Abstractions.ToastLength.Short);
                return;
            }

            // Settings are written only when the name has changed, so repeated requests from the
            // same singer skip the save.
            if (SingerName != Globals.CustomUserSettings.ShowRequestName) {

                Globals.CustomUserSettings.ShowRequestName = SingerName;
                Globals.CustomUserSettings.SaveCustomUserSettings();
            }

            BusyIndicator.IsRunning = true;

            bool Success = await ShowRequestHelper.SubmitShowRequest(Song, SingerName);

            BusyIndicator.IsRunning = false;

            

            if (Success) {

                CrossToastPopUp.Current.ShowToastMessage("Song Request Sent!", Plugin.Toast.Abstractions.ToastLength.Short);

            } else {

                CrossToastPopUp.Current.ShowToastError("Song Request ERROR!", Plugin.Toast.Abstractions.ToastLength.Short);

            }

            Console.WriteLine(String.Format("Song Request: {0}-{1}, Subitted?:{2}", Song.Artist, Song.Title, Success));
        }

        void Lyrics_Clicked(object sender, EventArgs e) {
            OnlineSong Song = (OnlineSong)((ImageButton)sender).BindingContext;

            string LyricsURL = Search.GetGoogleLyricsLink(Song);

            Navigation.PushAsync(new WebPageViewPage("Lyrics:",LyricsURL));
        }

        void Favorite_Clicked(object sender, EventArgs e) {
            OnlineSong Song = (OnlineSong)((ImageButton)sender).BindingContext;


            // After either branch, the button's image is set again from the song's favorite image
            // to show the new state.
            if (Favorite.IsFavorite(Song)) {
                Favorite.RemoveFavorite(Song);

                CrossToastPopUp.Current.ShowToastMessage("Favorite Removed", Plugin.Toast.Abstractions.ToastLength.Short);

                Console.WriteLine("Removing Favorite");

            } else {
                Favorite.AddFavorite(Song);

                CrossToastPopUp.Current.ShowToastMessage("Favorite Added", Plugin.Toast.Abstractions.ToastLength.Short);

                Console.WriteLine("Adding Favorite");
            }

            ((ImageButton)sender).Source = Song.IsFavoriteImage;

            Console.WriteLine("Favorite");
        }

        void LblWebsiteLink_Tapped(object sender, EventArgs e) {

            string WebsiteLink = "http://www.songbook-site.example";

            Navigation.PushAsync(new WebPageViewPage("songbook-site.example", WebsiteLink));
        }
    }
}
