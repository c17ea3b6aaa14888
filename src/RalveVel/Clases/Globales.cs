/*
 * Process-wide mutable state shared by all classes: authentication flags, the current client and
 * the server base URL.
 */
using RalveVel.Data;

namespace RalveVel.Clases
{
    public static class Globales
    {

        public static bool estaAutenticado { get; set; }
        public static bool soloLocal { get; set; }
        public static INMO_CLIENTES oCliente { get; set; }
        public static string Servidor { get; set; }


    }
}
