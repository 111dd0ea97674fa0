// Sustituto del paquete ENLACE_GESTION_DOCUM_PKG de la base de datos del ERP Dalrazo: cada procedimiento hace su trabajo
// en SQL sobre la transacción. Los textos de error (correcto) son nulos si todo fue bien; si no, la clave numérica
// de lo que no se crea es 0. La forma corta de CREAR_ATOCABFAC_CF, sin texto de error, lanza el error.
using System.Data;
using Dalrazo.Bd.Llamadas;
using Dalrazo.Bd.ModelosComun;
using Dapper;

namespace Dalrazo.Bd;

public static class Enlace_gestion_docum_pkg
{
    /// <summary>Tipo de las facturas que crea CREAR_FACT_CF (contabilidad financiera).</summary>
    private const string FACTUTIPO_FINANCIERO = "FIN";

    /// <summary>Tipo de las facturas que crea CREA_FACTURA a partir de albaranes (gestión).</summary>
    private const string FACTUTIPO_GESTION = "GES";

    /// <summary>Condición de los registros de la empresa y el tipo (ventas o compras), con el alias que se dé.</summary>
    internal static string DeEmpresa(string p_alias = "")
    {
        return $"{p_alias}EMPGRUPO_COD = @p_empgrupo_cod AND {p_alias}EMP_COD = @p_emp_cod AND {p_alias}TIPO = @p_tipo";
    }

    /// <summary>Condición de los registros de una factura, con el alias que se dé.</summary>
    internal static string DeFactura(string p_alias = "")
    {
        return DeEmpresa(p_alias) + $" AND {p_alias}FACTUTIPO_COD = @p_factutipo_cod AND {p_alias}N_FACTURA = @p_n_factura";
    }

    /// <summary>Condición de los registros de un asiento.</summary>
    private const string DeAsiento = "EMPGRUPO_COD = @p_empgrupo_cod AND EMP_COD = @p_emp_cod AND CFEJER_COD = @p_cfejer_cod"
        + " AND CFATODIARI_COD = @p_cfatodiari_cod AND CFATOCAB_REFER = @p_refer";

    /// <summary>Descripción de un código, de la tabla DESCRIPCION.</summary>
    private static string Descripcion(string p_campo, string p_columna, string p_alias)
    {
        return $"(SELECT DES FROM DESCRIPCION WHERE CAMPO = '{p_campo}' AND COD = {p_columna}) AS {p_alias}";
    }

    /// <summary>Consulta de albaranes o pedidos de la empresa y el tipo, con los nombres del tercero, el estado y el usuario.</summary>
    private static string Documentos(string p_tabla, string p_tipo_doc, string p_numero, string p_su_ref, string p_fecha)
    {
        return $"SELECT d.EMPGRUPO_COD, d.EMP_COD, d.{p_tipo_doc}, d.{p_numero}, d.{p_su_ref}, d.RSOCIAL_COD, r.RSOCIAL_NOM,"
            + $" d.GGCLIPR_COD, c.GGCLIPR_NOM, d.{p_fecha}, d.GGESTADO_COD, {Descripcion("GGESTADO", "d.GGESTADO_COD", "GGESTADO_DES")},"
            + $" d.USRNOM_CRE, {Descripcion("USRNOM", "d.USRNOM_CRE", "USRNOM_NOM")}, d.FECHA_MOD FROM {p_tabla} d"
            + " LEFT JOIN RSOCIAL r ON r.RSOCIAL_COD = d.RSOCIAL_COD LEFT JOIN GGCLIPR c"
            + " ON (c.EMPGRUPO_COD, c.EMP_COD, c.TIPO, c.GGCLIPR_COD) = (d.EMPGRUPO_COD, d.EMP_COD, d.TIPO, d.GGCLIPR_COD)"
            + " WHERE " + DeEmpresa("d.");
    }

    /// <summary>
    /// Grupo y empresa del CIF de una empresa; nulos si el CIF no es de una empresa.
    /// </summary>
    public static void DAME_GRUPO_EMP_CIF(this IDbTransaction p_transaccion, string p_cif, out string empgrupo_cod, out string emp_cod, out string cif_empresa)
    {
        (empgrupo_cod, emp_cod, cif_empresa) = p_transaccion.Connection!.QuerySingleOrDefault<(string, string, string)>(
            "SELECT EMPGRUPO_COD, EMP_COD, CIF FROM EMPRESA WHERE CIF = @p_cif", new { p_cif }, p_transaccion);
    }

    public static IEnumerable<FilaClienteProveedor> DAME_LISTADO_CLIENTE_PROVEEDOR(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_opciones)
    {
        return p_transaccion.LeeFilas<FilaClienteProveedor>(
            "SELECT c.GGCLIPR_COD, c.GGCLIPR_NOM, r.RSOCIAL_COD, r.RSOCIAL_NOM, r.DIR, r.COD_POSTAL, r.POBLAC_NOM, r.PROVI_NOM,"
            + " r.PAIS_NOM FROM GGCLIPR c JOIN RSOCIAL r ON r.RSOCIAL_COD = c.RSOCIAL_COD WHERE " + DeEmpresa("c."),
            new { p_empgrupo_cod, p_emp_cod, p_tipo }, p_opciones);
    }

    public static IEnumerable<FilaCuentaContable> DAME_LISTADO_CUENTAS_CONTABLES(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_opciones)
    {
        return p_transaccion.LeeFilas<FilaCuentaContable>(
            "SELECT c.CFCTA_COD, c.CFCTA_NOM, c.RSOCIAL_COD, r.RSOCIAL_NOM, c.CFIVALIBRO_COD,"
            + $" {Descripcion("CFIVALIBRO", "c.CFIVALIBRO_COD", "CFIVALIBRO_DES")}, c.CFIVACLASE_COD,"
            + $" {Descripcion("CFIVACLASE", "c.CFIVACLASE_COD", "CFIVACLASE_DES")}, c.APTESDIR_SN, c.NIVEL_CTA, c.CONTRAPARTIDA,"
            + " p.CFCTA_NOM AS CONTRAPARTIDA_NOM, c.F_BAJA, c.MONEDAS_COD, c.REC_CAJA_SN FROM CFCTA c"
            + " LEFT JOIN RSOCIAL r ON r.RSOCIAL_COD = c.RSOCIAL_COD LEFT JOIN CFCTA p"
            + " ON (p.EMPGRUPO_COD, p.EMP_COD, p.CFCTA_COD) = (c.EMPGRUPO_COD, c.EMP_COD, c.CONTRAPARTIDA)"
            + " WHERE " + DeEmpresa("c."),
            new { p_empgrupo_cod, p_emp_cod, p_tipo }, p_opciones);
    }

    public static IEnumerable<FilaTipoCuenta> DAME_LISTADO_TIPO_CUENTAS(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_opciones)
    {
        return p_transaccion.LeeFilas<FilaTipoCuenta>(
            $"SELECT CFCTA_COD, CFCTA_NOM, TIPBAL_APIG, {Descripcion("TIPBAL_APIG", "TIPBAL_APIG", "TIPBAL_APIG_DES")}"
            + " FROM CFCTA WHERE " + DeEmpresa(),
            new { p_empgrupo_cod, p_emp_cod, p_tipo }, p_opciones);
    }

    public static IEnumerable<FilaAlbaran> DAME_LISTADO_ALBARANES(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string? p_rsocial_cod, string? p_su_ref_alb, string p_opciones)
    {
        return p_transaccion.LeeFilas<FilaAlbaran>(
            Documentos("GGALBCAB", "GGALBTIP_COD", "N_ALBARAN", "SU_REF_ALB", "F_ALB")
            + " AND (@p_rsocial_cod IS NULL OR d.RSOCIAL_COD = @p_rsocial_cod) AND (@p_su_ref_alb IS NULL OR d.SU_REF_ALB = @p_su_ref_alb)",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod, p_su_ref_alb }, p_opciones);
    }

    public static IEnumerable<FilaAlbaranFactura> DAME_LISTADO_ALBARANES_FACTURA(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura, string p_opciones)
    {
        return p_transaccion.LeeFilas<FilaAlbaranFactura>(
            "SELECT GGALBTIP_COD, N_ALBARAN, F_ALB AS F_ALBARAN, SU_REF_ALB FROM GGALBCAB WHERE " + DeFactura(),
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura }, p_opciones);
    }

    public static IEnumerable<FilaPedido> DAME_LISTADO_PEDIDOS(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string? p_rsocial_cod, string? p_su_ref_ped, string p_opciones)
    {
        return p_transaccion.LeeFilas<FilaPedido>(
            Documentos("GGPEDCAB", "GGPEDTIP_COD", "N_PEDIDO", "SU_REF_PED", "F_PED")
            + " AND (@p_rsocial_cod IS NULL OR d.RSOCIAL_COD = @p_rsocial_cod) AND (@p_su_ref_ped IS NULL OR d.SU_REF_PED = @p_su_ref_ped)",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod, p_su_ref_ped }, p_opciones);
    }

    public static IEnumerable<FilaPedido> DAME_LISTADO_PEDIDOS_ALBARAN(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_ggalbtip_cod, int p_n_albaran, string p_opciones)
    {
        return p_transaccion.LeeFilas<FilaPedido>(
            Documentos("GGPEDCAB", "GGPEDTIP_COD", "N_PEDIDO", "SU_REF_PED", "F_PED")
            + " AND (d.GGPEDTIP_COD, d.N_PEDIDO) IN (SELECT GGPEDTIP_COD, N_PEDIDO FROM GGALBCAB WHERE " + DeEmpresa()
            + " AND GGALBTIP_COD = @p_ggalbtip_cod AND N_ALBARAN = @p_n_albaran)",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_ggalbtip_cod, p_n_albaran }, p_opciones);
    }

    public static IEnumerable<FilaFactura> DAME_LISTADO_FACTURAS(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string? p_rsocial_cod, string p_opciones)
    {
        return p_transaccion.LeeFilas<FilaFactura>(
            "SELECT f.FACTUTIPO_COD, f.N_FACTURA, f.F_FACTURA, f.S_FACTURA, f.RSOCIAL_COD, r.RSOCIAL_NOM, f.CFIVACLASE_COD,"
            + $" {Descripcion("CFIVACLASE", "f.CFIVACLASE_COD", "CFIVACLASE_DES")}, f.I_MONEXT, f.I_PDTMONEXT, f.MONEDAS_COD,"
            + " f.I_MONEMP, f.I_PDTMONEMP, f.HISTOR_SN, f.CFCTA_COD, t.CFCTA_NOM, f.CONTABILIZADA, f.CFEJERC_COD, f.CFATODIARI_COD,"
            + " f.CFATOCAB_REFER, f.CFATOLIN_LINEA, f.GGCLIPR_COD, c.GGCLIPR_NOM, f.FECHA_MOD FROM FACTURA f"
            + " LEFT JOIN RSOCIAL r ON r.RSOCIAL_COD = f.RSOCIAL_COD"
            + " LEFT JOIN CFCTA t ON (t.EMPGRUPO_COD, t.EMP_COD, t.CFCTA_COD) = (f.EMPGRUPO_COD, f.EMP_COD, f.CFCTA_COD)"
            + " LEFT JOIN GGCLIPR c ON (c.EMPGRUPO_COD, c.EMP_COD, c.TIPO, c.GGCLIPR_COD) = (f.EMPGRUPO_COD, f.EMP_COD, f.TIPO, f.GGCLIPR_COD)"
            + " WHERE " + DeEmpresa("f.") + " AND (@p_rsocial_cod IS NULL OR f.RSOCIAL_COD = @p_rsocial_cod)",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod }, p_opciones);
    }

    public static IEnumerable<FilaFactura> DAME_LISTADO_FACTURAS_GEN(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_opciones)
    {
        return DAME_LISTADO_FACTURAS(p_transaccion, p_empgrupo_cod, p_emp_cod, p_tipo, null, p_opciones);
    }

    public static IEnumerable<FilaImpuestoFactura> DAME_LISTADO_IMPUESTOS_FACTURA(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura, string p_opciones)
    {
        return p_transaccion.LeeFilas<FilaImpuestoFactura>(
            "SELECT f.EMPGRUPO_COD, f.EMP_COD, f.CFIVATIMPU_COD, i.CFIVATIMPU_DES, f.CFIVATIP_COD, t.CFIVATIP_DES, f.I_BASMONEMP,"
            + " f.PJ_IVA, f.I_IVAMONEMP, f.I_BASMONEXT, f.I_IVAMONEXT, f.CAUSA_E_SII, f.TIPO_N_EXENTA_SII FROM FACTURA_IMPU f"
            + " LEFT JOIN CFIVATIMPU i ON i.CFIVATIMPU_COD = f.CFIVATIMPU_COD LEFT JOIN CFIVATIP t ON t.CFIVATIP_COD = f.CFIVATIP_COD"
            + " WHERE " + DeFactura("f."),
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura }, p_opciones);
    }

    public static IEnumerable<FilaClasificacion> DAME_LISTADO_CLASIF_CLIPRO(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_tipo, string p_rsocial_cod, string p_opciones, string p_emp_cod)
    {
        return p_transaccion.LeeFilas<FilaClasificacion>(
            $"SELECT s.GGCLATIP_COD, {Descripcion("GGCLATIP", "s.GGCLATIP_COD", "GGCLATIP_DES")}, s.GGCLASIF_COD,"
            + $" {Descripcion("GGCLASIF", "s.GGCLASIF_COD", "GGCLASIF_DES")}, s.VALOR, c.GGCLIPR_COD, c.GGCLIPR_NOM FROM GGCLASIF s"
            + " JOIN GGCLIPR c ON (c.EMPGRUPO_COD, c.EMP_COD, c.TIPO, c.GGCLIPR_COD) = (s.EMPGRUPO_COD, s.EMP_COD, s.TIPO, s.GGCLIPR_COD)"
            + " WHERE " + DeEmpresa("s.") + " AND c.RSOCIAL_COD = @p_rsocial_cod",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod }, p_opciones);
    }

    public static IEnumerable<FilaImpuestoCuenta> DAME_LISTADO_IMPUESTOS_CUENTAS(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_cfcta_cod, string p_opciones)
    {
        return p_transaccion.LeeFilas<FilaImpuestoCuenta>(
            "SELECT x.CFIVATIMPU_COD, i.CFIVATIMPU_DES, x.CFIVATIP_COD, t.CFIVATIP_DES FROM CFCTA_IMPU x"
            + " JOIN CFCTA c ON (c.EMPGRUPO_COD, c.EMP_COD, c.CFCTA_COD) = (x.EMPGRUPO_COD, x.EMP_COD, x.CFCTA_COD)"
            + " LEFT JOIN CFIVATIMPU i ON i.CFIVATIMPU_COD = x.CFIVATIMPU_COD LEFT JOIN CFIVATIP t ON t.CFIVATIP_COD = x.CFIVATIP_COD"
            + " WHERE " + DeEmpresa("c.") + " AND c.CFCTA_COD = @p_cfcta_cod",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_cfcta_cod }, p_opciones);
    }

    public static string DAME_MONEDA_ISO_COD(this IDbTransaction p_transaccion, string? p_iso_cod)
    {
        return p_transaccion.Valor<string>("SELECT MONEDAS_COD FROM MONEDA WHERE ISO_COD = @p_iso_cod", new { p_iso_cod })!;
    }

    public static string DAME_PLANTILLA(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_modulo, string p_tipo_documento, string p_opcion)
    {
        return p_transaccion.Valor<string>("SELECT INFORME FROM INFORME WHERE " + DeEmpresa()
            + " AND MODULO = @p_modulo AND TIPO_DOCUMENTO = @p_tipo_documento AND OPCION = @p_opcion",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_modulo, p_tipo_documento, p_opcion })!;
    }

    /// <summary>
    /// Contabiliza una factura: cabecera en el primer diario abierto a su fecha y líneas de su importe, su contrapartida
    /// y sus cuotas de impuesto (ventas al debe del cliente, compras al haber del proveedor).
    /// </summary>
    public static void CREA_ASIENTO_FACTURA(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura, string p_idioma, out string? cfejer_cod, out string? cfatodiari_cod, out int? cfatocab_refer, out string? correcto)
    {
        var l_factura = new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura };
        var l_diario = p_transaccion.Valor<string>("SELECT d.CFATODIARI_COD FROM FACTURA f JOIN CFATODIARI d"
            + " ON (d.EMPGRUPO_COD, d.EMP_COD) = (f.EMPGRUPO_COD, f.EMP_COD) AND (d.F_CIERRE IS NULL OR d.F_CIERRE < f.F_FACTURA)"
            + " WHERE " + DeFactura("f.") + " ORDER BY d.CFATODIARI_COD LIMIT 1", l_factura);
        CREAR_ATOCABFAC_CF(p_transaccion, p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura, null, l_diario, null,
            p_idioma, out cfejer_cod, out cfatodiari_cod, out cfatocab_refer, out correcto);
        if (correcto is not null)
            return;
        var (l_cuenta, l_contrapartida, l_total) = p_transaccion.Connection!.QuerySingle<(string, string, decimal)>(
            "SELECT f.CFCTA_COD, c.CONTRAPARTIDA, f.I_MONEMP FROM FACTURA f LEFT JOIN CFCTA c"
            + " ON (c.EMPGRUPO_COD, c.EMP_COD, c.CFCTA_COD) = (f.EMPGRUPO_COD, f.EMP_COD, f.CFCTA_COD) WHERE " + DeFactura("f."),
            l_factura, p_transaccion);
        var l_cuotas = p_transaccion.Connection!.Query<(string, decimal)>("SELECT t.CFCTA_COD, i.I_IVAMONEMP FROM FACTURA_IMPU i"
            + " LEFT JOIN CFIVATIMPU t ON t.CFIVATIMPU_COD = i.CFIVATIMPU_COD WHERE " + DeFactura("i."), l_factura, p_transaccion).ToList();
        List<(string, decimal)> l_lineas = [(l_cuenta, l_total), (l_contrapartida, l_cuotas.Sum(c => c.Item2) - l_total)];
        l_lineas.AddRange(l_cuotas.Select(c => (c.Item1, -c.Item2)));
        var l_signo = p_tipo == "V" ? 1 : -1;
        foreach (var (cuenta, importe) in l_lineas)
            CREAR_ATOLINFAC_CF(p_transaccion, p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura, cfejer_cod!, cfatodiari_cod!,
                cfatocab_refer!.Value, cuenta, l_signo * importe, $"Factura {p_factutipo_cod} {p_n_factura}", p_idioma, out _);
    }

    /// <summary>
    /// Deshace la contabilización de una factura: borra su asiento y la deja sin contabilizar.
    /// </summary>
    public static void BORRA_ASIENTO_FACTURA(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura, string p_idioma)
    {
        var l_asiento = "(EMPGRUPO_COD, EMP_COD, CFEJER_COD, CFATODIARI_COD, CFATOCAB_REFER) IN (SELECT EMPGRUPO_COD, EMP_COD,"
            + " CFEJERC_COD, CFATODIARI_COD, CFATOCAB_REFER FROM FACTURA WHERE " + DeFactura() + ")";
        p_transaccion.Ejecuta($"DELETE FROM CFATOLIN WHERE {l_asiento}; DELETE FROM CFATOCAB WHERE {l_asiento};"
            + " UPDATE FACTURA SET CONTABILIZADA = 'N', CFEJERC_COD = NULL, CFATODIARI_COD = NULL, CFATOCAB_REFER = NULL,"
            + " CFATOLIN_LINEA = NULL WHERE " + DeFactura(),
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura });
    }

    /// <summary>
    /// Borra una factura con sus impuestos y deja sin facturar sus albaranes.
    /// </summary>
    public static void BORRA_FACTURA(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura, string p_idioma)
    {
        p_transaccion.Ejecuta($"DELETE FROM FACTURA_IMPU WHERE {DeFactura()}; DELETE FROM FACTURA WHERE {DeFactura()};"
            + $" UPDATE GGALBCAB SET FACTUTIPO_COD = NULL, N_FACTURA = NULL WHERE {DeFactura()}",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura });
    }

    /// <summary>
    /// Crea una factura de contabilidad financiera del tercero, numerada tras la última de su tipo.
    /// </summary>
    public static void CREAR_FACT_CF(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string? p_rsocial_cod, string? p_s_factura, DateTime p_f_factura, decimal p_i_monext, decimal? p_i_monemp, string? p_moneda, string? p_url, string? p_cfcta_cod, string p_idioma, out string? correcto, out string? factutipo_cod, out int? n_factura)
    {
        var l_cliente = p_transaccion.Valor<int?>("SELECT GGCLIPR_COD FROM GGCLIPR WHERE " + DeEmpresa()
            + " AND RSOCIAL_COD = @p_rsocial_cod AND F_BAJA IS NULL", new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod });
        (correcto, factutipo_cod, n_factura) = (null, null, 0);
        if (l_cliente is null)
        {
            correcto = "El tercero no es cliente ni proveedor de la empresa";
            return;
        }
        factutipo_cod = FACTUTIPO_FINANCIERO;
        n_factura = NuevaFactura(p_transaccion, new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod = factutipo_cod, p_rsocial_cod,
            p_ggclipr_cod = l_cliente, p_s_factura, p_f_factura, p_importe = p_i_monext, p_importe_emp = p_i_monemp ?? p_i_monext,
            p_moneda, p_url, p_cfcta_cod, p_f_dua = (DateTime?)null, p_n_dua = (string?)null });
    }

    /// <summary>
    /// Crea una factura de compra de los albaranes sin facturar del tercero con esa referencia: su importe es la suma
    /// de los albaranes, que quedan enlazados a ella.
    /// </summary>
    public static void CREA_FACTURA(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, int? p_ggclipr_cod, string? p_rsocial_cod, string? p_su_ref_alb, string? p_s_factura, DateTime p_f_factura, DateTime? p_f_dua, string? p_n_dua,
        object? p_libre01, object? p_libre02, object? p_libre03, object? p_libre04, object? p_libre05, object? p_libre06, object? p_libre07, object? p_libre08,
        object? p_libre09, object? p_libre10, object? p_libre11, object? p_libre12, object? p_libre13, object? p_libre14, object? p_libre15, object? p_libre16,
        object? p_libre17, object? p_libre18, object? p_libre19, object? p_libre20, object? p_libre21, object? p_libre22,
        string? p_moneda, string? p_url, object? p_libre23, string p_idioma, out string? correcto, out string? factutipo_cod, out int? n_factura)
    {
        var l_sin_facturar = " FROM GGALBCAB WHERE " + DeEmpresa() + " AND RSOCIAL_COD = @p_rsocial_cod AND SU_REF_ALB = @p_su_ref_alb"
            + " AND (@p_ggclipr_cod IS NULL OR GGCLIPR_COD = @p_ggclipr_cod) AND N_FACTURA IS NULL";
        var l_albaranes = new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod, p_su_ref_alb, p_ggclipr_cod };
        var (l_cuantos, l_importe, l_cliente) = p_transaccion.Connection!.QuerySingle<(int, decimal, int?)>(
            "SELECT COUNT(*), TOTAL(IMPORTE), MAX(GGCLIPR_COD)" + l_sin_facturar, l_albaranes, p_transaccion);
        (correcto, factutipo_cod, n_factura) = (null, null, 0);
        if (l_cuantos == 0)
        {
            correcto = "No hay albaranes sin facturar del tercero con esa referencia";
            return;
        }
        factutipo_cod = FACTUTIPO_GESTION;
        n_factura = NuevaFactura(p_transaccion, new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod = factutipo_cod, p_rsocial_cod,
            p_ggclipr_cod = l_cliente, p_s_factura, p_f_factura, p_importe = l_importe, p_importe_emp = l_importe, p_moneda, p_url,
            p_cfcta_cod = (string?)null, p_f_dua, p_n_dua });
        var l_enlace = new DynamicParameters(l_albaranes);
        l_enlace.AddDynamicParams(new { p_factutipo_cod = factutipo_cod, p_n_factura = n_factura });
        p_transaccion.Ejecuta("UPDATE GGALBCAB SET FACTUTIPO_COD = @p_factutipo_cod, N_FACTURA = @p_n_factura WHERE rowid IN (SELECT rowid"
            + l_sin_facturar + ")", l_enlace);
    }

    /// <summary>
    /// Inserta una factura numerada tras la última de su tipo, en la cuenta dada o en la primera cuenta del tercero.
    /// </summary>
    private static int NuevaFactura(IDbTransaction p_transaccion, object p_factura)
    {
        var l_parametros = new DynamicParameters(p_factura);
        var l_numero = p_transaccion.Valor<int>("SELECT COALESCE(MAX(N_FACTURA), 0) + 1 FROM FACTURA WHERE " + DeEmpresa()
            + " AND FACTUTIPO_COD = @p_factutipo_cod", l_parametros);
        l_parametros.Add("p_n_factura", l_numero);
        p_transaccion.Ejecuta("INSERT INTO FACTURA (EMPGRUPO_COD, EMP_COD, TIPO, FACTUTIPO_COD, N_FACTURA, F_FACTURA, S_FACTURA, RSOCIAL_COD,"
            + " GGCLIPR_COD, CFCTA_COD, CFIVACLASE_COD, I_MONEXT, I_PDTMONEXT, MONEDAS_COD, I_MONEMP, I_PDTMONEMP, URL, F_DUA, N_DUA)"
            + " SELECT @p_empgrupo_cod, @p_emp_cod, @p_tipo, @p_factutipo_cod, @p_n_factura, date(@p_f_factura), @p_s_factura,"
            + " @p_rsocial_cod, @p_ggclipr_cod, COALESCE(@p_cfcta_cod, c.CFCTA_COD), c.CFIVACLASE_COD, @p_importe, @p_importe, @p_moneda,"
            + " @p_importe_emp, @p_importe_emp, @p_url, date(@p_f_dua), @p_n_dua FROM (SELECT 1) LEFT JOIN CFCTA c"
            + " ON c.EMPGRUPO_COD = @p_empgrupo_cod AND c.EMP_COD = @p_emp_cod AND c.CFCTA_COD = COALESCE(@p_cfcta_cod,"
            + " (SELECT CFCTA_COD FROM CFCTA WHERE " + DeEmpresa() + " AND RSOCIAL_COD = @p_rsocial_cod ORDER BY CFCTA_COD LIMIT 1))",
            l_parametros);
        return l_numero;
    }

    /// <summary>
    /// Crea una línea de impuesto de una factura.
    /// </summary>
    public static void CREAR_IMPU_CF(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura, string p_cfivatimpu_cod, string p_cfivatip_cod, decimal p_i_basmonext, decimal p_i_basmonemp, decimal? p_pj_iva, decimal p_i_ivamonext, decimal p_i_ivamonemp, string p_idioma)
    {
        p_transaccion.Ejecuta("INSERT INTO FACTURA_IMPU (EMPGRUPO_COD, EMP_COD, TIPO, FACTUTIPO_COD, N_FACTURA, CFIVATIMPU_COD, CFIVATIP_COD,"
            + " I_BASMONEXT, I_BASMONEMP, PJ_IVA, I_IVAMONEXT, I_IVAMONEMP) VALUES (@p_empgrupo_cod, @p_emp_cod, @p_tipo, @p_factutipo_cod,"
            + " @p_n_factura, @p_cfivatimpu_cod, @p_cfivatip_cod, @p_i_basmonext, @p_i_basmonemp, @p_pj_iva, @p_i_ivamonext, @p_i_ivamonemp)",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura, p_cfivatimpu_cod, p_cfivatip_cod, p_i_basmonext,
                p_i_basmonemp, p_pj_iva, p_i_ivamonext, p_i_ivamonemp });
    }

    /// <summary>
    /// Crea la cabecera del asiento de una factura con la plantilla, el diario y la fecha (la de la factura si no se da),
    /// numerada tras la última de ese diario y ejercicio, y deja la factura contabilizada en él.
    /// </summary>
    public static void CREAR_ATOCABFAC_CF(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura, string? p_plantilla, string? p_cfatodiari_cod, DateTime? p_f_asiento, string p_idioma, out string? cfejer_cod, out string? cfatodiari_cod, out int? cfatocab_refer, out string? correcto)
    {
        var l_factura = new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura };
        var l_fecha = p_f_asiento ?? p_transaccion.Valor<DateTime?>("SELECT F_FACTURA FROM FACTURA WHERE " + DeFactura(), l_factura);
        Enlace_gestion_docum_verif_pkg.VERIF_PLANTILLA(p_transaccion, p_empgrupo_cod, p_emp_cod, p_plantilla, out var l_plantilla);
        correcto = Enlace_gestion_docum_verif_pkg.VERIF_FACTURA_CONTAB(p_transaccion, p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura) switch
        {
            0 => "La factura no existe",
            1 => "La factura ya está contabilizada",
            _ when p_plantilla is not null && l_plantilla == 0 => "La plantilla no existe",
            _ => Enlace_gestion_docum_verif_pkg.VERIF_FECHA_ATO(p_transaccion, p_empgrupo_cod, p_emp_cod, p_cfatodiari_cod, l_fecha!.Value) switch
            {
                0 => "El diario no existe",
                1 => "El diario está cerrado en esa fecha",
                _ => null
            }
        };
        (cfejer_cod, cfatodiari_cod, cfatocab_refer) = (null, null, 0);
        if (correcto is not null)
            return;
        (cfejer_cod, cfatodiari_cod) = (l_fecha!.Value.Year.ToString(), p_cfatodiari_cod);
        var l_asiento = new DynamicParameters(l_factura);
        l_asiento.AddDynamicParams(new { p_cfejer_cod = cfejer_cod, p_cfatodiari_cod, p_plantilla, p_f_asiento = l_fecha });
        cfatocab_refer = p_transaccion.Valor<int>("SELECT COALESCE(MAX(CFATOCAB_REFER), 0) + 1 FROM CFATOCAB WHERE EMPGRUPO_COD = @p_empgrupo_cod"
            + " AND EMP_COD = @p_emp_cod AND CFEJER_COD = @p_cfejer_cod AND CFATODIARI_COD = @p_cfatodiari_cod", l_asiento);
        l_asiento.Add("p_refer", cfatocab_refer);
        p_transaccion.Ejecuta("INSERT INTO CFATOCAB VALUES (@p_empgrupo_cod, @p_emp_cod, @p_cfejer_cod, @p_cfatodiari_cod, @p_refer,"
            + " date(@p_f_asiento), @p_plantilla, @p_tipo, @p_factutipo_cod, @p_n_factura); UPDATE FACTURA SET CONTABILIZADA = 'S',"
            + " CFEJERC_COD = @p_cfejer_cod, CFATODIARI_COD = @p_cfatodiari_cod, CFATOCAB_REFER = @p_refer WHERE " + DeFactura(), l_asiento);
    }

    /// <summary>
    /// Forma corta de CREAR_ATOCABFAC_CF, sin el texto de error: si no se crea el asiento, lo lanza como excepción.
    /// </summary>
    public static void CREAR_ATOCABFAC_CF(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura, string? p_plantilla, string? p_cfatodiari_cod, DateTime? p_f_asiento, string p_idioma, out string? cfejer_cod, out string? cfatodiari_cod, out int? cfatocab_refer)
    {
        CREAR_ATOCABFAC_CF(p_transaccion, p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura, p_plantilla, p_cfatodiari_cod,
            p_f_asiento, p_idioma, out cfejer_cod, out cfatodiari_cod, out cfatocab_refer, out var l_correcto);
        if (l_correcto is not null)
            throw new InvalidOperationException(l_correcto);
    }

    /// <summary>
    /// Añade una línea numerada al asiento de una factura; si es la de la cuenta de la factura, la anota en ella.
    /// </summary>
    public static void CREAR_ATOLINFAC_CF(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura, string p_cfejer_cod, string p_cfatodiari_cod, int p_refer, string p_cfcta_cod, decimal p_importe, string p_concepto, string p_idioma, out int? cfatolin_linea)
    {
        var l_linea = new DynamicParameters(new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura, p_cfejer_cod,
            p_cfatodiari_cod, p_refer, p_cfcta_cod, p_importe, p_concepto });
        cfatolin_linea = p_transaccion.Valor<int>("SELECT COALESCE(MAX(CFATOLIN_LINEA), 0) + 1 FROM CFATOLIN WHERE " + DeAsiento, l_linea);
        l_linea.Add("p_linea", cfatolin_linea);
        p_transaccion.Ejecuta("INSERT INTO CFATOLIN VALUES (@p_empgrupo_cod, @p_emp_cod, @p_cfejer_cod, @p_cfatodiari_cod, @p_refer, @p_linea,"
            + " @p_cfcta_cod, @p_importe, @p_concepto); UPDATE FACTURA SET CFATOLIN_LINEA = @p_linea WHERE " + DeFactura()
            + " AND CFCTA_COD = @p_cfcta_cod AND CFATOLIN_LINEA IS NULL", l_linea);
    }

    /// <summary>
    /// Comprueba que las líneas del asiento sumen cero (debe positivo, haber negativo).
    /// </summary>
    public static void COMPROBAR_ATO_CUADRADO(this IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_cfejer_cod, string p_cfatodiari_cod, int p_refer, string p_idioma, out string? correcto)
    {
        correcto = p_transaccion.Valor<string>($"SELECT CASE WHEN NOT EXISTS (SELECT 1 FROM CFATOCAB WHERE {DeAsiento})"
            + " THEN 'El asiento no existe' WHEN ROUND(TOTAL(IMPORTE), 2) <> 0 THEN 'El asiento no cuadra: debe y haber difieren en '"
            + $" || ROUND(TOTAL(IMPORTE), 2) END FROM CFATOLIN WHERE {DeAsiento}",
            new { p_empgrupo_cod, p_emp_cod, p_cfejer_cod, p_cfatodiari_cod, p_refer });
    }
}
