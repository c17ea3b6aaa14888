/*
 * Holds one record as settable properties, with no logic or validation; nothing checks that each
 * integer code matches its paired string field.
 */
namespace PelriMex.Data
{
    public class CONTADORES
    {
        // ENTIDAD: CONTADORES

        public string IDENTIFICADOR_ELEMENTO_ASOCIADO { get; set; }
        /// <summary>
        /// Nullable, so an unset value stays null, while CUPO reads 0 when unset.
        /// </summary>
        public decimal? PARTICIPACION { get; set; }
        public int COD_TIPO_ELEMENTO { get; set; }
        public int RUTA { get; set; }
        public int COD_OPERARIO { get; set; }
        public int COD_GRUPO_PRECIOS { get; set; }
        public string IDENTIFICADOR_ELEMENTO_ASOCIADO_SUPERIOR { get; set; }
        public string TIPO_ELEMENTO { get; set; }
        public string OPERARIO { get; set; }
        public string GRUPO_PRECIOS { get; set; }
        public decimal CUPO { get; set; }
    }
}
