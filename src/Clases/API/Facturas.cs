/*
 * Fetches a client's invoices from the server in three forms: a list between two dates, the lines
 * of one invoice, and one invoice as PDF bytes. Each method posts a JSON body built from its
 * arguments to Globales.Servidor plus a route, and then blocks on .Result for the reply.
 * dameFacturas sends the session string. The two per-invoice methods identify the invoice by
 * Ejercicio, numFactura and serie and send ApiKey instead. Only dameFacturaDetalle checks the
 * status code and catches errors, returning null in those cases; the other two let exceptions
 * reach the caller.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Text;
using PelriMex.Data;
using RalveVel.Clases;

namespace PelriMex.Clases.API
{
    public class Facturas
    {
        /// <summary>
        /// Devuelve el listado de las facturas de un cliente entre fechas
        /// </summary>
        public static List<FACTURAS> dameFacturas(DateTime? dpInicio, DateTime? dpFin, int CodCliente, string sSession)
        {
            // Overwritten by the deserialized reply, so a body of null gives null, not this empty
            // list.
            List<FACTURAS> lFacturas = new List<FACTURAS>();

            using (var client = new HttpClient())
            {
                // Globales.Servidor must end in a slash, because the route is concatenated
                // directly onto it.
                using (var request = new HttpRequestMessage(HttpMethod.Post,
                    Globales.Servidor + "Facturas/ListadoFacturas"))
                {
                    //Objeto Post
                    var jObject = new
                    {
                        sSession,
                        dpInicio,
                        dpFin,
                        CodCliente
                    };
                    //Convertir a JObject
                    JObject jsonObject = JObject.FromObject(jObject);
                    //Convertir JObject a StringContent
                    var json = new StringContent(jsonObject.ToString(), Encoding.UTF8, "application/json");
                    // A null dpInicio or dpFin is sent as JSON null; dates that are set are
                    // written in Json.NET's default ISO 8601 form.
                    request.Content = json;

                    // Blocks for the response and deserializes its body whatever the status code,
                    // so a body that is not a JSON array throws here.
                    lFacturas = JsonConvert.DeserializeObject<List<FACTURAS>>(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
                }
            }

            return lFacturas;
        }
        /// <summary>
        /// Devuelve las líneas de detalle de una factura concreta
        /// </summary>
        public static List<CONT_FACTURAS_VENTA_DETALLE> dameFacturaDetalle(short Ejercicio, int numFactura, string serie, int CodCliente, string ApiKey)
        {
            // Stays null unless the request succeeds, so callers must handle null both for HTTP
            // errors and for exceptions.
            List<CONT_FACTURAS_VENTA_DETALLE> drLinea = null;

            try
            {
                using (var client = new HttpClient())
                {
                    // Create an object with the required parameters
                    var jObject = new
                    {
                        Ejercicio,
                        numFactura,
                        serie,
                        CodCliente,
                        ApiKey  
                    };

                    // Convert object to JObject
                    JObject jsonObject = JObject.FromObject(jObject);

                    // Convert JObject to StringContent
                    var json = new StringContent(jsonObject.ToString(), Encoding.UTF8, "application/json");

                    // The request is created after the body is built, and both are disposed when
                    // the using blocks end.
                    using (var request = new HttpRequestMessage(HttpMethod.Post, Globales.Servidor + "Facturas/dameLineasFacturaCliente"))
                    {
                        request.Content = json;

                        HttpResponseMessage response = client.SendAsync(request).Result;

                        // Check if the request was successful
                        if (response.IsSuccessStatusCode)
                        {
                            // Reached only for 2xx status codes; the body is expected to be a JSON
                            // array of invoice lines.
                            drLinea = JsonConvert.DeserializeObject<List<CONT_FACTURAS_VENTA_DETALLE>>(response.Content.ReadAsStringAsync().Result);
                        }
                        else
                        {
                            // Handle unsuccessful request
                            Console.WriteLine($"Error en la solicitud HTTP: {response.StatusCode}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Handle exceptions
                Console.WriteLine("Error: " + ex.Message);
            }

            // Returns null after any failure; the error is written only to the console and is not
            // passed to the caller.
            return drLinea;
        }

        /// <summary>
        /// Devuelve el PDF de una factura
        /// </summary>
        public static byte[] dameFacturaPDF(short Ejercicio, int numFactura, string serie, int CodCliente, string ApiKey)
        {
            // Assigned inside the using blocks; any exception leaves the method before the return,
            // because there is no catch.
            byte[] bFile;

            using (var client = new HttpClient())
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post,
                    Globales.Servidor + "Facturas/dameFacturaClientePDF"))
                {
                    //Objeto Post
                    var jObject = new
                    {
                        Ejercicio,
                        numFactura,
                        serie,
                        CodCliente,
                        ApiKey,
                    };
                    //Convertir a JObject
                    JObject jsonObject = JObject.FromObject(jObject);
                    //Convertir JObject a StringContent
                    var json = new StringContent(jsonObject.ToString(), Encoding.UTF8, "application/json");
                    // The reply is later read as raw bytes without checking the status code, so
                    // the array holds whatever body the server sent, and an empty body gives a
                    // zero-length array.
                    request.Content = json;

                    //Ya convertimos a byte[]
                    bFile = client.SendAsync(request).Result.Content.ReadAsByteArrayAsync().Result;
                    
                }
            }

            return bFile;
        }
    }
}
