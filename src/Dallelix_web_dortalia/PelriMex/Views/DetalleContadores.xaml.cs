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
            List<CONT_LECTURAS_CONTADORES> _lista = Clases.API.Contadores.dameDetalleContadoAsync(Globales.oCliente.COD_CLIENTE, oCONTADOR.IDENTIFICADOR_ELEMENTO_ASOCIADO, "").Result;
            lbContador.Text = oCONTADOR.IDENTIFICADOR_ELEMENTO_ASOCIADO;
            LecturasListView.ItemsSource = _lista;
        }
	}
}
