/*
 * Shows one counter's identifier and, once loaded asynchronously, its list of readings for the
 * current client.
 */
using System;
using System.Collections.Generic;
using RalveVel.Clases;
using PelriMex.Clases;
using PelriMex.Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelriMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleContadores : ContentPage
    {
        public DetalleContadores (CONTADORES oCONTADOR)
		{
			InitializeComponent ();
            // The fetch is queued on the main thread, so the constructor returns and the label is
            // set before the readings arrive.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    List<CONT_LECTURAS_CONTADORES> _lista = await Clases.API.Contadores.dameDetalleContadorAsync(Globales.oCliente.COD_CLIENTE, oCONTADOR.IDENTIFICADOR_ELEMENTO_ASOCIADO, "");
                    LecturasListView.ItemsSource = _lista;
                }
                catch (Exception ex)
                {
                    // When the fetch throws, its message is shown in an alert and the list stays
                    // unfilled.
                    await DisplayAlert("Atención", ex.Message, "Aceptar");
                }
            });
            lbContador.Text = oCONTADOR.IDENTIFICADOR_ELEMENTO_ASOCIADO;
        }
	}
}
