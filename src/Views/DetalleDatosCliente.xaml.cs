/*
 * Shows the details of the customer held in a shared global object and lets the user change that
 * customer's password through an asynchronous API call, reporting the outcome in an alert.
 */
using Plugin.Settings;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelriMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleDatosCliente : ContentPage
    {
      
        public DetalleDatosCliente()
        {
            InitializeComponent();

            // The fields are copied once, when the page is built, so later changes to the global
            // customer do not appear on this page.
            edCOD_CLIENTE.Text = RalveVel.Clases.Globales.oCliente.COD_CLIENTE.ToString();
            edCIF.Text = RalveVel.Clases.Globales.oCliente.CIF.ToString();
            edEMAIL.Text = RalveVel.Clases.Globales.oCliente.EMAIL.ToString();
            edMOVIL.Text = RalveVel.Clases.Globales.oCliente.MOVIL.ToString();
            // First name and surnames are joined with a space, so "Ana" and "Ruiz Gil" show as
            // "Ana Ruiz Gil".
            edNOMBRE.Text = RalveVel.Clases.Globales.oCliente.NOMBRE_CLIENTE.ToString() + " " + RalveVel.Clases.Globales.oCliente.APELLIDOS_CLIENTE.ToString();
            edTELEFONO.Text = RalveVel.Clases.Globales.oCliente.TELEFONO.ToString();

        }


        private async void btnCambioPass_Clicked(object sender, EventArgs e)
        {
            bool bCambio = false;

            // The API is called only when both boxes are filled and identical. Otherwise control
            // falls through to the invalid-data alert.
            if (!string.IsNullOrEmpty(edPASS1.Text) && !string.IsNullOrEmpty(edPASS2.Text) && edPASS2.Text == edPASS1.Text)
            {
                bCambio = await RalveVel.Clases.API.Clientes.CambiaPassClienteAsync(RalveVel.Clases.Globales.oCliente.COD_CLIENTE, edPASS1.Text);
                if (bCambio == true)
                {
                    this.DisplayAlert("Atención", "Contraseña cambiada correctamente", "Aceptar");

                    // Returning here skips the generic alert below, which is also shown when the
                    // API returns false.
                    return;
                }
            }

            this.DisplayAlert("Atención", "Datos indicados no validos", "Aceptar");


        }

    }
}
