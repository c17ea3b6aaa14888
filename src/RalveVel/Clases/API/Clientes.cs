/*
 * Wraps a remote client API. Each static method builds a JSON object from its arguments and posts
 * it, with a new HttpClient, to a route appended to Globales.Servidor. It then turns the response
 * into a typed object or a boolean. The async methods handle login, password change and password
 * generation, while the synchronous ones fetch clients and their centres by waiting on the pending
 * send and read. Globales.Servidor must be set before any call, because every URL is built from
 * it, and nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RalveVel.Data;

namespace RalveVel.Clases.API
{
    public class Clientes
    {

        /// <summary>
        /// Logs a client in by posting the user and password, and returns the server's client
        /// record, or null when the status code is not a success.
        /// </summary>
        public static async Task<INMO_CLIENTES> AutentificaClienteAsync(string usuario, string password)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("sUsuario", usuario);
                    data.Add("sPassword", password);

                    HttpContent content = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");
                    // The route is appended with plain concatenation, so Servidor has to end with
                    // "/" for the path to come out right.
                    HttpResponseMessage httpResponse = await httpClient.PostAsync(new Uri(Globales.Servidor + "Clientes/loginCliente"), content);

                    if (httpResponse.IsSuccessStatusCode)
                    {
                        string sJSON = httpResponse.Content.ReadAsStringAsync().Result;
                        // The body is first parsed untyped, and the ToString text of that result
                        // is parsed again into INMO_CLIENTES. A body of "null" makes jsonResult
                        // null, so ToString throws and the exception propagates.
                        object jsonResult = JsonConvert.DeserializeObject(sJSON);
                        string jsonString = jsonResult.ToString();
                        INMO_CLIENTES cliente = JsonConvert.DeserializeObject<INMO_CLIENTES>(jsonString);
                        return cliente;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Network, URI and JSON errors all propagate to the caller; only a non-success
                // status turns into null.
                throw ex;
            }
        }


        /// <summary>
        /// Sends a new password for the given client code and reports whether the server accepted
        /// it.
        /// </summary>
        public static async Task<bool> CambiaPassClienteAsync(int CodCliente, string password)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    using (var request = new HttpRequestMessage(new HttpMethod("POST"), Globales.Servidor + "Login/grabaPassword"))
                    {
                        JObject data = new JObject();
                        data.Add("CodCliente", CodCliente);
                        data.Add("password", password);
                        data.Add("sSession", "x");

                        var httpContent = new StringContent(data.ToString(), System.Text.Encoding.UTF8, "application/json");
                        request.Content = httpContent;
                        var requestResult = await httpClient.SendAsync(request);
                        var result = await requestResult.Content.ReadAsStringAsync();
                        // The && short-circuits, so the body is parsed only after a success
                        // status. bool.Parse accepts "true" or "false" in any case, so a body of
                        // "True" gives true, and any other text throws FormatException.
                        bool bCorrecto = requestResult.IsSuccessStatusCode && bool.Parse(result);
                        return bCorrecto;

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Asks the server to generate a password for the client identified by Cif, Movil and
        /// Banco, and returns true only on a success status with a body that parses as true.
        /// </summary>
        public static async Task<bool> generaPassClienteAsync(string Cif, string Movil, string Banco )
        {

            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    using (var request = new HttpRequestMessage(new HttpMethod("POST"), Globales.Servidor + "Login/generaPassword"))
                    {
                        JObject data = new JObject();
                        data.Add("Cif", Cif);
                         data.Add("Movil", Movil);
                        data.Add("Banco", Banco);

                        var httpContent = new StringContent(data.ToString(), System.Text.Encoding.UTF8, "application/json");
                        request.Content = httpContent;
                        var requestResult = await httpClient.SendAsync(request);
                        var result = await requestResult.Content.ReadAsStringAsync();
                        bool bCorrecto = requestResult.IsSuccessStatusCode && bool.Parse(result);
                        return bCorrecto;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Fetches up to iMaximo clients for a sales code, with optional name and province filters,
        /// blocking the calling thread until the response body is read.
        /// </summary>
        public static List<INMO_CLIENTES> dameClientes(int CodComercial, string sCodigo, string sFiltroNombre, string sFiltroProvincia, int iMaximo)
        {
            List <INMO_CLIENTES> lstClientes = null;


            using (var httpClient = new HttpClient())
            {
                using (var request = new HttpRequestMessage(new HttpMethod("POST"), Globales.Servidor + "Clientes/dameListadoComercial"))
                {
                    JObject data = new JObject();
                    // JSON keys are sent exactly as written, including their casing, so they must
                    // match what the server route reads.
                    data.Add("sSession", "");
                    data.Add("CodComercial", CodComercial);
                    data.Add("sCodigo", sCodigo);
                    data.Add("sBusquedaNombre", sFiltroNombre);
                    data.Add("sbusquedaProvincia", sFiltroProvincia);
                    data.Add("iMaximo", iMaximo);


                    var httpContent = new StringContent(data.ToString(), System.Text.Encoding.UTF8, "application/json");
                    request.Content = httpContent;
                    var requestResult = httpClient.SendAsync(request);

                    // The status code is not checked, so whatever body comes back is deserialized.
                    // A body of "null" yields null, and text that is not a JSON array throws.
                    lstClientes = JsonConvert.DeserializeObject<List<INMO_CLIENTES>>(requestResult.Result.Content.ReadAsStringAsync().Result);
                }
            }
            return lstClientes;
        }

        /// <summary>
        /// Returns one client by code, looked up for the given sales code, or null if the body is
        /// "null".
        /// </summary>
        public static INMO_CLIENTES dameCliente(int CodComercial, int iCodCliente)
        {
            INMO_CLIENTES oCliente = null;


            using (var httpClient = new HttpClient())
            {
                using (var request = new HttpRequestMessage(new HttpMethod("POST"), Globales.Servidor + "Clientes/dameCliente"))
                {
                    JObject data = new JObject();
                    data.Add("sSession", "");
                    data.Add("Codcomercial", CodComercial);
                    data.Add("iCodCliente", iCodCliente);


                    var httpContent = new StringContent(data.ToString(), System.Text.Encoding.UTF8, "application/json");
                    request.Content = httpContent;
                    var requestResult = httpClient.SendAsync(request);

                    oCliente = JsonConvert.DeserializeObject<INMO_CLIENTES>(requestResult.Result.Content.ReadAsStringAsync().Result);
                }
            }
            return oCliente;
        }


        /// <summary>
        /// Lists up to iMaximo centres of one client for the given sales code.
        /// </summary>
        public static List < PelriMex.Data.CONT_CENTROS_ENVIO_CLIENTES> dameClientesCentros(int CodCliente, int CodComercial, int iMaximo)
        {
            List<PelriMex.Data.CONT_CENTROS_ENVIO_CLIENTES> lstCentros = null;


            using (var httpClient = new HttpClient())
            {
                using (var request = new HttpRequestMessage(new HttpMethod("POST"), Globales.Servidor + "Clientes/dameListadoClientesCentros"))
                {
                    JObject data = new JObject();
                    data.Add("sSession", "");
                    data.Add("CodComercial", CodComercial);
                    data.Add("CodCliente", CodCliente);
                    data.Add("iMaximo", iMaximo);


                    var httpContent = new StringContent(data.ToString(), System.Text.Encoding.UTF8, "application/json");
                    request.Content = httpContent;
                    var requestResult = httpClient.SendAsync(request);

                    lstCentros = JsonConvert.DeserializeObject<List<PelriMex.Data.CONT_CENTROS_ENVIO_CLIENTES>>(requestResult.Result.Content.ReadAsStringAsync().Result);
                }
            }
            return lstCentros;
        }


        /// <summary>
        /// Returns a single centre, identified by client code and centre code.
        /// </summary>
        public static PelriMex.Data.CONT_CENTROS_ENVIO_CLIENTES dameClienteCentro(int CodCliente, string CodCentro, int CodComercial)
        {
            PelriMex.Data.CONT_CENTROS_ENVIO_CLIENTES o = null;


            using (var httpClient = new HttpClient())
            {
                using (var request = new HttpRequestMessage(new HttpMethod("POST"), Globales.Servidor + "Clientes/dameClienteCentro"))
                {
                    JObject data = new JObject();
                    data.Add("sSession", "");
                    data.Add("CodComercial", CodComercial);
                    // The client code goes out under the key "iCodCliente", matching dameCliente,
                    // not "CodCliente" as in the listing.
                    data.Add("iCodCliente", CodCliente);
                    data.Add("CodCentro", CodCentro);


                    var httpContent = new StringContent(data.ToString(), System.Text.Encoding.UTF8, "application/json");
                    request.Content = httpContent;
                    var requestResult = httpClient.SendAsync(request);

                    o = JsonConvert.DeserializeObject<PelriMex.Data.CONT_CENTROS_ENVIO_CLIENTES>(requestResult.Result.Content.ReadAsStringAsync().Result);
                }
            }
            return o;
        }


    }
}
