using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using PelriMex;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelriMex.Tests;

/// <summary>The API stand-in, run once for all the tests on a free 127.0.0.1 port with the data below.</summary>
public sealed class Servidor : IDisposable
{
    static string Dia(int dias) => DateTime.Today.AddDays(dias).ToString("s");

    /// <summary>
    /// With $$ the single braces stay JSON and only {{...}} is interpolated. María has no web user
    /// and an IBAN ending in 4321, which is what registration needs. Invoice number 2 exists in
    /// both series A and B, so a lookup that ignores the series would be caught.
    /// </summary>
    static readonly string Datos = $$"""
    {
      "INMO_CLIENTES": [
        { "COD_CLIENTE": 1, "CIF": "11111111H", "NOMBRE_CLIENTE": "Ana", "APELLIDOS_CLIENTE": "García", "TELEFONO": "987000001", "MOVIL": "600000001", "EMAIL": "ana@example.com",
          "USUARIO_WEB": "ana", "PASS_WEB": "clave1", "BANCO_IBAN": "ES0000001111", "COD_COMERCIAL": 1, "NOMBRE_PROVINCIA_DOMICILIO_FISCAL": "León",
          "PARTICIPACION_REGANTES": 2.5, "HECTAREAS_REGANTES": 3.2, "CUPO_REGANTES": 1500 },
        { "COD_CLIENTE": 2, "CIF": "22222222J", "NOMBRE_CLIENTE": "José", "APELLIDOS_CLIENTE": "Ruiz", "TELEFONO": "987000002", "MOVIL": "600000002", "EMAIL": "jose@example.com",
          "USUARIO_WEB": "jose", "PASS_WEB": "clave2", "BANCO_IBAN": "ES0000002222", "COD_COMERCIAL": 1, "NOMBRE_PROVINCIA_DOMICILIO_FISCAL": "Zamora" },
        { "COD_CLIENTE": 3, "CIF": "33333333P", "NOMBRE_CLIENTE": "María", "APELLIDOS_CLIENTE": "Prieto", "TELEFONO": "987000003", "MOVIL": "600000003", "EMAIL": "maria@example.com",
          "USUARIO_WEB": null, "PASS_WEB": null, "BANCO_IBAN": "ES0000004321", "COD_COMERCIAL": 2 }
      ],
      "CONTADORES": [
        { "COD_CLIENTE": 1, "IDENTIFICADOR_ELEMENTO_ASOCIADO": "C-1", "IDENTIFICADOR_ELEMENTO_ASOCIADO_SUPERIOR": "A-1", "TIPO_ELEMENTO": "Riego" },
        { "COD_CLIENTE": 1, "IDENTIFICADOR_ELEMENTO_ASOCIADO": "C-2", "IDENTIFICADOR_ELEMENTO_ASOCIADO_SUPERIOR": "A-2", "TIPO_ELEMENTO": "Hidrante" },
        { "COD_CLIENTE": 2, "IDENTIFICADOR_ELEMENTO_ASOCIADO": "C-3", "IDENTIFICADOR_ELEMENTO_ASOCIADO_SUPERIOR": "A-3", "TIPO_ELEMENTO": "Riego" }
      ],
      "CONT_LECTURAS_CONTADORES": [
        { "IDENTIFICADOR_ELEMENTO_ASOCIADO": "C-1", "FECHA_LECTURA": "2026-05-31T00:00:00", "LECTURA": 1250 },
        { "IDENTIFICADOR_ELEMENTO_ASOCIADO": "C-1", "FECHA_LECTURA": "2026-09-30T00:00:00", "LECTURA": 2310 },
        { "IDENTIFICADOR_ELEMENTO_ASOCIADO": "C-3", "FECHA_LECTURA": "2026-09-30T00:00:00", "LECTURA": 870 }
      ],
      "FACTURAS": [
        { "EJERCICIO": 2026, "SERIE": "A", "NUM_FACTURA": 1, "COD_CLIENTE": 1, "FECHA": "{{Dia(-100)}}", "TOTAL_FACTURA": 131, "VENCIMIENTOS": "V1" },
        { "EJERCICIO": 2026, "SERIE": "A", "NUM_FACTURA": 2, "COD_CLIENTE": 1, "FECHA": "{{Dia(-10)}}", "TOTAL_FACTURA": 252, "VENCIMIENTOS": "V2",
          "BASE_EXCLUIDA": 10, "BASE_IMPONIBLE": 200, "PORCENTAJE_IVA": 21, "IMPORTE_IVA": 42 },
        { "EJERCICIO": 2025, "SERIE": "A", "NUM_FACTURA": 3, "COD_CLIENTE": 1, "FECHA": "{{Dia(-364)}}", "TOTAL_FACTURA": 70.5, "VENCIMIENTOS": "V3" },
        { "EJERCICIO": 2025, "SERIE": "A", "NUM_FACTURA": 4, "COD_CLIENTE": 1, "FECHA": "{{Dia(-366)}}", "TOTAL_FACTURA": 99, "VENCIMIENTOS": "V4" },
        { "EJERCICIO": 2026, "SERIE": "A", "NUM_FACTURA": 5, "COD_CLIENTE": 2, "FECHA": "{{Dia(-5)}}", "TOTAL_FACTURA": 50, "VENCIMIENTOS": "V5" },
        { "EJERCICIO": 2026, "SERIE": "B", "NUM_FACTURA": 2, "COD_CLIENTE": 1, "FECHA": "{{Dia(-50)}}", "TOTAL_FACTURA": 60, "VENCIMIENTOS": "VB2" }
      ],
      "CONT_FACTURAS_VENTA_DETALLE": [
        { "EJERCICIO": 2026, "SERIE": "A", "NUM_FACTURA": 2, "DESCRIPCION": "Consumo", "CANTIDAD": 1000, "TOTAL": 0.2, "TOTALIMPORTE": 200 },
        { "EJERCICIO": 2026, "SERIE": "A", "NUM_FACTURA": 2, "DESCRIPCION": "Derrama", "CANTIDAD": 1, "TOTAL": 10, "TOTALIMPORTE": 10 },
        { "EJERCICIO": 2026, "SERIE": "A", "NUM_FACTURA": 5, "DESCRIPCION": "Cuota", "CANTIDAD": 1, "TOTAL": 50, "TOTALIMPORTE": 50 }
      ],
      "CONT_CENTROS_ENVIO_CLIENTES": [
        { "COD_CLIENTE": 1, "COD_CENTRO_ENVIO": "01", "CENTRO_ENVIO": "Finca El Soto" },
        { "COD_CLIENTE": 1, "COD_CENTRO_ENVIO": "02", "CENTRO_ENVIO": "Finca La Vega" },
        { "COD_CLIENTE": 2, "COD_CENTRO_ENVIO": "01", "CENTRO_ENVIO": "Parcela 12" }
      ]
    }
    """;

    /// <summary>
    /// GetTempFileName creates the file at once. Dispose deletes it after the server is killed.
    /// </summary>
    readonly string fichero = Path.GetTempFileName();
    readonly Process proceso;
    /// <summary>
    /// Every printed line the server writes is kept here. The output handler fills the list on
    /// another thread while Linea reads it, so both take the lock.
    /// </summary>
    readonly List<string> consola = new();

    public Servidor()
    {
        // Sets the culture that later threads pick up, so numbers such as 2.5 and 252.00 use a dot
        // whatever the machine's culture is.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        File.WriteAllText(fichero, Datos);
        var puerto = PuertoLibre();
        Url = $"http://127.0.0.1:{puerto}/API/";
        var listo = new ManualResetEventSlim();
        proceso = Lanzar("ApiServer", $"--urls http://127.0.0.1:{puerto} --datos \"{fichero}\"");
        proceso.OutputDataReceived += (_, e) =>
        {
            lock (consola) consola.Add(e.Data ?? "");
            // "Now listening on" is the line that the ASP.NET Core host logs once it accepts
            // requests. e.Data is null when the stream ends and is stored as an empty line.
            if (e.Data?.Contains("Now listening on") == true) listo.Set();
        };
        // Reading starts only after the handler is attached, so the startup line cannot be missed.
        // The constructor then blocks for up to 60 s and fails the fixture if no such line came.
        proceso.BeginOutputReadLine();
        Assert.True(listo.Wait(TimeSpan.FromSeconds(60)), "the API stand-in did not start");
    }

    public string Url { get; }

    /// <summary>The first line that the server printed starting with the text, waiting a little for it.</summary>
    public string Linea(string inicio)
    {
        // Checks at once, then every 100 ms for 50 tries, about 5 s, before giving null. The lock
        // is held only for each check, so output keeps arriving between tries.
        for (var i = 0; i < 50; i++, Thread.Sleep(100))
            lock (consola)
                if (consola.FirstOrDefault(l => l.StartsWith(inicio)) is string linea) return linea;
        return null;
    }

    public static int PuertoLibre()
    {
        // Port 0 lets the system pick an unused port. Once the listener stops, nothing is
        // listening there, which the error-path tests use to get a refused connection.
        var escucha = new TcpListener(IPAddress.Loopback, 0);
        escucha.Start();
        var puerto = ((IPEndPoint)escucha.LocalEndpoint).Port;
        escucha.Stop();
        return puerto;
    }

    /// <summary>Starts a program of stubs/, built beside the tests in the same configuration.</summary>
    public static Process Lanzar(string programa, string argumentos)
    {
        // From the tests' output folder, for example tests/bin/Debug/net8.0, salida is the
        // framework folder and its fourth parent is the folder holding stubs/. The program's dll
        // is looked up under the same configuration and framework names.
        var salida = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
        var dll = Path.Combine(salida.Parent.Parent.Parent.Parent.FullName, "stubs", programa, "bin", salida.Parent.Name, salida.Name, programa + ".dll");
        return Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {argumentos}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = Path.GetDirectoryName(dll),
        });
    }

    public void Dispose()
    {
        proceso.Kill();
        File.Delete(fichero);
    }
}

/// <summary>
/// Ties the Servidor fixture to every class marked [Collection("App")], so all of them share one
/// server process, created once and disposed at the end.
/// </summary>
[CollectionDefinition("App")]
public class ColeccionApp : ICollectionFixture<Servidor> { }

/// <summary>Drives the app as the phone stand-in does: the app's own App, taps and typing on the main thread.</summary>
[Collection("App")]
public abstract class Prueba
{
    /// <summary>
    /// Both lists are static: the static constructor subscribes once per process, and each test's
    /// constructor empties them. The alert list itself is the subscriber object passed to
    /// MessagingCenter.
    /// </summary>
    protected static readonly List<string> alertas = new();
    protected static readonly List<string> abiertos = new();
    protected readonly Servidor servidor;

    static Prueba()
    {
        MessagingCenter.Subscribe<Page, AlertArguments>(alertas, Page.AlertSignalName, (_, alerta) => alertas.Add(alerta.Message));
        Launcher.FileOpenRequested += (_, peticion) => abiertos.Add(peticion.File.FullPath);
    }

    protected Prueba(Servidor servidor)
    {
        this.servidor = servidor;
        alertas.Clear();
        abiertos.Clear();
        RalveVel.Clases.Settings.ServidorRemoto = servidor.Url;
    }

    /// <summary>
    /// Waits for the action to finish on the main thread, so the test sees its effects on the next
    /// line.
    /// </summary>
    protected static void EnHilo(Action accion) => Device.InvokeOnMainThreadAsync(accion).Wait();

    protected static Page Arriba => ((NavigationPage)Application.Current.MainPage).CurrentPage;

    protected static T Campo<T>(string nombre) => Arriba.FindByName<T>(nombre);

    protected static string Texto(string nombre) => Campo<Label>(nombre).Text;

    protected static void Escribir(string nombre, string texto) => EnHilo(() => Campo<Entry>(nombre).Text = texto);

    /// <summary>
    /// Lists the element, then all its logical descendants depth first, which fixes the order that
    /// Pulsar's n counts in.
    /// </summary>
    static IEnumerable<Element> Todo(Element elemento) => elemento.LogicalChildren.SelectMany(Todo).Prepend(elemento);

    /// <summary>Taps the n-th button with that text, or image button with that image.</summary>
    protected static void Pulsar(string texto, int n = 0)
    {
        // n counts matches in that order, so Pulsar("PDF", 1) taps the second invoice's PDF
        // button. ElementAt throws when there are fewer matches.
        var control = Todo(Arriba).Where(e => (e as Button)?.Text == texto || ((e as ImageButton)?.Source as FileImageSource)?.File == texto).ElementAt(n);
        EnHilo(control is Button boton ? boton.SendClicked : ((ImageButton)control).SendClicked);
    }

    /// <summary>Each item of a list, as the texts of its labels.</summary>
    protected static List<string> Elementos(string lista) =>
        Campo<CollectionView>(lista).LogicalChildren.Select(i => string.Join(" | ", Todo(i).OfType<Label>().Select(l => l.Text))).ToList();

    /// <summary>
    /// App's constructor sets MainPage to a new navigation stack over Login, so each call starts
    /// again from a fresh login page.
    /// </summary>
    protected static void Abrir() => EnHilo(() => new App());

    protected static void Entrar(string usuario, string clave)
    {
        Abrir();
        Escribir("edUsuario", usuario);
        Escribir("edPassword", clave);
        Pulsar("Iniciar sesión");
    }
}
