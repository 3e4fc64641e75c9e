using Xamarin.Forms;
using BrameRo.Pages;

namespace BrameRo
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // The pages navigate with Navigation.PushAsync, so the first page sits in a NavigationPage.
            MainPage = new NavigationPage(new MainPage());
        }
    }
}
