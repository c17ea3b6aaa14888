/*
 * Displays three values of the shared Globales.oCliente as text, copied once when the page is
 * constructed.
 */
using RalveVel.Clases;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelriMex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleCupo : ContentPage
    {
        public DetalleCupo()
        {
            // Must run first so the XAML-declared entry controls exist before their Text is
            // assigned.
            InitializeComponent();

            // Globales.oCliente must be set before this page is created.
            edPARTICIPACION.Text= Globales.oCliente.PARTICIPACION_REGANTES.ToString();
            edHECTAREAS.Text= Globales.oCliente.HECTAREAS_REGANTES.ToString();
            edCUPO_MES.Text= Globales.oCliente.CUPO_REGANTES.ToString();
        }
    }
}
