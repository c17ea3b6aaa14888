/*
 * Shows the counters of the client in the global client object and opens a detail page for the one
 * whose button is tapped. The constructor starts loading the list without waiting and keeps it in
 * a field, and the click handler searches that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriMex.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelriMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListadoContadores : ContentPage
    {

        private List<CONTADORES> oContadores;

        public ListadoContadores()
        {
            InitializeComponent();
            // Queued on the main thread, so the constructor returns before the list arrives. Any
            // load error appears as an alert.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    oContadores = await Clases.API.Contadores.dameListadoContadoresAsync(RalveVel.Clases.Globales.oCliente.COD_CLIENTE, "");
                    ContadoresListView.ItemsSource = oContadores;
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Atención", ex.Message, "Aceptar");
                }
            });
        }

        public void btnVer_clicked(object Sender, EventArgs args)
        {
            Button oBoton = (Button)Sender;

            String ID = oBoton.CommandParameter.ToString();

            // The button's parameter is compared as text. With no match, null is passed to the
            // detail page.
            CONTADORES oContador = (from x in oContadores
                                    where x.IDENTIFICADOR_ELEMENTO_ASOCIADO == ID
                                    select x).FirstOrDefault();

            // Not awaited, so the handler returns before navigation completes.
            Navigation.PushAsync(new DetalleContadores(oContador));

        }
    }
}
