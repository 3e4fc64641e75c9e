using System;
using System.Threading.Tasks;
using BrameRo.Helpers;
using BrameRo.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Page = Xamarin.Forms.Page;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace BrameRo.Pages
{
	public partial class MainPage : ContentPage
	{
        public MainPage()
        {
            InitializeComponent();
            // Safe-area insets apply only on iOS, so Android gets a fixed 25-unit top padding
            // below instead.
            this.On<iOS>().SetUseSafeArea(true);
            if (Device.RuntimePlatform == "Android")
            {
                Padding = new Thickness(0, 25, 0, 0);
            }
            NavigationPage.SetHasNavigationBar(this, false);          // Disable navigation bar

            // Runs after InitializeComponent and before the page first appears, so OnAppearing can
            // prefill the entry from the loaded settings.
            LoadDefaults();
		}

        private void LoadDefaults()
        {
            var userSettings = ProtobufHelpers.ReadSerializedFile<CustomUserSettings>(Globals.DefaultCustomerUserSettingsDbPath);
            // If the file read returns null, Globals.CustomUserSettings keeps whatever value it
            // already had, and OnAppearing still reads HostIdentifier from it.
            if (userSettings != null)
            {
                Globals.CustomUserSettings = userSettings;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Prefills the saved host identifier in upper case and focuses the entry so the user
            // can submit at once.
            entryShowCode.Text = Globals.CustomUserSettings.HostIdentifier.ToUpper();
            entryShowCode.Focus();
        }

        /// <summary>
        /// The button and the entry's Enter key both route to EnterShow, so both behave the same.
        /// </summary>
        async void BtnEnterShow_Clicked(object sender, System.EventArgs e)
        {
            await EnterShow();
        }

        private async Task EnterShow()
        {
            // Only null is rejected here, so an empty or all-space code goes on to the download.
            if (entryShowCode.Text == null)
            {
                Plugin.Toast.CrossToastPopUp.Current.ShowToastError("Please Enter a Show Code");
                return;
            }

            BusyIndicator.IsRunning = true;

            try
            {
                // Removes spaces and upper-cases, e.g. " ab 12 " becomes "AB12", and writes it
                // back so the entry shows the code that is sent.
                entryShowCode.Text = entryShowCode.Text.Replace(" ", "").Trim().ToUpper();
                var downloaded = await ApiHelper.DownloadShowAsync(entryShowCode.Text);
                if (downloaded == true)
                {
                    // SearchPage is pushed only after a successful download.
                    await Navigation.PushAsync(new SearchPage());
                }
                else
                {
                    Plugin.Toast.CrossToastPopUp.Current.ShowToastError("Check your connection or try a different ShowCode");
                }
            }

            catch
            {
                // A download or navigation failure is told as a failed show; the busy indicator is
                // cleared either way.
                BusyIndicator.IsRunning = false;
                Plugin.Toast.CrossToastPopUp.Current.ShowToastError("Check your connection or try a different ShowCode");
            }
            finally 
            {
                // Clears the indicator on every path after it was started, including success.
                BusyIndicator.IsRunning = false;
            }
        }

        private void LblWebsiteLink_Tapped(object sender, EventArgs e)
        {
            var htmlSource = "http://www.songbook-site.example";
            // The push is not awaited, so the handler returns at once.
            Navigation.PushAsync(new WebPageViewPage("songbook-site.example", htmlSource));
        }

        async void entryShowCode_EnterPressed(object sender, System.EventArgs e)
        {
            await EnterShow();
        }
    }
}
