/*
 * Declares the purchase-side repository contract: list queries, single-record lookups,
 * verifications, invoice creation and deletion, tax lines and accounting entries. Nested records
 * carry the returned rows and enums carry verification outcomes. A company is addressed either by
 * the pair p_empgrupo_cod and p_emp_cod or by the single p_rsocial_emp, and an invoice by
 * p_factutipo_cod plus p_n_factura. Each method name here is distinct, so the launcher's lookup by
 * name and parameter count finds exactly one. Aduana and Aptesdir come from the use-case
 * interfaces in the static imports.
 */
using Dalrazo.Filtros;
using static Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Proveedores.IFacturasCompraCrea;
using static Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Proveedores.IProveedoresCuentasDameLista.Cuentas;

namespace Dalrazo.GesDoc.Api.Repositorios.Abstracciones;

/// <summary>
/// Repositorio del lado de compras (proveedores) sobre los procedimientos del ERP Dalrazo.
/// </summary>
public interface IRepositorioDeProveedores
{
    /// <summary>
    /// List methods end with the same four optional arguments: a filter condition, an ordering, a
    /// page number and a page size; from the launcher an empty argument passes null for each, as it
    /// does for the nullable p_rsocial_cod and p_su_ref_alb.
    /// </summary>
    IEnumerable<Albaran> AlbaranesDameLista(string p_empgrupo_cod, string p_emp_cod, string? p_rsocial_cod, string? p_su_ref_alb, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<Albaran> AlbaranesTodosDameLista(string p_empgrupo_cod, string p_emp_cod, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    /// <summary>
    /// Takes the four-part invoice key; the filter is named p_filtros here but has the same
    /// Condicion? type as p_condicion elsewhere.
    /// </summary>
    IEnumerable<AlbaranFactura> AlbaranesFactura(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, Condicion? p_filtros, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<Clasificacion> ClasificacionDameLista(string p_rsocial_emp, string p_rsocial_cod, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    /// <summary>
    /// The result is nullable, unlike RsocialEmpresa, which returns a non-nullable Empresa.
    /// </summary>
    Proveedor? ProveedorDameFicha(string p_rsocial_emp, string p_rsocial_cod);
    IEnumerable<Proveedor> DameListaProveedores(string p_rsocial_emp, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    /// <summary>
    /// FacturaBorra, FacturaContabiliza and FacturaContabilizaBorra take the same four-part invoice
    /// key; only FacturaContabiliza returns a value, an Asiento.
    /// </summary>
    void FacturaBorra(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura);
    Asiento FacturaContabiliza(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura);
    void FacturaContabilizaBorra(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura);
    IEnumerable<Factura> FacturasDameLista(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    /// <summary>
    /// Unlike FacturasDameLista, this is keyed by p_rsocial_emp alone and takes no supplier code.
    /// </summary>
    IEnumerable<Factura> FacturasTodosDameLista(string p_rsocial_emp, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    /// <summary>
    /// p_importePedido is a nullable decimal; the launcher parses it as JSON, so 1500.25 is valid
    /// and an empty argument gives null.
    /// </summary>
    IEnumerable<Pedido> PedidosDameLista(string p_empgrupo_cod, string p_emp_cod, string? p_rsocial_cod, string? p_su_ref_ped, decimal? p_importePedido, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<Pedido> PedidosTodosDameLista(string p_empgrupo_cod, string p_emp_cod, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<PedidoAlbaran> PedidosAlbaran(string p_empgrupo_cod, string p_emp_cod, string p_ggalbtip_cod, int p_n_albaran, Condicion? p_filtros, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    Empresa RsocialEmpresa(string p_rsocial_emp);
    /// <summary>
    /// Every verification enum has Ok as its first member, so Ok is the zero value and also the
    /// enum's default.
    /// </summary>
    VerificacionProveedor VerificaProveedor(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod);
    VerificacionAlbaran VerificaAlbaran(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_alb, decimal? p_importe_albaran);
    VerificacionPedido VerificaPedido(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_ped, decimal? p_importe_pedido);
    VerificacionDocumento VerifPedidoImp(string p_empgrupo_cod, string p_emp_cod, string p_ggpedtip_cod, int p_n_pedido, string p_rsocial_cod);
    VerificacionDocumento VerifAlbaranImp(string p_empgrupo_cod, string p_emp_cod, string p_ggalbtip_cod, int p_n_albaran, string p_rsocial_cod);
    VerificacionDocumento VerifFacturaImp(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_rsocial_cod);
    /// <summary>
    /// Takes and returns nullable text, while VerificaIso checks the same kind of code but answers
    /// with VerificacionDocumento.
    /// </summary>
    string? MonedaDalrazo(string? p_iso_cod);
    VerificacionDocumento VerificaIso(string? p_iso_cod);
    VerificacionFacturas VerificaFactura(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_rsocial_cod);
    VerificacionFacturas VerificaFacturaContabiliza(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura);
    /// <summary>
    /// Both creation methods return FacturaNueva, whose Factutipo_cod and N_factura have the shape
    /// of the invoice key taken by FacturaBorra, CrearImpu, AsientoFacturaCf and the other invoice
    /// methods; p_Dua is parsed as JSON by the launcher unless Aduana offers a static Crea(string).
    /// </summary>
    FacturaNueva CreaFacturaGestion(string p_empgrupo_cod, string p_emp_cod, string? p_rsocial_cod, string? p_Su_ref_alb, int? p_ggclipr_cod, string? p_S_factura, DateOnly p_F_factura, Aduana? p_Dua, string? p_Moneda_fac, string? p_Url_factura);
    /// <summary>
    /// Unlike the Gestion path, this one takes amounts directly: p_i_monext is required, p_i_monemp
    /// is nullable, and an account can be given in p_Cfcta_prov.
    /// </summary>
    FacturaNueva CreaFacturaFinanciero(string p_empgrupo_cod, string p_emp_cod, string? p_rsocial_cod, string? p_s_factura, DateOnly p_f_factura, decimal p_i_monext, decimal? p_i_monemp, string? p_Moneda_fac, string? p_Url_factura, string? p_Cfcta_prov);
    /// <summary>
    /// Rows carry Aptesdir_sn as the S/N enum, which the launcher prints as "S" or "N" rather than
    /// 0 or 1.
    /// </summary>
    IEnumerable<CuentaContable> ProveedorCuentasContablesLista(string p_rsocial_emp, Condicion? p_filtros, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    CuentaContable? ProveedorCuentasContablesFicha(string p_rsocial_emp, string p_cfcta_cod);
    IEnumerable<ImpuestoCuenta> ImpuestosCuenta(string p_rsocial_emp, string p_cfcta_cod, Condicion? p_filtros, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<ImpuestoFactura> ImpuestosFacturas(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, Condicion? p_filtros, Ordenacion? p_orden, int? p_pagina, int? p_elementos);
    VerificacionCfcta VerificaCfcta(string p_empgrupo_cod, string p_emp_cod, string p_cfcta_cod);
    VerificacionGen VerificaCfivaTimpu(string p_cfivatimpu_cod);
    VerificacionGen VerificaCfivatip(string p_cfivatip_cod);
    /// <summary>
    /// Takes one tax line per call: the invoice key, the two tax codes that VerificaCfivaTimpu and
    /// VerificaCfivatip check, amounts in both currencies and a nullable percentage.
    /// </summary>
    void CrearImpu(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_cfivatimpu_cod, string p_cfivatip_cod, decimal p_i_ibasmonext, decimal p_i_basmonemp, decimal? p_pj_iva, decimal p_i_ivamonext, decimal p_i_ivamonemp);
    /// <summary>
    /// The returned Asiento's Cfejer_cod, Cfatodiari_cod and Cfatocab_refer line up with the
    /// p_cfejer_cod, p_cfatodiari_cod and p_refer taken by LineasAsientoFacturaCf and
    /// FinalizaAsientoCf; template, diary and date are optional.
    /// </summary>
    Asiento AsientoFacturaCf(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string? p_plantilla, string? p_cfatodiari, DateOnly? p_f_asiento);
    void LineasAsientoFacturaCf(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_cfejer_cod, string p_cfatodiari_cod, int p_refer, string p_cfcta_cod, decimal p_importe, string p_concepto);
    string? FinalizaAsientoCf(string p_empgrupo_cod, string p_emp_cod, string p_cfejer_cod, string p_cfatodiari_cod, int p_refer);
    VerificacionCfcta VerificaRsociaCfcta(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod);
    VerificacionGen VerificaPlantilla(string p_empgrupo_cod, string p_emp_cod, string p_plantilla);
    VerificacionGen VerificaRsocialConCfcta(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_cfcta_cod);
    VerificacionDocumento VerificaCreaFacturaGv(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_alb);
    VerificacionDocumento VerificaRsocialConGgclipr(string p_empgrupo_cod, string p_rsocial_cod, int p_ggclipr_cod);
    /// <summary>
    /// Requires a DateOnly, and its result tells Cerrado apart from NoExiste.
    /// </summary>
    VerificacionFechaAsiento VefificaFechaAsiento(string p_empgrupo_cod, string p_emp_cod, string p_cfatoriari_cod, DateOnly p_f_asiento);
    VerificacionGen VerificaDiario(string p_cfatodiari_cod);
    /// <summary>
    /// Checks p_s_factura against the company, supplier, account and invoice date; S_Factura_existe
    /// is the only outcome other than Ok.
    /// </summary>
    VerificacionS_Factura VerificaSFactura(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_cfcta_cod, DateOnly p_f_factura, string p_s_factura);

    /// <summary>
    /// Result rows are positional records, so their property names, such as Su_ref_alb, are what
    /// the launcher's JSON output shows.
    /// </summary>
    record Albaran(string Empgrupo_cod, string Emp_cod, string Ggalbtip_cod, int N_albaran, string Su_ref_alb, string Rsocial_cod,
        string Rsocial_nom, int Ggclipr_cod, string Ggclipr_nom, DateOnly F_alb, string Ggestado_cod, string Ggestado_des, string Usrnom_cre,
        string Usrnom_nom, DateOnly Fecha_mod);

    record AlbaranFactura(string Ggalbtip_cod, int N_albaran, DateOnly F_albaran, string Su_ref_alb);

    record Clasificacion(string Ggclatip_cod, string Ggclatip_des, string Ggclasif_cod, string Ggclasif_des, string Valor, int Ggclipr_cod,
        string Ggclipr_nom);

    record Proveedor(int Ggclipr_cod, string Ggclipr_nom, string Rsocial_cod, string Rsocial_nom, string Dir, string Cod_postal,
        string Poblac_nom, string Provi_nom, string Pais_nom);

    /// <summary>
    /// Correcto is the only nullable member; the other three form the entry key used by the
    /// entry-line methods.
    /// </summary>
    record Asiento(string Cfejer_cod, string Cfatodiari_cod, int Cfatocab_refer, string? Correcto);

    /// <summary>
    /// Cfatocab_refer, Cfatolin_linea and Ggclipr_cod are nullable, while the accounting codes next
    /// to them are non-nullable strings.
    /// </summary>
    record Factura(string Factutipo_cod, int N_factura, DateOnly F_factura, string S_factura, string Rsocial_cod, string Rsocial_nom,
        string Cfivaclase_cod, string Cfivaclase_des, decimal I_monext, decimal I_pdtmonext, string Monedas_cod, decimal I_monemp,
        decimal I_pdtmonemp, string Histor_sn, string Cfcta_cod, string Cfcta_nom, string Contabilizada, string Cfejerc_cod,
        string Cfatodiari_cod, int? Cfatocab_refer, int? Cfatolin_linea, int? Ggclipr_cod, string Ggclipr_nom, DateOnly Fecha_mod);

    record Pedido(string Empgrupo_cod, string Emp_cod, string Ggpedtip_cod, int N_pedido, string Su_ref_ped, string Rsocial_cod,
        string Rsocial_nom, int Ggclipr_cod, string Ggclipr_nom, DateOnly F_ped, string Ggestado_cod, string Ggestado_des, string Usrnom_cre,
        string Usrnom_nom, DateOnly Fecha_mod);

    record PedidoAlbaran(string Empgrupo_cod, string Emp_cod, string Ggpedtip_cod, int N_pedido, DateOnly F_ped, int Ggclipr_cod,
        string Ggclipr_nom);

    /// <summary>
    /// Same shape as IRepositorioDeCuentas.Empresa, but it is a distinct nested type, so the two
    /// are not interchangeable.
    /// </summary>
    record Empresa(string Empgrupo_cod, string Emp_cod, string Cif);

    /// <summary>
    /// N_factura is non-nullable, so a value must be supplied even when Factutipo_cod is null.
    /// </summary>
    record FacturaNueva(string? Correcto, string? Factutipo_cod, int N_factura);

    /// <summary>
    /// F_baja is the only nullable member.
    /// </summary>
    record CuentaContable(string Cfcta_cod, string Cfcta_nom, string Rsocial_cod, string Rsocial_nom, string Cfivalibro_cod,
        string Cfivalibro_des, string Cfivaclase_cod, string Cfivaclase_des, Aptesdir Aptesdir_sn, int Nivel_cta, string Contrapartida,
        string Contrapartida_nom, DateOnly? F_baja, string Monedas_cod, string Rec_caja_sn);

    record ImpuestoCuenta(string Cfivatimpu_cod, string Cfivatimpu_des, string Cfivatip_cod, string Cfivatip_des);

    /// <summary>
    /// Company-currency amounts are required, while I_basmonext and I_ivamonext are nullable.
    /// </summary>
    record ImpuestoFactura(string Empgrupo_cod, string Emp_cod, string Cfivatimpu_cod, string Cfivatimpu_des, string Cfivatip_cod,
        string Cfivatip_des, decimal I_basmonemp, decimal Pj_iva, decimal I_ivamonemp, decimal? I_basmonext, decimal? I_ivamonext,
        string Tipo_n_exenta_sii);

    enum VerificacionProveedor { Ok, No_existe, No_de_proveedor }

    enum VerificacionAlbaran { Ok, No_existe, Hay_mas_de_uno, Albaranado_y_no_ok }

    enum VerificacionPedido { Ok, No_existe, Hay_mas_de_uno, Pedido_finalizado }

    /// <summary>
    /// Shared by the three Imp checks, VerificaIso, VerificaCreaFacturaGv and
    /// VerificaRsocialConGgclipr.
    /// </summary>
    enum VerificacionDocumento { Ok, No_existe, Hay_mas_de_una }

    enum VerificacionFacturas { Ok, No_existe, Hay_mas_de_una, Ya_contabilizada }

    /// <summary>
    /// Equal numbers mean different things across these enums: 1 is No_Existe here but Incorrecto
    /// in VerificacionGen, so compare by member, not by number.
    /// </summary>
    enum VerificacionCfcta { Ok, No_Existe, Tipo_incorrecto, Hay_mas_de_una }

    enum VerificacionGen { Ok, Incorrecto }

    /// <summary>
    /// NoExiste comes last here, so its number is 2 rather than 1 as in the other enums.
    /// </summary>
    enum VerificacionFechaAsiento { Ok, Cerrado, NoExiste }

    enum VerificacionS_Factura { Ok, S_Factura_existe }
}
