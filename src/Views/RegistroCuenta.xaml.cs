/*
 * Registration page that checks the bank code, DNI and mobile number, then asks the client API to
 * generate a password for them. On success it closes itself; otherwise it stays open with the
 * entered data.
 */
using RalveVel.Clases.API;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelriMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistroCuenta : ContentPage
    {
        public RegistroCuenta()
        {
            InitializeComponent();
        }

        private async void btnRegistrarse_Clicked(object sender, EventArgs e)
        {
            // Length counts raw characters, so "0049" passes and "049" is rejected.
            if (string.IsNullOrWhiteSpace(edCOD_BANCO.Text) || edCOD_BANCO.Text.Length != 4)
            {
                await DisplayAlert("Atención", "Por favor, introduzca un código de banco válido de 4 dígitos.", "Aceptar");
                return;
            }
            if (string.IsNullOrWhiteSpace(edDNI.Text))
            {
                await DisplayAlert("Atención", "Por favor, introduzca un DNI válido.", "Aceptar");
                return;
            }
            if (string.IsNullOrWhiteSpace(edMOVIL.Text))
            {
                await DisplayAlert("Atención", "Por favor, introduzca un número de teléfono móvil válido.", "Aceptar");
                return;
            }

            // The arguments go in the order DNI, mobile, bank code, and the call answers with a
            // single true or false.
            var respuesta = await Clientes.generaPassClienteAsync(edDNI.Text, edMOVIL.Text, edCOD_BANCO.Text);
            if (respuesta)
            {
                await DisplayAlert("Atención", $"Si sus datos son correctos, se le ha enviado un SMS con la contraseña asignada, luego podra cambiarla", "Aceptar");
                // The page is popped only after the alert is dismissed, and only on success, so
                // the fields stay available for correction after a failure.
                await Navigation.PopAsync();
            }
            else
            {
                await DisplayAlert("Atención", $"Datos indicados no validos, cliente no reconocido o ya dispone de un USUARIO Y CONTRASEÑA, contacte con la oficina", "Aceptar");
            }
        }
    }
}
