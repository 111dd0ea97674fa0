// Sustituto del marco de Dalrazo: filas que devuelven los procedimientos de listado del ERP.
#nullable disable
namespace Dalrazo.Bd.ModelosComun;

public class FilaClienteProveedor
{
    public int? GGCLIPR_COD { get; set; }
    public string GGCLIPR_NOM { get; set; }
    public string RSOCIAL_COD { get; set; }
    public string RSOCIAL_NOM { get; set; }
    public string DIR { get; set; }
    public string COD_POSTAL { get; set; }
    public string POBLAC_NOM { get; set; }
    public string PROVI_NOM { get; set; }
    public string PAIS_NOM { get; set; }
}

public class FilaCuentaContable
{
    public string CFCTA_COD { get; set; }
    public string CFCTA_NOM { get; set; }
    public string RSOCIAL_COD { get; set; }
    public string RSOCIAL_NOM { get; set; }
    public string CFIVALIBRO_COD { get; set; }
    public string CFIVALIBRO_DES { get; set; }
    public string CFIVACLASE_COD { get; set; }
    public string CFIVACLASE_DES { get; set; }
    public string APTESDIR_SN { get; set; }
    public int? NIVEL_CTA { get; set; }
    public string CONTRAPARTIDA { get; set; }
    public string CONTRAPARTIDA_NOM { get; set; }
    public DateTime? F_BAJA { get; set; }
    public string MONEDAS_COD { get; set; }
    public string REC_CAJA_SN { get; set; }
}

public class FilaTipoCuenta
{
    public string CFCTA_COD { get; set; }
    public string CFCTA_NOM { get; set; }
    public string TIPBAL_APIG { get; set; }
    public string TIPBAL_APIG_DES { get; set; }
}

public class FilaAlbaran
{
    public string EMPGRUPO_COD { get; set; }
    public string EMP_COD { get; set; }
    public string GGALBTIP_COD { get; set; }
    public int? N_ALBARAN { get; set; }
    public string SU_REF_ALB { get; set; }
    public string RSOCIAL_COD { get; set; }
    public string RSOCIAL_NOM { get; set; }
    public int? GGCLIPR_COD { get; set; }
    public string GGCLIPR_NOM { get; set; }
    public DateTime? F_ALB { get; set; }
    public string GGESTADO_COD { get; set; }
    public string GGESTADO_DES { get; set; }
    public string USRNOM_CRE { get; set; }
    public string USRNOM_NOM { get; set; }
    public string FECHA_MOD { get; set; }
}

public class FilaAlbaranFactura
{
    public string GGALBTIP_COD { get; set; }
    public int? N_ALBARAN { get; set; }
    public DateTime? F_ALBARAN { get; set; }
    public string SU_REF_ALB { get; set; }
}

public class FilaPedido
{
    public string EMPGRUPO_COD { get; set; }
    public string EMP_COD { get; set; }
    public string GGPEDTIP_COD { get; set; }
    public int? N_PEDIDO { get; set; }
    public string SU_REF_PED { get; set; }
    public string RSOCIAL_COD { get; set; }
    public string RSOCIAL_NOM { get; set; }
    public int? GGCLIPR_COD { get; set; }
    public string GGCLIPR_NOM { get; set; }
    public DateTime? F_PED { get; set; }
    public string GGESTADO_COD { get; set; }
    public string GGESTADO_DES { get; set; }
    public string USRNOM_CRE { get; set; }
    public string USRNOM_NOM { get; set; }
    public string FECHA_MOD { get; set; }
}

public class FilaFactura
{
    public string FACTUTIPO_COD { get; set; }
    public int? N_FACTURA { get; set; }
    public DateTime? F_FACTURA { get; set; }
    public string S_FACTURA { get; set; }
    public string RSOCIAL_COD { get; set; }
    public string RSOCIAL_NOM { get; set; }
    public string CFIVACLASE_COD { get; set; }
    public string CFIVACLASE_DES { get; set; }
    public decimal? I_MONEXT { get; set; }
    public decimal? I_PDTMONEXT { get; set; }
    public string MONEDAS_COD { get; set; }
    public decimal? I_MONEMP { get; set; }
    public decimal? I_PDTMONEMP { get; set; }
    public string HISTOR_SN { get; set; }
    public string CFCTA_COD { get; set; }
    public string CFCTA_NOM { get; set; }
    public string CONTABILIZADA { get; set; }
    public string CFEJERC_COD { get; set; }
    public string CFATODIARI_COD { get; set; }
    public int? CFATOCAB_REFER { get; set; }
    public int? CFATOLIN_LINEA { get; set; }
    public int? GGCLIPR_COD { get; set; }
    public string GGCLIPR_NOM { get; set; }
    public string FECHA_MOD { get; set; }
}

public class FilaImpuestoFactura
{
    public string EMPGRUPO_COD { get; set; }
    public string EMP_COD { get; set; }
    public string CFIVATIMPU_COD { get; set; }
    public string CFIVATIMPU_DES { get; set; }
    public string CFIVATIP_COD { get; set; }
    public string CFIVATIP_DES { get; set; }
    public decimal? I_BASMONEMP { get; set; }
    public decimal? PJ_IVA { get; set; }
    public decimal? I_IVAMONEMP { get; set; }
    public decimal? I_BASMONEXT { get; set; }
    public decimal? I_IVAMONEXT { get; set; }
    public string CAUSA_E_SII { get; set; }
    public string TIPO_N_EXENTA_SII { get; set; }
}

public class FilaClasificacion
{
    public string GGCLATIP_COD { get; set; }
    public string GGCLATIP_DES { get; set; }
    public string GGCLASIF_COD { get; set; }
    public string GGCLASIF_DES { get; set; }
    public string VALOR { get; set; }
    public int? GGCLIPR_COD { get; set; }
    public string GGCLIPR_NOM { get; set; }
}

public class FilaImpuestoCuenta
{
    public string CFIVATIMPU_COD { get; set; }
    public string CFIVATIMPU_DES { get; set; }
    public string CFIVATIP_COD { get; set; }
    public string CFIVATIP_DES { get; set; }
}
