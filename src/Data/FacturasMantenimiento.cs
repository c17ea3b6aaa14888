/*
 * Holds invoice-related data as plain classes with public settable members and no constructors,
 * methods or validation, so every value is whatever the code that fills an instance puts there.
 * DETALLE_FACTURA is the one composite type: it bundles a CONT_FACTURAS_VENTA header, an
 * INMO_CLIENTES object, a CONT_CENTROS_ENVIO_CLIENTES record, and lists of
 * CONT_FACTURAS_VENTA_DETALLE and CONT_FACTURAS_EMITIDAS_IVA rows. FACTURAS, CONT_FACTURAS_VENTA,
 * CONT_FACTURAS_EMITIDAS_IVA and CONT_FACTURAS_VENTA_DETALLE all carry EJERCICIO (Int16), SERIE
 * (string) and NUM_FACTURA (int) with the same types, so rows of these classes can be matched on
 * those three values.
 */
using RalveVel.Data;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PelriMex.Data
{
    /// <summary>
    /// Every member is nullable or a string, so a fresh instance reports all values as null rather
    /// than 0 or false.
    /// </summary>
    public class CONTADOR_CONTADORES
    {
        public string IDENTIFICADOR_ELEMENTO_ASOCIADO { get; set; }
        public int? COD_TIPO_ELEMENTO { get; set; }
        public int? RUTA { get; set; }
        public int? COD_OPERARIO { get; set; }
        public int? COD_GRUPO_PRECIOS { get; set; }
        public string IDENTIFICADOR_ELEMENTO_ASOCIADO_SUPERIOR { get; set; }
        public string OBSERVACIONES_ELEMENTO_ASOCIADO { get; set; }
        /// <summary>
        /// USA_CUPO and CUPO are set independently, so code reading them has to handle each of the
        /// four combinations of null and non-null, not just USA_CUPO == true with a CUPO present.
        /// </summary>
        public Boolean? USA_CUPO { get; set; }
        public Decimal? CUPO { get; set; }
    }
    /// <summary>
    /// COD_CLIENTE is the only non-nullable member; a new instance holds 0 there until it is
    /// assigned, while every other member starts as null.
    /// </summary>
    public class CONT_CENTROS_ENVIO_CLIENTES
    {
        /// <summary>
        /// CONT_FACTURAS_VENTA.COD_CLIENTE is int? while this is int, so comparing them uses lifted
        /// equality: a header with COD_CLIENTE null never equals a centre with COD_CLIENTE 5, and
        /// the comparison yields false rather than throwing.
        /// </summary>
        public int COD_CLIENTE { get; set; }
        public string COD_CENTRO_ENVIO { get; set; }
        public string CENTRO_ENVIO { get; set; }
        /// <summary>
        /// The five contacts, with their notes, are separate named properties rather than a
        /// collection, so code that walks all of them must list CONTACTO1_CENTRO through
        /// CONTACTO5_CENTRO one by one.
        /// </summary>
        public string CONTACTO1_CENTRO { get; set; }
        public string NOTA_CONTACTO1_CENTRO { get; set; }
        public string CONTACTO2_CENTRO { get; set; }
        public string NOTA_CONTACTO2_CENTRO { get; set; }
        public string CONTACTO3_CENTRO { get; set; }
        public string NOTA_CONTACTO3_CENTRO { get; set; }
        public string CONTACTO4_CENTRO { get; set; }
        public string NOTA_CONTACTO4_CENTRO { get; set; }
        public string CONTACTO5_CENTRO { get; set; }
        public string NOTA_CONTACTO5_CENTRO { get; set; }
        public string TELEFONO1_CENTRO { get; set; }
        public string TELEFONO2_CENTRO { get; set; }
        public string EMAIL1_CENTRO { get; set; }
        public string EMAIL2_CENTRO { get; set; }
        public string FAX_CENTRO { get; set; }
        public string MOVIL1_CENTRO { get; set; }
        public string MOVIL2_CENTRO { get; set; }
        public string SIGLAS_DOMICILIO_CENTRO { get; set; }
        public string DIRECCION_DOMICILIO_CENTRO { get; set; }
        public string NUMERO_DOMICILIO_CENTRO { get; set; }
        public string ESCALERA_DOMICILIO_CENTRO { get; set; }
        public string PISO_DOMICILIO_CENTRO { get; set; }
        public string PUERTA_DOMICILIO_CENTRO { get; set; }
        public int? COD_LOCALIDAD_DOMICILIO_CENTRO { get; set; }
        public string NOMBRE_LOCALIDAD_DOMICILIO_CENTRO { get; set; }
        public int? COD_PROVINCIA_DOMICILIO_CENTRO { get; set; }
        public string NOMBRE_PROVINCIA_DOMICILIO_CENTRO { get; set; }
        public string COD_POSTAL_DOMICILIO_CENTRO { get; set; }
        public string COD_PAIS_DOMICILIO_CENTRO { get; set; }
        public string NOMBRE_PAIS_DOMICILIO_CENTRO { get; set; }
        /// <summary>
        /// Nullable bool has three states; a test such as ENVIAR_FACTURA_EMAIL == true treats both
        /// false and null as no, while !ENVIAR_FACTURA_EMAIL.Value throws when the value is null.
        /// </summary>
        public Boolean? ENVIAR_FACTURA_EMAIL { get; set; }
    }

    /// <summary>
    /// Unlike CONT_FACTURAS_VENTA, every value-type member here is non-nullable, so an unset amount
    /// reads as 0, COBRADA as false and FECHA as DateTime.MinValue, with no way to tell "missing"
    /// from "zero".
    /// </summary>
    public class FACTURAS
    {
        /// <summary>
        /// Int16 limits the value to the range -32768 to 32767.
        /// </summary>
        public Int16 EJERCICIO { get; set; }
        public string SERIE { get; set; }
        public int NUM_FACTURA { get; set; }
        public int COD_CLIENTE { get; set; }
        public string CLIENTE { get; set; }
        public string CENTRO_ENVIO { get; set; }
        public DateTime FECHA { get; set; }
        public Boolean COBRADA { get; set; }
        public Decimal TOTAL_FACTURA { get; set; }
        public Decimal IMPORTE_IVA { get; set; }
        public Decimal TOTAL_NETO { get; set; }
        public Decimal PENDIENTE_COBRO { get; set; }
        public Decimal BASE_EXCLUIDA { get; set; }
        public Decimal BASE_IMPONIBLE { get; set; }
        public Decimal PORCENTAJE_IVA { get; set; }
        /// <summary>
        /// NUM_CONTRATO is a string here but long? on CONT_FACTURAS_VENTA, so copying between the
        /// two needs an explicit conversion, and a null long? has to be checked before calling
        /// ToString on its Value.
        /// </summary>
        public string NUM_CONTRATO { get; set; }
        public string DESCRIPCION1 { get; set; }
        public string DESCRIPCION2 { get; set; }
        public string NOMBRE_PAGO { get; set; }
        public string NOMBRE_CONDICION { get; set; }
        /// <summary>
        /// VENCIMIENTOS is a single string rather than a list, so any structure inside it is up to
        /// whoever writes and reads it.
        /// </summary>
        public string VENCIMIENTOS { get; set; }




    }

    /// <summary>
    /// The members are public fields, not properties, and none has an initializer: a new instance
    /// holds null in all five until they are assigned. Xamarin.Forms bindings resolve properties,
    /// so a binding path naming one of these fields does not reach its value.
    /// </summary>
    public class DETALLE_FACTURA
    {
        public CONT_FACTURAS_VENTA oFactura;
        public INMO_CLIENTES oCliente;
        public CONT_CENTROS_ENVIO_CLIENTES oCentroCliente;
        /// <summary>
        /// Null until assigned; a foreach over lineasFactura or ivaFactura on a fresh instance
        /// throws NullReferenceException, while an assigned empty list simply yields no iterations.
        /// </summary>
        public List<CONT_FACTURAS_VENTA_DETALLE> lineasFactura;
        public List<CONT_FACTURAS_EMITIDAS_IVA> ivaFactura;
    }

    


    /// <summary>
    /// Only EJERCICIO, SERIE and NUM_FACTURA are required by their types; all other members may be
    /// null. Nullable decimal arithmetic is lifted, so TOTAL_FACTURA + IMPORTE_IRPF with
    /// TOTAL_FACTURA = 121.00 and IMPORTE_IRPF null gives null, not 121.00; GetValueOrDefault()
    /// turns null into 0 when a numeric result is needed.
    /// </summary>
    public class CONT_FACTURAS_VENTA
    {
        /// <summary>
        /// SERIE is a string and may still be null even though EJERCICIO and NUM_FACTURA cannot.
        /// </summary>
        public Int16 EJERCICIO { get; set; }
        public string SERIE { get; set; }
        public int NUM_FACTURA { get; set; }
        /// <summary>
        /// FECHA and FECHA_VALOR are separate nullable dates; neither is derived from the other
        /// here.
        /// </summary>
        public DateTime? FECHA { get; set; }
        public DateTime? FECHA_VALOR { get; set; }
        public int? COD_CLIENTE { get; set; }
        public string COD_SUBCUENTA_CLIENTE { get; set; }
        public Int16? COD_TIPO_FACTURA { get; set; }
        public Boolean? RECARGO_EQUIVALENCIA { get; set; }
        public Decimal? TOTAL_FACTURA { get; set; }
        public Boolean? CONTABILIZADA { get; set; }
        public string COD_DIARIO { get; set; }
        public int? NUMERO_DOCUMENTO { get; set; }
        public Int16? COD_TIPO_IRPF { get; set; }
        public Int16? COD_TIPO_RG { get; set; }
        public Boolean? I347 { get; set; }
        public Boolean? I349 { get; set; }
        public Decimal? PORCENTAJE_IRPF { get; set; }
        public Decimal? IMPORTE_IRPF { get; set; }
        public string COD_SUBCUENTA_IRPF { get; set; }
        public Decimal? IMPORTE_GARANTIA { get; set; }
        public string COD_SUBCUENTA_GARANTIA { get; set; }
        public int? COD_USUARIO { get; set; }
        public Int16? COD_CENTRO_COSTE { get; set; }
        public Decimal? PORCENTAJE_RETENCION_GARANTIA { get; set; }
        public Decimal? DESCUENTO_POR_PRONTOPAGO { get; set; }
        public int? COD_FORMA_PAGO { get; set; }
        public Decimal? PORCENTAJE_DESCUENTO { get; set; }
        public Int16? COD_TIPO_IVA { get; set; }
        public int? COD_CONCEPTO { get; set; }
        public string DESCRIPCION1 { get; set; }
        public string DESCRIPCION2 { get; set; }
        public string CABECERA { get; set; }
        public string CUERPO { get; set; }
        public string PIE { get; set; }
        public Boolean? CERTIFICACION { get; set; }
        public Decimal? CERTIFICACIONAORIGEN { get; set; }
        public Decimal? CERTIFICACIONANTERIOR { get; set; }
        public Int16? APLICAR_RG { get; set; }
        public Boolean? IMPUESTODIFERIDO { get; set; }
        public Boolean? DEVOLUCIONRETENCIONES { get; set; }
        public string SIGNO_FACTURA { get; set; }
        public int? COD_INMOVILIZADO { get; set; }
        public DateTime? FECHABAJA { get; set; }
        public Decimal? VALOR_ACTUAL { get; set; }
        public DateTime? FECHA_ULTIMA_AMORTIZACION { get; set; }
        public Decimal? AMORTIZACION { get; set; }
        public DateTime? FECHA_ADQUISICION { get; set; }
        public Decimal? VALOR_ADQUISICION { get; set; }
        public string SUBCUENTA_INMOVILIZADO { get; set; }
        public string SUBCUENTA_AMOTIZACION_ACUMULADA { get; set; }
        public string SUBCUENTA_AMOTIZACION_INMOVILIZADO { get; set; }
        public Decimal? BASE_IRPF { get; set; }
        public Decimal? BASE_RETENCION_GARANTIA { get; set; }
        public int? COD_AGENCIAS { get; set; }
        public int? COD_CONDICION_PAGO { get; set; }
        public Boolean? DAR_PAGADA { get; set; }
        public Boolean? ENVIO_CORREO { get; set; }
        public DateTime? FECHA_CORREO { get; set; }
        public Boolean? IMPRESO { get; set; }
        public DateTime? FECHA_IMPRESION { get; set; }
        public Boolean? M340 { get; set; }
        public string COD_CENTRO_ENVIO { get; set; }
        public int? COD_COMERCIAL { get; set; }
        /// <summary>
        /// Stored as long? here, unlike the string NUM_CONTRATO on FACTURAS.
        /// </summary>
        public long? NUM_CONTRATO { get; set; }
        public Boolean? RETENCION_ARRENDAMIENTO { get; set; }
        public Boolean? CALCULAR_X_PVP { get; set; }
        public string FIRMA_ELECTRONICA { get; set; }
        public string FIRMA_ELECTRONICA_DESCRIPCION { get; set; }
        public Boolean? LIQUIDADO { get; set; }
        public Decimal? TOTAL_ANTICIPO { get; set; }
        public Decimal? TOTAL_COMPLETO { get; set; }
        public Decimal? TOTAL_ANTICIPO_IVA { get; set; }
        public int? COD_ULTFORMATO_IMPRESO { get; set; }
        public Decimal? TOTAL_DESCUENTO { get; set; }
        public Decimal? TOTAL_DESCUENTOPP { get; set; }
        public string COD_OPERACION_INTRACOMUNITARIA { get; set; }
        public int? COD_TARIFA { get; set; }
        public Decimal? IMPORTE_BRUTO { get; set; }
        public Decimal? IMPORTE_IVA { get; set; }
        public Decimal? BASE_IMPONIBLE { get; set; }
        public Decimal? IMPORTE_RECARGO_EQUIVALENCIA { get; set; }
        public Decimal? PORTES { get; set; }
        public int? COD_TIPO_IVA_PORTES { get; set; }
        public Decimal? OTROS { get; set; }
        public int? COD_TIPO_IVA_OTROS { get; set; }
        public Decimal? RECARGO { get; set; }
        public int? COD_TIPO_IVA_RECARGO { get; set; }
        public int? COD_COBRO_PEDIDO { get; set; }
        public Decimal? COMISION { get; set; }
        public Decimal? TOTAL_PESO { get; set; }
        public Boolean? IVA_CAJA { get; set; }
        public int? COD_RUTA { get; set; }
        public Decimal? COSTE_PORTES { get; set; }
        public Decimal? TOTAL_DESCUENT { get; set; }
        public int? COD_ORGANISMO { get; set; }
        public Decimal? POR_EXCLUIDO { get; set; }
        public Decimal? IMP_EXCLUIDO { get; set; }
        public int? COD_CONEXION_INTERNET { get; set; }
        public string COD_PUNTO_ENTREGA { get; set; }
        public Boolean? NO_CONTROL_EXISTENCIAS { get; set; }
        public string N_ALBARAN { get; set; }
        public DateTime? FECHA_ALBARAN { get; set; }
        public int? COD_ESTADO_FACE { get; set; }
        public Boolean? EXCLUIR_RIESGO { get; set; }
        public long? ID_UNICO { get; set; }
        public string COD_TIPO_EXENTA { get; set; }
        public string COD_TIPO_OPERACION_REGIMEN_ESPECIAL { get; set; }
        public string COD_TIPO_FACTURA_SII { get; set; }
        public string COD_TIPO_NO_EXENTA { get; set; }
        public string COD_TIPO_NO_SUJETA { get; set; }
        public string SU_PEDIDO { get; set; }
        public DateTime? FECHA_MODIFICACION { get; set; }
        public Boolean? FACTURA_PROCESADA { get; set; }
        public Boolean? NO_ENVIAR_EMAIL { get; set; }
        /// <summary>
        /// An int? count; passing it where an int is required, for example as the digits argument
        /// of Math.Round, needs .Value or GetValueOrDefault(), and the latter yields 0 when it is
        /// null.
        /// </summary>
        public int? NUM_DECIMALES_REDONDEO { get; set; }
    }




    /// <summary>
    /// Adds NUM_LINEA to the shared invoice key so that several rows can belong to the same
    /// invoice; DETALLE_FACTURA holds them as a list.
    /// </summary>
    public class CONT_FACTURAS_EMITIDAS_IVA
    {
        public Int16 EJERCICIO { get; set; }
        public string SERIE { get; set; }
        public int NUM_FACTURA { get; set; }
        public int NUM_LINEA { get; set; }
        public Int16? COD_TIPO_IVA { get; set; }
        /// <summary>
        /// NETO, BASE_IMPONIBLE, CUOTA_IVA and the other amounts are stored side by side; no member
        /// computes one from another, so a CUOTA_IVA of 21.00 for a base of 100.00 at 21 percent
        /// holds only if the writer set it that way.
        /// </summary>
        public Decimal? NETO { get; set; }
        public Decimal? BASE_IMPONIBLE { get; set; }
        public Decimal? PORCENTAJE_IVA { get; set; }
        public Decimal? CUOTA_IVA { get; set; }
        public Decimal? PORCENTAJE_RETENCION { get; set; }
        public Decimal? CUOTA_RETENCION { get; set; }
        public Decimal? TOTAL_DESCUENTOPP { get; set; }
        public Decimal? DESCUENTO_POR_PRONTOPAGO { get; set; }
        public Decimal? BASE_EXCLUIDA { get; set; }

    }



    /// <summary>
    /// Besides its own invoice key and NUM_LINEA, a line carries several groups of flag plus origin
    /// reference: ES_ALBARAN, ES_PEDIDO, ES_PRESUPUESTO, ES_TICKET, ES_PARTE and ES_ANTICIPO, each
    /// with its own EJERCICIO_, SERIE_ and NUM_ members typed Int16?, string and int?. The flags
    /// are independent nullable booleans, so the type itself allows more than one to be true at
    /// once.
    /// </summary>
    public class CONT_FACTURAS_VENTA_DETALLE
    {
        public Int16 EJERCICIO { get; set; }
        public string SERIE { get; set; }
        public int NUM_FACTURA { get; set; }
        public int NUM_LINEA { get; set; }
        public DateTime? FECHA_VALOR { get; set; }
        public string DESCRIPCION { get; set; }
        public Decimal? DESCUENTO { get; set; }
        public Int16? COD_TIPO_IVA { get; set; }
        public Decimal? TOTAL { get; set; }
        public Int16? COD_CENTRO_COSTE { get; set; }
        public int? CODIGO_NIVEL1 { get; set; }
        public string CODIGO_NIVEL2 { get; set; }
        public int? CODIGO_NIVEL3 { get; set; }
        public int? CODIGO_NIVEL4 { get; set; }
        public int? CODIGO_NIVEL5 { get; set; }
        public Boolean? ES_ALBARAN { get; set; }
        public Int16? EJERCICIO_ALBARAN { get; set; }
        public string SERIE_ALBARAN { get; set; }
        public int? NUM_ALBARAN { get; set; }
        public int? NUM_LINEA_ALBARAN { get; set; }
        /// <summary>
        /// CANTIDAD, KILOS, CAJAS and PALETS are separate quantities; none is converted from
        /// another within this class.
        /// </summary>
        public Decimal? CANTIDAD { get; set; }
        public int? COD_ALMACEN { get; set; }
        public int? COD_LOTE { get; set; }
        public int? COD_ARTICULO { get; set; }
        public int? SCOD_ARTICULO { get; set; }
        public Decimal? KILOS { get; set; }
        public Decimal? PCOSTE { get; set; }
        public int? TIPO_UNIDAD { get; set; }
        public Boolean? KIT { get; set; }
        public Boolean? ES_PEDIDO { get; set; }
        public Int16? EJERCICIO_PEDIDO { get; set; }
        public string SERIE_PEDIDO { get; set; }
        public int? NUM_PEDIDO { get; set; }
        public int? NUM_LINEA_PEDIDO { get; set; }
        public Boolean? ES_PRESUPUESTO { get; set; }
        public Int16? EJERCICIO_PRESUPUESTO { get; set; }
        public string SERIE_PRESUPUESTO { get; set; }
        public int? NUM_PRESUPUESTO { get; set; }
        public int? NUM_LINEA_PRESUPUESTO { get; set; }
        public Boolean? ES_TICKET { get; set; }
        public Int16? EJERCICIO_TICKET { get; set; }
        public string SERIE_TICKET { get; set; }
        public int? NUM_TICKET { get; set; }
        public int? NUM_LINEA_TICKET { get; set; }
        public int? COD_CAJA { get; set; }
        public int? COD_TIENDA { get; set; }
        public string COD_TALLAJE1 { get; set; }
        public string COD_TALLAJE2 { get; set; }
        public string COD_TALLAJE3 { get; set; }
        public Boolean? ES_PARTE { get; set; }
        public Int16? EJERCICIO_PARTE { get; set; }
        public string SERIE_PARTE { get; set; }
        public int? NUM_PARTE { get; set; }
        public int? COD_COMERCIAL { get; set; }
        /// <summary>
        /// TOTALIMPORTE, PVPIMPORTE and PVPTOTALIMPORTE are separate stored amounts alongside
        /// TOTAL, and none is calculated here from the others.
        /// </summary>
        public Decimal? TOTALIMPORTE { get; set; }
        public Decimal? PVPIMPORTE { get; set; }
        public Decimal? PVPTOTALIMPORTE { get; set; }
        public Boolean? ES_ANTICIPO { get; set; }
        public Int16? EJERCICIO_ANTICIPO { get; set; }
        public string SERIE_ANTICIPO { get; set; }
        /// <summary>
        /// Unlike the other origin references, the anticipo number is named NUM_FACTURA_ANTICIPO,
        /// so generic code that builds names like NUM_ plus the kind does not find it.
        /// </summary>
        public int? NUM_FACTURA_ANTICIPO { get; set; }
        public string OBS { get; set; }
        public Decimal? DESCUENTO2 { get; set; }
        public int? CAJAS { get; set; }
        public Decimal? ALTO { get; set; }
        public Decimal? ANCHO { get; set; }
        public Decimal? LARGO { get; set; }
        public Decimal? DESCUENTO3 { get; set; }
        public int? PALETS { get; set; }
        public Decimal? PRECIO_MIN_COMISION { get; set; }
        public Decimal? COMISION_IMPORTE { get; set; }
        public string TALLA_TALLA_NOMBRE { get; set; }
        public string TALLA_COLOR_NOMBRE { get; set; }
        /// <summary>
        /// IMPORTE_MONEDA, CAMBIO_MONEDA and TOTAL_IMPORTE_MONEDA are stored independently; a
        /// product such as 10.00 times a rate of 1.10 giving 11.00 is not kept in step by this
        /// class.
        /// </summary>
        public Decimal? IMPORTE_MONEDA { get; set; }
        public Decimal? CAMBIO_MONEDA { get; set; }
        public Decimal? TOTAL_IMPORTE_MONEDA { get; set; }
        public int? COD_TARIFA_MULTIPLE { get; set; }
        public string OBS2 { get; set; }
        public string OBS3 { get; set; }
        /// <summary>
        /// Plain string with no length limit in the type; any limit applies only where the value is
        /// stored or shown.
        /// </summary>
        public string DESCRIPCION_ARTICULO_LARGA { get; set; }
    }
}
