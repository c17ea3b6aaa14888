using PelriMex.Clases.API;
using PelriMex.Views;
using RalveVel.Clases;
using RalveVel.Clases.API;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace PelriMex.Tests;

/// <summary>One test for each job of shared/JOBS.md, in its order.</summary>
public class Trabajos : Prueba
{
    public Trabajos(Servidor servidor) : base(servidor) { }

    /// <summary>
    /// Matches the day-first format that the invoice list shows.
    /// </summary>
    static string Dia(int dias) => DateTime.Today.AddDays(dias).ToString("dd/MM/yyyy");

    [Fact]
    public void Inicio_muestra_el_login_con_el_servidor_de_los_ajustes()
    {
        Abrir();

        Assert.IsType<Login>(Arriba);
        Assert.Equal(servidor.Url, Globales.Servidor);
    }

    [Fact]
    public void Iniciar_sesion_abre_la_pagina_principal_del_cliente()
    {
        Entrar("ana", "clave1");

        Assert.IsType<MainPage>(Arriba);
        Assert.Equal(1, Globales.oCliente.COD_CLIENTE);
    }

    [Fact]
    public void Registrarse_envia_por_sms_una_contrasena_que_inicia_sesion()
    {
        Abrir();
        Pulsar("¿No tiene cuenta?, Registrese");
        Escribir("edDNI", "33333333P");
        Escribir("edMOVIL", "600000003");
        Escribir("edCOD_BANCO", "4321");
        Pulsar("Registrarse");

        Assert.StartsWith("Si sus datos son correctos", Assert.Single(alertas));
        Assert.IsType<Login>(Arriba);
        var sms = servidor.Linea("SMS a 600000003:");
        Entrar("33333333P", sms.Substring(sms.LastIndexOf(' ') + 1));
        Assert.IsType<MainPage>(Arriba);
        Assert.Equal(3, Globales.oCliente.COD_CLIENTE);
    }

    [Fact]
    public void La_pagina_principal_muestra_contadores_y_participacion()
    {
        Entrar("ana", "clave1");

        // Ana owns meters C-1 and C-2, so 2.
        Assert.Equal("2", Texto("lbTotalContadores"));
        Assert.Equal("2.5", Texto("lbParticipacion"));
    }

    [Fact]
    public void Contadores_lista_los_del_cliente()
    {
        Entrar("ana", "clave1");
        Pulsar("contadores.png");

        Assert.IsType<ListadoContadores>(Arriba);
        Assert.Equal(new[] { "C-1 |  | Arqueta: A-1 | Riego", "C-2 |  | Arqueta: A-2 | Hidrante" }, Elementos("ContadoresListView"));
    }

    [Fact]
    public void Ver_lecturas_muestra_las_del_contador()
    {
        Entrar("ana", "clave1");
        Pulsar("contadores.png");
        Pulsar("Ver lecturas", 0);

        Assert.IsType<DetalleContadores>(Arriba);
        Assert.Equal("C-1", Texto("lbContador"));
        // Only C-1's two readings. C-3's reading belongs to José.
        Assert.Equal(new[] { "Fecha: 31/05/2026 | Lectura: 1250", "Fecha: 30/09/2026 | Lectura: 2310" }, Elementos("LecturasListView"));
    }

    [Fact]
    public void Facturas_lista_las_de_los_ultimos_365_dias_de_la_mas_nueva_a_la_mas_antigua()
    {
        Entrar("ana", "clave1");
        Pulsar("facturas.png");

        Assert.IsType<ListadoFacturas>(Arriba);
        // Ana's invoices are 10, 50, 100 and 364 days old, listed newest first. Invoice 4 at 366
        // days falls outside the window, and invoice 5 is José's.
        Assert.Equal(new[]
        {
            $"2026 A 2 | Fecha: {Dia(-10)} | Pago: V2 | 252.00€",
            $"2026 B 2 | Fecha: {Dia(-50)} | Pago: VB2 | 60.00€",
            $"2026 A 1 | Fecha: {Dia(-100)} | Pago: V1 | 131.00€",
            $"2025 A 3 | Fecha: {Dia(-364)} | Pago: V3 | 70.50€",
        }, Elementos("FacturasListView"));
    }

    [Fact]
    public void Ver_detalle_muestra_la_factura_con_sus_lineas_e_impuestos()
    {
        Entrar("ana", "clave1");
        Pulsar("facturas.png");
        Pulsar("Ver detalle", 0);

        Assert.IsType<DetalleFacturas>(Arriba);
        Assert.Equal("2026 A 2", Texto("lbFactura"));
        // This uses the current culture's short date, unlike the list's fixed dd/MM/yyyy.
        Assert.Equal("Fecha: " + DateTime.Today.AddDays(-10).ToShortDateString(), Texto("lbFecha"));
        Assert.Equal("Cod. Cliente: 1", Texto("lbCliente"));
        Assert.Equal("Vencimientos: V2", Texto("lbVencimientos"));
        // Worked total: 200 subject to tax plus 10 not subject, plus 21 % of 200 = 42 in tax,
        // gives 252.
        Assert.Equal(new[] { "Consumo | Cantidad: 1000 | x 0.2 € | Total: 200.00 €", "Derrama | Cantidad: 1 | x 10 € | Total: 10.00 €" }, Elementos("LineaListView"));
        Assert.Equal("10.00 €", Texto("lbNoSujetaIVA"));
        Assert.Equal("200.00 €", Texto("lbSujetaIVA"));
        Assert.Equal("21.00 %", Texto("lbIVA"));
        Assert.Equal("42.00 €", Texto("lbTotalImpuesto"));
        Assert.Equal("252.00 €", Texto("lbTotal"));

        EnHilo(() => Arriba.Navigation.PopAsync());
        // The second "Ver detalle" in page order is invoice B 2. It shares year and number with A
        // 2, so only a lookup that uses the series shows it.
        Pulsar("Ver detalle", 1); // the same number in another series
        Assert.Equal("2026 B 2", Texto("lbFactura"));
    }

    [Fact]
    public void PDF_guarda_la_factura_en_la_carpeta_de_la_app_y_la_abre()
    {
        Entrar("ana", "clave1");
        Pulsar("facturas.png");
        Pulsar("PDF", 1);

        var ruta = Assert.Single(abiertos);
        Assert.Equal(Path.Combine(FileSystem.AppDataDirectory, "2026B2.pdf"), ruta);
        var pdf = File.ReadAllText(ruta);
        Assert.StartsWith("%PDF-", pdf);
        Assert.Contains("(Factura 2026 B 2) Tj", pdf);
    }

    [Fact]
    public void Datos_muestra_los_del_cliente()
    {
        Entrar("ana", "clave1");
        Pulsar("datos.png");

        Assert.Equal(new[] { "1", "Ana García", "11111111H", "987000001", "600000001", "ana@example.com" },
            new[] { "edCOD_CLIENTE", "edNOMBRE", "edCIF", "edTELEFONO", "edMOVIL", "edEMAIL" }.Select(n => Campo<Entry>(n).Text));
    }

    [Fact]
    public void Cambiar_la_contrasena_hace_que_la_nueva_inicie_sesion()
    {
        Entrar("jose", "clave2");
        Pulsar("datos.png");
        Escribir("edPASS1", "nueva2");
        Escribir("edPASS2", "nueva2");
        Pulsar("Grabar Contraseña");

        Assert.Equal("Contraseña cambiada correctamente", Assert.Single(alertas));
        Entrar("jose", "nueva2");
        Assert.IsType<MainPage>(Arriba);
    }

    [Fact]
    public void Cupo_muestra_participacion_cupo_y_hectareas()
    {
        Entrar("ana", "clave1");
        Pulsar("cupos.png");

        Assert.IsType<DetalleCupo>(Arriba);
        Assert.Equal(new[] { "2.5", "1500", "3.2" }, new[] { "edPARTICIPACION", "edCUPO_MES", "edHECTAREAS" }.Select(n => Campo<Entry>(n).Text));
    }

    [Fact]
    public async Task Salir_termina_el_proceso_de_la_app()
    {
        using var telefono = Servidor.Lanzar("Dispositivo", servidor.Url);
        // Output is read while the app runs, so the process is not held up writing to a full pipe.
        var pantalla = telefono.StandardOutput.ReadToEndAsync();
        telefono.StandardInput.Write("1 ana\n2 clave1\n3\n5\n");
        telefono.StandardInput.Flush();

        Assert.True(telefono.WaitForExit(60000), "the app is still running");
        Assert.Equal(137, telefono.ExitCode);
        Assert.Contains("salir.png", await pantalla);
    }

    [Fact]
    public void Las_llamadas_para_otros_llamadores_responden_con_los_datos()
    {
        Abrir();

        Assert.Equal(1, Contadores.dameNumeroContadoresConLecturas(1, ""));
        Assert.Equal(0, Contadores.dameNumeroContadoresConLecturas(3, ""));
        Assert.Equal(new[] { 1, 2 }, Clientes.dameClientes(1, "", "", "", 10).Select(c => c.COD_CLIENTE));
        // Name and province match as case-insensitive substrings. "jos" finds José Ruiz and "zam"
        // finds Zamora, which leaves client 2.
        Assert.Equal(new[] { 2 }, Clientes.dameClientes(1, "", "jos", "zam", 10).Select(c => c.COD_CLIENTE));
        Assert.Equal(new[] { 1 }, Clientes.dameClientes(1, "1", "", "", 10).Select(c => c.COD_CLIENTE));
        // The last argument caps the count. With 1, only the first of the two matches comes back.
        Assert.Single(Clientes.dameClientes(1, "", "", "", 1));
        Assert.Equal("José", Clientes.dameCliente(1, 2).NOMBRE_CLIENTE);
        Assert.Equal(new[] { "01", "02" }, Clientes.dameClientesCentros(1, 1, 10).Select(c => c.COD_CENTRO_ENVIO));
        Assert.Single(Clientes.dameClientesCentros(1, 1, 1));
        Assert.Equal("Finca La Vega", Clientes.dameClienteCentro(1, "02", 1).CENTRO_ENVIO);
    }

    [Fact]
    public void Comprobar_una_URL_dice_si_responde()
    {
        var puerto = Servidor.PuertoLibre();
        using var escucha = new System.Net.HttpListener();
        escucha.Prefixes.Add($"http://127.0.0.1:{puerto}/");
        escucha.Start();
        // Answers every request with an empty response. The loop ignores errors, including the one
        // raised when the listener stops.
        _ = Task.Run(() => { while (escucha.IsListening) try { escucha.GetContext().Response.Close(); } catch (Exception) { } });
        Web.fileURLExists($"http://127.0.0.1:{puerto}/"); // the first call in a process loads the HTTP stack, often past its 300 ms

        Assert.True(Web.fileURLExists($"http://127.0.0.1:{puerto}/logo.png"));
        escucha.Stop();
        // Once stopped, nothing answers on the port, so the same URL now reports false.
        Assert.False(Web.fileURLExists($"http://127.0.0.1:{puerto}/logo.png"));
    }
}
