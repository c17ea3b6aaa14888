// Stand-in for the irrigation community's REST server (its own, not here): the 14 POST calls under /API/ that
// PelriMex makes, each answered from the request and the data file (datos.json beside the program, or the file
// given with --datos). What a call changes (a registration, a new password) lives in memory for the run.
// sSession and ApiKey are not checked. The SMS that carries a new password is printed on the console.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

var app = WebApplication.Create(args);
var datos = JsonNode.Parse(File.ReadAllText(app.Configuration["datos"] ?? Path.Combine(AppContext.BaseDirectory, "datos.json")))!;

IEnumerable<JsonNode> Tabla(string nombre) => datos[nombre]!.AsArray().Select(fila => fila!);
bool Igual(JsonNode? a, JsonNode? b) => a?.ToString() == b?.ToString();
string Texto(JsonNode? valor) => valor?.ToString() ?? "";
JsonNode? Cliente(JsonNode? codigo) => Tabla("INMO_CLIENTES").FirstOrDefault(c => Igual(c["COD_CLIENTE"], codigo));
IEnumerable<JsonNode> Contadores(JsonObject p) => Tabla("CONTADORES").Where(c => Igual(c["COD_CLIENTE"], p["CodCliente"]));
bool ConLecturas(JsonNode contador) => Tabla("CONT_LECTURAS_CONTADORES").Any(l => Igual(l["IDENTIFICADOR_ELEMENTO_ASOCIADO"], contador["IDENTIFICADOR_ELEMENTO_ASOCIADO"]));
JsonNode? Factura(JsonObject p) => Tabla("FACTURAS").FirstOrDefault(f => Igual(f["EJERCICIO"], p["Ejercicio"])
    && Igual(f["NUM_FACTURA"], p["numFactura"]) && Igual(f["SERIE"], p["serie"]) && Igual(f["COD_CLIENTE"], p["CodCliente"]));
IEnumerable<JsonNode> Lineas(JsonNode factura) => Tabla("CONT_FACTURAS_VENTA_DETALLE").Where(l => Igual(l["EJERCICIO"], factura["EJERCICIO"])
    && Igual(l["SERIE"], factura["SERIE"]) && Igual(l["NUM_FACTURA"], factura["NUM_FACTURA"]));
IResult Lista(IEnumerable<JsonNode> filas) => Results.Json(filas.ToList());

var api = app.MapGroup("/API");

api.MapPost("Clientes/loginCliente", (JsonObject p) =>
    Tabla("INMO_CLIENTES").FirstOrDefault(c => Texto(c["USUARIO_WEB"]) != "" && Igual(c["USUARIO_WEB"], p["sUsuario"]) && Igual(c["PASS_WEB"], p["sPassword"]))
        is JsonNode cliente ? Results.Json(cliente) : Results.Unauthorized());

api.MapPost("Login/generaPassword", (JsonObject p) =>
{
    var banco = Texto(p["Banco"]);
    var cliente = Tabla("INMO_CLIENTES").FirstOrDefault(c => Igual(c["CIF"], p["Cif"]) && Igual(c["MOVIL"], p["Movil"])
        && banco.Length == 4 && Texto(c["BANCO_IBAN"]).EndsWith(banco) && Texto(c["USUARIO_WEB"]) == "");
    if (cliente == null) return false;
    cliente["USUARIO_WEB"] = Texto(cliente["CIF"]);
    cliente["PASS_WEB"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(4));
    Console.WriteLine($"SMS a {cliente["MOVIL"]}: usuario {cliente["USUARIO_WEB"]}, contraseña {cliente["PASS_WEB"]}");
    return true;
});

api.MapPost("Login/grabaPassword", (JsonObject p) =>
{
    var cliente = Cliente(p["CodCliente"]);
    if (cliente == null) return false;
    cliente["PASS_WEB"] = Texto(p["password"]);
    return true;
});

api.MapPost("Contadores/dameNumeroContadores", (JsonObject p) => Contadores(p).Count().ToString());
api.MapPost("Contadores/dameNumeroContadoresConLecturas", (JsonObject p) => Contadores(p).Count(ConLecturas).ToString());
api.MapPost("Contadores/dameListadoContadores", (JsonObject p) => Lista(Contadores(p)));
api.MapPost("Contadores/dameDetalleContador", (JsonObject p) =>
    Lista(Contadores(p).Any(c => Igual(c["IDENTIFICADOR_ELEMENTO_ASOCIADO"], p["Contador"]))
        ? Tabla("CONT_LECTURAS_CONTADORES").Where(l => Igual(l["IDENTIFICADOR_ELEMENTO_ASOCIADO"], p["Contador"]))
        : []));

api.MapPost("Facturas/ListadoFacturas", (JsonObject p) =>
{
    DateTime Fecha(JsonNode? valor) => DateTime.Parse(Texto(valor), CultureInfo.InvariantCulture);
    return Lista(Tabla("FACTURAS").Where(f => Igual(f["COD_CLIENTE"], p["CodCliente"])
        && Fecha(f["FECHA"]) >= Fecha(p["dpInicio"]) && Fecha(f["FECHA"]) <= Fecha(p["dpFin"])));
});
api.MapPost("Facturas/dameLineasFacturaCliente", (JsonObject p) => Factura(p) is JsonNode factura ? Lista(Lineas(factura)) : Results.NotFound());
api.MapPost("Facturas/dameFacturaClientePDF", (JsonObject p) =>
{
    if (Factura(p) is not JsonNode f) return Results.NotFound();
    var cliente = Cliente(f["COD_CLIENTE"]);
    var texto = new List<string>
    {
        $"Factura {f["EJERCICIO"]} {f["SERIE"]} {f["NUM_FACTURA"]}",
        $"Fecha: {DateTime.Parse(Texto(f["FECHA"]), CultureInfo.InvariantCulture):dd/MM/yyyy}",
        $"Cliente: {f["COD_CLIENTE"]} {cliente?["NOMBRE_CLIENTE"]} {cliente?["APELLIDOS_CLIENTE"]}",
    };
    texto.AddRange(Lineas(f).Select(l => $"{l["DESCRIPCION"]}: {l["CANTIDAD"]} x {l["TOTAL"]} = {l["TOTALIMPORTE"]} EUR"));
    texto.Add($"Base imponible: {f["BASE_IMPONIBLE"]} EUR  IVA {f["PORCENTAJE_IVA"]}%: {f["IMPORTE_IVA"]} EUR");
    texto.Add($"Total: {f["TOTAL_FACTURA"]} EUR");
    return Results.File(Pdf(texto), "application/pdf");
});

api.MapPost("Clientes/dameListadoComercial", (JsonObject p) =>
    Lista(Tabla("INMO_CLIENTES").Where(c => Igual(c["COD_COMERCIAL"], p["CodComercial"])
            && (Texto(p["sCodigo"]) == "" || Igual(c["COD_CLIENTE"], p["sCodigo"]))
            && $"{c["NOMBRE_CLIENTE"]} {c["APELLIDOS_CLIENTE"]}".Contains(Texto(p["sBusquedaNombre"]), StringComparison.OrdinalIgnoreCase)
            && Texto(c["NOMBRE_PROVINCIA_DOMICILIO_FISCAL"]).Contains(Texto(p["sbusquedaProvincia"]), StringComparison.OrdinalIgnoreCase))
        .Take((int)p["iMaximo"]!)));
api.MapPost("Clientes/dameCliente", (JsonObject p) => Results.Json(Cliente(p["iCodCliente"])));
api.MapPost("Clientes/dameListadoClientesCentros", (JsonObject p) =>
    Lista(Tabla("CONT_CENTROS_ENVIO_CLIENTES").Where(c => Igual(c["COD_CLIENTE"], p["CodCliente"])).Take((int)p["iMaximo"]!)));
api.MapPost("Clientes/dameClienteCentro", (JsonObject p) =>
    Results.Json(Tabla("CONT_CENTROS_ENVIO_CLIENTES").FirstOrDefault(c => Igual(c["COD_CLIENTE"], p["iCodCliente"]) && Igual(c["COD_CENTRO_ENVIO"], p["CodCentro"]))));

app.Run();

// A one-page PDF with one line of Helvetica for each text line.
static byte[] Pdf(List<string> lineas)
{
    string Escapar(string s) => s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
    var contenido = "BT /F1 11 Tf 50 800 Td 16 TL " + string.Concat(lineas.Select(l => $"({Escapar(l)}) Tj T* ")) + "ET";
    var objetos = new[]
    {
        "<< /Type /Catalog /Pages 2 0 R >>",
        "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
        "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
        "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
        $"<< /Length {Encoding.Latin1.GetByteCount(contenido)} >>\nstream\n{contenido}\nendstream",
    };
    var pdf = new StringBuilder("%PDF-1.4\n");
    var posiciones = new List<int>();
    for (var i = 0; i < objetos.Length; i++)
    {
        posiciones.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
        pdf.Append($"{i + 1} 0 obj\n{objetos[i]}\nendobj\n");
    }
    var xref = Encoding.Latin1.GetByteCount(pdf.ToString());
    pdf.Append($"xref\n0 {objetos.Length + 1}\n0000000000 65535 f \n");
    posiciones.ForEach(p => pdf.Append($"{p:D10} 00000 n \n"));
    pdf.Append($"trailer\n<< /Size {objetos.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
    return Encoding.Latin1.GetBytes(pdf.ToString());
}
