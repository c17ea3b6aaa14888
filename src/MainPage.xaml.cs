/*
 * Main menu page that shows the current client's contador total and PARTICIPACION_REGANTES from
 * the shared Globales.oCliente, then pushes a list or detail page onto the navigation stack for
 * each image tap.
 */
using System;

using Xamarin.Forms;

using PelriMex.Clases.API;
using PelriMex.Views;
using RalveVel.Clases;

namespace PelriMex
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();

            // Globales.oCliente must be set before this page is built, or this line throws a
            // NullReferenceException.
            int totalContadores = Contadores.dameNumeroContadores(Globales.oCliente.COD_CLIENTE, "");
            lbTotalContadores.Text = totalContadores.ToString();
            lbParticipacion.Text = Globales.oCliente.PARTICIPACION_REGANTES.ToString();
        }

        private void imgContadores_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ListadoContadores());
        }
        private void imgFacturas_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ListadoFacturas());
        }

        private void btnSalir_Clicked(object sender, EventArgs e)
        {
            // Kills the whole process at once instead of popping pages.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        private void imgCupos_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new DetalleCupo());
        }

        private void imgDatos_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new DetalleDatosCliente());
        }
    }
}
