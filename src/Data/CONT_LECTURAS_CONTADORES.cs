/*
 * Carries one reading as plain properties; only FECHA_LECTURA cannot be null, and it defaults to
 * DateTime.MinValue when unset.
 */
using System;

namespace PelriMex.Data
{
    public class CONT_LECTURAS_CONTADORES
    {
        public string IDENTIFICADOR_ELEMENTO_ASOCIADO { get; set; }
        public DateTime FECHA_LECTURA { get; set; }
        public decimal? LECTURA { get; set; }
        public int? COD_OPERARIO { get; set; }
        public string OBSERVACIONES { get; set; }
    }
}
