/*
 * Wraps four server routes for a client's meters. Each method builds a JSON body from its
 * arguments, posts it to Globales.Servidor plus a fixed route, and turns the reply into an int or
 * a list. The two count methods block on .Result and parse the plain-text body with int.Parse. The
 * two list methods await the call and deserialize the body with Json.NET into CONTADORES or
 * CONT_LECTURAS_CONTADORES objects. No state is shared between calls: every call creates and
 * disposes its own HttpClient and request, and the session string travels inside the JSON body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using PelriMex.Data;
using RalveVel.Clases;

namespace PelriMex.Clases.API
{
    /// <summary>
    /// Holds only static methods, so callers use it without creating an instance.
    /// </summary>
    public class Contadores
    {
        /// <summary>
        /// Devuelve el número de contadores que tiene asociados un cliente
        /// </summary>
        public static int dameNumeroContadores(int CodCliente, string sSession)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // The route is appended to Globales.Servidor with no separator, so the base
                    // value must end in a slash for the URL to be well formed.
                    using (var request = new HttpRequestMessage(HttpMethod.Post,
                        Globales.Servidor + "Contadores/dameNumeroContadores"))
                    {
                        //Objeto Post
                        var jObject = new
                        {
                            CodCliente,
                            sSession
                        };
                        //Convertir a JObject
                        JObject jsonObject = JObject.FromObject(jObject);
                        //Convertir JObject a StringContent
                        var json = new StringContent(jsonObject.ToString(), Encoding.UTF8, "application/json");
                        // The anonymous object's property names become the JSON keys, so
                        // CodCliente 5 is sent as {"CodCliente": 5, "sSession": ...}; renaming a
                        // parameter renames the key the server receives.
                        request.Content = json;

                        // Blocks until the response and its body arrive, then parses the body as
                        // an integer without looking at the status code; a body of "4" returns 4,
                        // while any non-numeric body makes int.Parse throw FormatException.
                        return int.Parse(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, whether from the network, int.Parse or deserialization, is
                // rethrown, so callers receive the exception rather than a default value.
                throw ex;
            }
        }
        /// <summary>
        /// Devuelve el número de contadores que tiene asociados un cliente y que tienen lecturas
        /// </summary>
        public static int dameNumeroContadoresConLecturas(int CodCliente, string sSession)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // Same request shape as dameNumeroContadores; only the route differs, and the
                    // server decides which meters count as having readings.
                    using (var request = new HttpRequestMessage(HttpMethod.Post,
                        Globales.Servidor + "Contadores/dameNumeroContadoresConLecturas"))
                    {
                        //Objeto Post
                        var jObject = new
                        {
                            CodCliente,
                            sSession
                        };
                        //Convertir a JObject
                        JObject jsonObject = JObject.FromObject(jObject);
                        //Convertir JObject a StringContent
                        var json = new StringContent(jsonObject.ToString(), Encoding.UTF8, "application/json");
                        request.Content = json;

                        // Parsed the same way as the plain count, so the same FormatException rule
                        // applies to a non-numeric reply.
                        return int.Parse(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Devuelve el listado de contadores que tiene asociados un cliente
        /// </summary>
        public async static Task<List<CONTADORES>> dameListadoContadoresAsync(int CodCliente, string sSession)
        {
            try
            {
                // This empty list is always overwritten by the deserialized value, so a reply body
                // of null yields null rather than an empty list.
                List<CONTADORES> lContadores = new List<CONTADORES>();
                using (var client = new HttpClient())
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Post,
                        Globales.Servidor + "Contadores/dameListadoContadores"))
                    {
                        //Objeto Post
                        var jObject = new
                        {
                            CodCliente,
                            sSession
                        };
                        //Convertir a JObject
                        JObject jsonObject = JObject.FromObject(jObject);
                        //Convertir JObject a StringContent
                        var json = new StringContent(jsonObject.ToString(), Encoding.UTF8, "application/json");
                        request.Content = json;

                        // Awaits the send, then awaits the body text, and deserializes a JSON
                        // array into CONTADORES objects, matching JSON keys to property names; a
                        // body that is not a valid array throws and is rethrown by the catch
                        // below.
                        lContadores = JsonConvert.DeserializeObject<List<CONTADORES>>(await (await client.SendAsync(request)).Content.ReadAsStringAsync());
                    }
                }
                return lContadores;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Devuelve la lista de lecturas asociado a un contador de cliente
        /// </summary>
        public async static Task<List<CONT_LECTURAS_CONTADORES>> dameDetalleContadorAsync(int CodCliente, string Contador, string sSession)
        {
            try
            {
                List<CONT_LECTURAS_CONTADORES> lLecturas = new List<CONT_LECTURAS_CONTADORES>();
                using (var client = new HttpClient())
                {
                    // Contador is sent as a third key alongside CodCliente, so the server can pick
                    // one meter's readings for that client.
                    using (var request = new HttpRequestMessage(HttpMethod.Post,
                        Globales.Servidor + "Contadores/dameDetalleContador"))
                    {
                        //Objeto Post
                        var jObject = new
                        {
                            CodCliente,
                            Contador,
                            sSession
                        };
                        //Convertir a JObject
                        JObject jsonObject = JObject.FromObject(jObject);
                        //Convertir JObject a StringContent
                        var json = new StringContent(jsonObject.ToString(), Encoding.UTF8, "application/json");
                        request.Content = json;

                        // Deserialized the same way as the meter list; a body of null gives a null
                        // result, and an empty array gives an empty list.
                        lLecturas = JsonConvert.DeserializeObject<List<CONT_LECTURAS_CONTADORES>>(await (await client.SendAsync(request)).Content.ReadAsStringAsync());
                    }
                }
                return lLecturas;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
