// Stand-in for the phone (Android/iOS) that PelriMex runs on: it does the platform's part and no more.
// It stores its argument as the server address, creates the app's own App, shows the page on top of the
// navigation stack as text and takes typed taps from standard input:
//   N texto  escribe texto en la entrada N      N  pulsa el botón N      atras  vuelve a la página anterior
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Dispositivo
{
    public static class Program
    {
        static readonly List<Element> controles = new List<Element>();

        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            if (args.Length > 0) RalveVel.Clases.Settings.ServidorRemoto = args[0];
            MessagingCenter.Subscribe<Page, AlertArguments>(controles, Page.AlertSignalName,
                (pagina, alerta) => Console.WriteLine($"*** Alerta: {alerta.Title} | {alerta.Message} | [{alerta.Cancel}]"));
            Xamarin.Essentials.Launcher.FileOpenRequested += (_, peticion) => Console.WriteLine($"*** Abre el archivo: {peticion.File.FullPath}");

            EnHiloPrincipal(() => new PelriMex.App());
            Pantalla();
            string linea;
            while ((linea = Console.ReadLine()) != null)
            {
                Ejecutar(linea.Trim());
                Pantalla();
            }
        }

        static void EnHiloPrincipal(Action accion) => Device.InvokeOnMainThreadAsync(accion).Wait();

        static NavigationPage Navegacion => (NavigationPage)Application.Current.MainPage;

        static void Ejecutar(string linea)
        {
            var partes = linea.Split(' ', 2);
            if (linea == "atras")
                EnHiloPrincipal(() => Navegacion.PopAsync());
            else if (!int.TryParse(partes[0], out var n) || n < 1 || n > controles.Count)
                Console.WriteLine("Orden no válida: N texto, N o atras");
            else if (controles[n - 1] is Entry entrada)
                EnHiloPrincipal(() => entrada.Text = partes.Length > 1 ? partes[1] : "");
            else if (controles[n - 1] is Button boton)
                EnHiloPrincipal(boton.SendClicked);
            else
                EnHiloPrincipal(((ImageButton)controles[n - 1]).SendClicked);
        }

        static void Pantalla()
        {
            var pagina = Navegacion.CurrentPage;
            controles.Clear();
            Console.WriteLine();
            Console.WriteLine($"===== {pagina.Title ?? pagina.GetType().Name} =====");
            Mostrar(pagina);
            Console.WriteLine("> ");
        }

        static void Mostrar(Element elemento)
        {
            switch (elemento)
            {
                case Label etiqueta:
                    Console.WriteLine($"  {etiqueta.Text}");
                    break;
                case Entry entrada:
                    controles.Add(entrada);
                    var texto = entrada.IsPassword ? new string('*', entrada.Text?.Length ?? 0) : entrada.Text;
                    Console.WriteLine($"  [{controles.Count}] {entrada.Placeholder ?? entrada.StyleId}: {texto}");
                    break;
                case Button boton:
                    controles.Add(boton);
                    Console.WriteLine($"  ({controles.Count}) {boton.Text}");
                    break;
                case ImageButton imagen:
                    controles.Add(imagen);
                    Console.WriteLine($"  ({controles.Count}) {((FileImageSource)imagen.Source).File}");
                    break;
                case TableSectionBase seccion when !string.IsNullOrEmpty(seccion.Title):
                    Console.WriteLine($"  -- {seccion.Title} --");
                    break;
            }
            var hijos = elemento.LogicalChildren.ToList();
            for (var i = 0; i < hijos.Count; i++)
            {
                if (elemento is CollectionView) Console.WriteLine($"  · {i + 1}");
                Mostrar(hijos[i]);
            }
        }
    }
}
