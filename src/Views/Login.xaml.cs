using System;
using RalveVel.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PelriMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            InitializeComponent();

            btnAceptar.Clicked += btnAceptar_Clicked;

            // Constructing the page clears any stored client, so each new login starts with no
            // signed-in client.
            RalveVel.Clases.Globales.oCliente = null;
            // Uses the saved remote server setting, or a built-in default address when that
            // setting is null or empty.
            RalveVel.Clases.Globales.Servidor = string.IsNullOrEmpty(RalveVel.Clases.Settings.ServidorRemoto) ? "http://203.0.113.10:83/API/" : RalveVel.Clases.Settings.ServidorRemoto;
        }

        /// <summary>
        /// IsBusy is raised first and lowered at the end on every path, including after the catch
        /// block has shown an error.
        /// </summary>
        private async void btnAceptar_Clicked(object sender, System.EventArgs e)
        {
            IsBusy = true;

            if (!IsValidInput(edUsuario.Text, edPassword.Text))
            {
                await DisplayAlert("Atención", "Usuario o contraseña vacios", "Aceptar");
            }
            else
            {
                try
                {
                    INMO_CLIENTES oCliente = await AutentificaClienteAsync(edUsuario.Text, edPassword.Text);

                    // A null result means the credentials were rejected. Failures while calling
                    // the API go to the catch block and show the exception message.
                    if (oCliente == null)
                    {
                        await DisplayAlert("Atención", "Usuario o contraseña incorrectos", "Aceptar");
                    }
                    else
                    {
                        // The client is stored globally before navigation so that pages opened
                        // afterwards can read it.
                        RalveVel.Clases.Globales.oCliente = oCliente;
                        await Navigation.PushAsync(new MainPage());
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Atención", ex.Message, "Aceptar");
                }
            }

            IsBusy = false;
        }

        private bool IsValidInput(string usuario, string password)
        {
            // Whitespace-only values still count as filled in.
            return !string.IsNullOrEmpty(usuario) && !string.IsNullOrEmpty(password);
        }

        private async System.Threading.Tasks.Task<INMO_CLIENTES> AutentificaClienteAsync(string usuario, string password)
        {
            return await RalveVel.Clases.API.Clientes.AutentificaClienteAsync(usuario, password);
        }

        private void btnRegistrarse_Clicked(object sender, EventArgs e)
        {
            // The navigation is not awaited.
            Navigation.PushAsync(new RegistroCuenta());
        }

    }
}
