/*
 * Loads the current client's invoices from the last 365 days on a background task and lists them
 * newest first. Each row's buttons either open a detail page or fetch the invoice PDF, save it and
 * open it. Both handlers take the invoice from the tapped button's binding context, so each list
 * row must be bound to a FACTURAS object.
 */
using PelriMex.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelriMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListadoFacturas : ContentPage
    {
        private List<PelriMex.Data.FACTURAS> oFacturas;
        public ListadoFacturas()
        {
            InitializeComponent();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Task.Run keeps the API call off the UI thread. The code after the await then
                    // sets ItemsSource and shows any alert.
                    oFacturas = await Task.Run(() => PelriMex.Clases.API.Facturas.dameFacturas(DateTime.Now.AddDays(-365), DateTime.Now, RalveVel.Clases.Globales.oCliente.COD_CLIENTE, ""));
                    FacturasListView.ItemsSource = oFacturas.OrderByDescending(x => x.FECHA);
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Atención", ex.Message, "Aceptar");
                }
            });
        }
        public void btnVer_clicked(object Sender, EventArgs args)
        {
            var btn = (Button)Sender;
            var oFactura = (PelriMex.Data.FACTURAS)btn.BindingContext;
            Navigation.PushAsync(new DetalleFacturas(oFactura));
        }
        public void btnPDF_clicked(object Sender, EventArgs args)
        {
            var btn = (Button)Sender;
            var oFactura = (PelriMex.Data.FACTURAS)btn.BindingContext;
            try
            {
                byte[] arrArchivo = PelriMex.Clases.API.Facturas.dameFacturaPDF(oFactura.EJERCICIO, oFactura.NUM_FACTURA, oFactura.SERIE, oFactura.COD_CLIENTE, "");
                // The file name joins year, series and number with no separators; for example,
                // year 2023, series "A" and number 15 give "2023A15.pdf".
                RalveVel.Clases.Web.AbrirPDF(RalveVel.Clases.Web.SaveFile(arrArchivo, oFactura.EJERCICIO.ToString() + oFactura.SERIE + oFactura.NUM_FACTURA.ToString() + ".pdf"));
            }
            catch (Exception ex)
            {
                DisplayAlert("Atención", ex.Message, "Aceptar");
            }
        }
    }
}
