/*
 * Starts the app on a navigation stack whose first page is the login.
 */
using PelriMex.Views;
using Xamarin.Forms;

namespace PelriMex
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new Login());
        }
    }
}
