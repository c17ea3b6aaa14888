/*
 * Shows one invoice: the constructor loads its lines into the list view and fills the header and
 * total labels from the record's fields.
 */
using PelriMex.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelriMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleFacturas : ContentPage
    {
        private FACTURAS oFactura;
        public DetalleFacturas(FACTURAS oFactura)
        {
            // Must run first, since it creates the XAML-named labels and list set below.
            InitializeComponent();
            this.oFactura = oFactura;
            // Loads the lines by year, number, series and client code; no label is filled until
            // this call returns.
            var lineas = Clases.API.Facturas.dameFacturaDetalle(oFactura.EJERCICIO, oFactura.NUM_FACTURA, oFactura.SERIE, oFactura.COD_CLIENTE, "");

            lbFactura.Text = oFactura.EJERCICIO.ToString() + " " + oFactura.SERIE.ToString() + " " + oFactura.NUM_FACTURA.ToString();
            lbVencimientos.Text = "Vencimientos: "+ oFactura.VENCIMIENTOS;
            lbFecha.Text = "Fecha: " + oFactura.FECHA.ToShortDateString();
            lbCliente.Text = "Cod. Cliente: " + oFactura.COD_CLIENTE.ToString();
            LineaListView.ItemsSource = lineas;
            lbTotal.Text = oFactura.TOTAL_FACTURA.ToString("#,##0.#0 €");
            lbTotalImpuesto.Text = oFactura.IMPORTE_IVA.ToString("#,##0.#0 €");
            // The escaped percent sign prints a literal %, so the rate is not multiplied by 100 as
            // an unescaped % would be.
            lbIVA.Text = oFactura.PORCENTAJE_IVA.ToString("#,##0.#0 \\%");
            lbNoSujetaIVA.Text = oFactura.BASE_EXCLUIDA.ToString("#,##0.#0 €");
            lbSujetaIVA.Text = oFactura.BASE_IMPONIBLE.ToString("#,##0.#0 €");
        }
    }
}
