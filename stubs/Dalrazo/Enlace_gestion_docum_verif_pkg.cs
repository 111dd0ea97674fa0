// Sustituto del paquete ENLACE_GESTION_DOCUM_VERIF_PKG de la base de datos del ERP Dalrazo: cada verificación calcula
// su código en SQL sobre la transacción. Los códigos son los que lee RepositorioDeClientes; las verificaciones que solo
// leen RepositorioDeProveedores o RepositorioDeRsocial siguen los nombres de su lectura.
// Sus procedimientos no son de extensión: RepositorioDeRsocial los llama por su nombre con using static.
using System.Data;
using Dalrazo.Bd.Llamadas;
using static Dalrazo.Bd.Enlace_gestion_docum_pkg;

namespace Dalrazo.Bd;

public static class Enlace_gestion_docum_verif_pkg
{
    private static decimal? Existe(IDbTransaction p_transaccion, string p_consulta, object p_parametros)
    {
        return p_transaccion.Valor<decimal?>($"SELECT EXISTS ({p_consulta})", p_parametros);
    }

    /// <summary>
    /// Documento por tercero y referencia: 0 no existe, 1 ya importado, 2 existe con el mismo importe (o sin importe que
    /// comparar), 3 existe con otro importe.
    /// </summary>
    private static decimal? PorReferencia(IDbTransaction p_transaccion, string p_tabla, string p_su_ref, object p_parametros)
    {
        return p_transaccion.Valor<decimal?>("SELECT CASE WHEN COUNT(*) = 0 THEN 0 WHEN COUNT(URL) > 0 THEN 1"
            + " WHEN @p_importe IS NULL OR ROUND(TOTAL(IMPORTE), 2) = ROUND(@p_importe, 2) THEN 2 ELSE 3 END"
            + $" FROM {p_tabla} WHERE {DeEmpresa()} AND RSOCIAL_COD = @p_rsocial_cod AND {p_su_ref} = @p_su_ref", p_parametros);
    }

    /// <summary>
    /// Documento por su clave y tercero: 0 no existe, 1 ya importado (tiene URL), 2 válido.
    /// </summary>
    private static decimal? PorClave(IDbTransaction p_transaccion, string p_tabla, string p_tipo_doc, string p_numero, object p_parametros)
    {
        return p_transaccion.Valor<decimal?>("SELECT COALESCE((SELECT CASE WHEN URL IS NULL THEN 2 ELSE 1 END"
            + $" FROM {p_tabla} WHERE {DeEmpresa()} AND {p_tipo_doc} = @p_doc AND {p_numero} = @p_numero AND RSOCIAL_COD = @p_rsocial_cod), 0)",
            p_parametros);
    }

    public static decimal? VERIF_GGALBCAB(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_rsocial_cod, string p_su_ref_alb, decimal? p_importe)
    {
        return PorReferencia(p_transaccion, "GGALBCAB", "SU_REF_ALB",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod, p_su_ref = p_su_ref_alb, p_importe });
    }

    public static decimal? VERIF_GGPEDCAB(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_rsocial_cod, string p_su_ref_ped, decimal? p_importe)
    {
        return PorReferencia(p_transaccion, "GGPEDCAB", "SU_REF_PED",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod, p_su_ref = p_su_ref_ped, p_importe });
    }

    public static decimal? VERIF_EXISTE_GGALBCAB(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_ggalbtip_cod, int p_n_albaran, string p_rsocial_cod)
    {
        return PorClave(p_transaccion, "GGALBCAB", "GGALBTIP_COD", "N_ALBARAN",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_doc = p_ggalbtip_cod, p_numero = p_n_albaran, p_rsocial_cod });
    }

    public static decimal? VERIF_EXISTE_GGPEDCAB(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_ggpedtip_cod, int p_n_pedido, string p_rsocial_cod)
    {
        return PorClave(p_transaccion, "GGPEDCAB", "GGPEDTIP_COD", "N_PEDIDO",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_doc = p_ggpedtip_cod, p_numero = p_n_pedido, p_rsocial_cod });
    }

    public static decimal? VERIF_EXISTE_FACTURA(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura, string p_rsocial_cod)
    {
        return PorClave(p_transaccion, "FACTURA", "FACTUTIPO_COD", "N_FACTURA",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_doc = p_factutipo_cod, p_numero = p_n_factura, p_rsocial_cod });
    }

    /// <summary>
    /// Si se puede contabilizar la factura: 0 no existe, 1 ya contabilizada, 2 ya importada (tiene URL), 3 válida.
    /// </summary>
    public static decimal? VERIF_FACTURA_CONTAB(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_factutipo_cod, int p_n_factura)
    {
        return p_transaccion.Valor<decimal?>("SELECT COALESCE((SELECT CASE WHEN CONTABILIZADA = 'S' THEN 1 WHEN URL IS NOT NULL THEN 2"
            + $" ELSE 3 END FROM FACTURA WHERE {DeFactura()}), 0)", new { p_empgrupo_cod, p_emp_cod, p_tipo, p_factutipo_cod, p_n_factura });
    }

    /// <summary>
    /// Factura del tercero con ese número suyo en el año de la fecha: 0 existe, 1 no existe.
    /// </summary>
    public static decimal? VERIF_EXISTE_SU_FACTURA(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_rsocial_cod, string p_cfcta_cod, DateTime p_f_factura, string p_s_factura)
    {
        return 1 - Existe(p_transaccion, $"SELECT 1 FROM FACTURA WHERE {DeEmpresa()} AND RSOCIAL_COD = @p_rsocial_cod"
            + " AND S_FACTURA = @p_s_factura AND strftime('%Y', F_FACTURA) = strftime('%Y', @p_f_factura)",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod, p_s_factura, p_f_factura });
    }

    /// <summary>
    /// Albaranes sin facturar del tercero con esa referencia: 0 uno, 1 ninguno, 2 más de uno.
    /// </summary>
    public static decimal? VERIF_HAY_GGALBCAB(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_rsocial_cod, string p_su_ref_alb)
    {
        return p_transaccion.Valor<decimal?>($"SELECT CASE COUNT(*) WHEN 0 THEN 1 WHEN 1 THEN 0 ELSE 2 END FROM GGALBCAB WHERE {DeEmpresa()}"
            + " AND RSOCIAL_COD = @p_rsocial_cod AND SU_REF_ALB = @p_su_ref_alb AND N_FACTURA IS NULL",
            new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod, p_su_ref_alb });
    }

    /// <summary>
    /// El tercero como cliente o proveedor: 0 no lo es, 2 lo es (de alta), 3 está dado de baja.
    /// </summary>
    public static decimal? VERIF_GGCLIPR_RSOCIAL(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_tipo, string p_rsocial_cod)
    {
        return p_transaccion.Valor<decimal?>("SELECT CASE WHEN COUNT(*) = 0 THEN 0 WHEN COUNT(*) > COUNT(F_BAJA) THEN 2 ELSE 3 END"
            + $" FROM GGCLIPR WHERE {DeEmpresa()} AND RSOCIAL_COD = @p_rsocial_cod", new { p_empgrupo_cod, p_emp_cod, p_tipo, p_rsocial_cod });
    }

    /// <summary>
    /// El cliente o proveedor es del tercero: 0 sí, 1 no.
    /// </summary>
    public static decimal? VERIF_RSOCIAL_DE_GGCLIPR(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_tipo, string p_rsocial_cod, int p_ggclipr_cod)
    {
        return 1 - Existe(p_transaccion, "SELECT 1 FROM GGCLIPR WHERE EMPGRUPO_COD = @p_empgrupo_cod AND TIPO = @p_tipo"
            + " AND RSOCIAL_COD = @p_rsocial_cod AND GGCLIPR_COD = @p_ggclipr_cod", new { p_empgrupo_cod, p_tipo, p_rsocial_cod, p_ggclipr_cod });
    }

    /// <summary>
    /// Cuenta contable: 0 no existe, 1 válida, 2 dada de baja, 3 no es hoja (hay cuentas que la prolongan).
    /// </summary>
    public static decimal? VERIF_CFCTA(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_cfcta_cod)
    {
        return p_transaccion.Valor<decimal?>("SELECT COALESCE((SELECT CASE WHEN c.F_BAJA IS NOT NULL THEN 2 WHEN EXISTS (SELECT 1 FROM CFCTA h"
            + " WHERE (h.EMPGRUPO_COD, h.EMP_COD) = (c.EMPGRUPO_COD, c.EMP_COD) AND h.CFCTA_COD LIKE c.CFCTA_COD || '_%') THEN 3 ELSE 1 END"
            + " FROM CFCTA c WHERE c.EMPGRUPO_COD = @p_empgrupo_cod AND c.EMP_COD = @p_emp_cod AND c.CFCTA_COD = @p_cfcta_cod), 0)",
            new { p_empgrupo_cod, p_emp_cod, p_cfcta_cod });
    }

    /// <summary>
    /// Cuenta del tercero: 0 no es cliente ni proveedor, 1 lo es sin cuenta asignada, 2 tiene cuenta asignada,
    /// 3 tiene cuenta de cliente.
    /// </summary>
    public static decimal? VERIF_CTA_DE_RSOCIAL(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod)
    {
        const string l_del_tercero = "WHERE EMPGRUPO_COD = @p_empgrupo_cod AND EMP_COD = @p_emp_cod AND RSOCIAL_COD = @p_rsocial_cod";
        return p_transaccion.Valor<decimal?>($"SELECT CASE WHEN EXISTS (SELECT 1 FROM CFCTA {l_del_tercero} AND TIPO = 'V') THEN 3"
            + $" WHEN EXISTS (SELECT 1 FROM CFCTA {l_del_tercero}) THEN 2 WHEN EXISTS (SELECT 1 FROM GGCLIPR {l_del_tercero}) THEN 1 ELSE 0 END",
            new { p_empgrupo_cod, p_emp_cod, p_rsocial_cod });
    }

    /// <summary>
    /// La cuenta es del tercero: 1 sí, 0 no.
    /// </summary>
    public static void VERIF_RSOCIAL_DE_CFCTA(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_cfcta_cod, out decimal? p_resultado)
    {
        p_resultado = Existe(p_transaccion, "SELECT 1 FROM CFCTA WHERE EMPGRUPO_COD = @p_empgrupo_cod AND EMP_COD = @p_emp_cod"
            + " AND RSOCIAL_COD = @p_rsocial_cod AND CFCTA_COD = @p_cfcta_cod", new { p_empgrupo_cod, p_emp_cod, p_rsocial_cod, p_cfcta_cod });
    }

    public static void VERIF_CFIVATIMPU(IDbTransaction p_transaccion, string p_cfivatimpu_cod, out decimal? p_resultado)
    {
        p_resultado = Existe(p_transaccion, "SELECT 1 FROM CFIVATIMPU WHERE CFIVATIMPU_COD = @p_cfivatimpu_cod", new { p_cfivatimpu_cod });
    }

    public static void VERIF_CFIVATIP(IDbTransaction p_transaccion, string p_cfivatip_cod, out decimal? p_resultado)
    {
        p_resultado = Existe(p_transaccion, "SELECT 1 FROM CFIVATIP WHERE CFIVATIP_COD = @p_cfivatip_cod", new { p_cfivatip_cod });
    }

    public static void VERIF_PLANTILLA(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string? p_plantilla, out decimal? p_resultado)
    {
        p_resultado = Existe(p_transaccion, "SELECT 1 FROM PLANTILLA WHERE EMPGRUPO_COD = @p_empgrupo_cod AND EMP_COD = @p_emp_cod"
            + " AND PLANTILLA_COD = @p_plantilla", new { p_empgrupo_cod, p_emp_cod, p_plantilla });
    }

    public static decimal? VERIF_DIARIO(IDbTransaction p_transaccion, string p_cfatodiari_cod)
    {
        return Existe(p_transaccion, "SELECT 1 FROM CFATODIARI WHERE CFATODIARI_COD = @p_cfatodiari_cod", new { p_cfatodiari_cod });
    }

    /// <summary>
    /// Fecha de asiento en un diario: 0 el diario no existe, 1 el diario está cerrado en esa fecha, 2 correcta.
    /// </summary>
    public static decimal? VERIF_FECHA_ATO(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string? p_cfatodiari_cod, DateTime p_f_asiento)
    {
        return p_transaccion.Valor<decimal?>("SELECT COALESCE((SELECT CASE WHEN F_CIERRE >= date(@p_f_asiento) THEN 1 ELSE 2 END FROM CFATODIARI"
            + " WHERE EMPGRUPO_COD = @p_empgrupo_cod AND EMP_COD = @p_emp_cod AND CFATODIARI_COD = @p_cfatodiari_cod), 0)",
            new { p_empgrupo_cod, p_emp_cod, p_cfatodiari_cod, p_f_asiento });
    }

    public static decimal? VERIF_MONEDA_ISO_COD(IDbTransaction p_transaccion, string? p_iso_cod)
    {
        return Existe(p_transaccion, "SELECT 1 FROM MONEDA WHERE ISO_COD = @p_iso_cod", new { p_iso_cod });
    }

    /// <summary>
    /// Tercero: 0 el código está libre, 1 existe sin IVA, 2 existe con IVA general, 3 existe con IVA de residente.
    /// </summary>
    public static decimal? VERIF_RSOCIAL(IDbTransaction p_transaccion, string p_rsocial_cod)
    {
        return p_transaccion.Valor<decimal?>("SELECT COALESCE((SELECT CASE IVA WHEN 'G' THEN 2 WHEN 'R' THEN 3 ELSE 1 END FROM RSOCIAL"
            + " WHERE RSOCIAL_COD = @p_rsocial_cod), 0)", new { p_rsocial_cod });
    }

    /// <summary>
    /// IVA del tercero: 0 sin IVA, 1 de residente, 2 general; nulo si el tercero no existe.
    /// </summary>
    public static decimal? VERIF_RSOCIAL_RSOCDIR(IDbTransaction p_transaccion, string p_rsocial_cod)
    {
        return p_transaccion.Valor<decimal?>("SELECT CASE IVA WHEN 'R' THEN 1 WHEN 'G' THEN 2 ELSE 0 END FROM RSOCIAL WHERE RSOCIAL_COD = @p_rsocial_cod",
            new { p_rsocial_cod });
    }

    /// <summary>
    /// IVA de la empresa del CIF: 0 sin IVA, 1 general, 2 de residente; nulo si el CIF no es de una empresa.
    /// </summary>
    public static decimal? VERIF_GRUPO_EMP_CIF(IDbTransaction p_transaccion, string p_rsocial_emp)
    {
        return p_transaccion.Valor<decimal?>("SELECT CASE r.IVA WHEN 'G' THEN 1 WHEN 'R' THEN 2 ELSE 0 END FROM EMPRESA e"
            + " LEFT JOIN RSOCIAL r ON r.RSOCIAL_COD = e.CIF WHERE e.CIF = @p_rsocial_emp", new { p_rsocial_emp });
    }
}
