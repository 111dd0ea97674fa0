/*
 * Declares the contract for reading and changing the customer side of the ERP: lists and records
 * of albaranes, pedidos, facturas, clients, accounts and classifications, checks that each answer
 * with an enum member, and the steps that create a financial invoice, its tax lines and its
 * accounting entry. Every list method ends with the same filter, ordering and paging parameters.
 * Invoices are keyed by group, company, factutipo_cod and n_factura throughout. The records
 * returned by the creating calls carry the keys that later calls take: FacturaNueva gives the
 * invoice key, and Asiento gives the exercise, journal and reference of an entry.
 */
using Dalrazo.Filtros;
using Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Clientes;

namespace Dalrazo.GesDoc.Api.Repositorios.Abstracciones;

/// <summary>
/// Repositorio del lado de ventas (clientes) sobre los procedimientos del ERP Dalrazo.
/// </summary>
public interface IRepositorioDeClientes
{
    /// <summary>
    /// The two AlbaranesDameLista overloads differ only in that this one also narrows by
    /// third-party code and by the albaran's own reference. Both end with the Condicion, Ordenacion
    /// and nullable page and element count that every list method here shares.
    /// </summary>
    IEnumerable<Albaran> AlbaranesDameLista(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_alb, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<Albaran> AlbaranesDameLista(string p_empgrupo_cod, string p_emp_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    /// <summary>
    /// AlbaranesFactura and ImpuestosFacturas read the rows that belong to one invoice. They use
    /// the same four-part invoice key that the verification, accounting, deletion and tax-line
    /// methods below take.
    /// </summary>
    IEnumerable<AlbaranFactura> AlbaranesFactura(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    /// <summary>
    /// Methods keyed by a single p_rsocial_emp string take the place of the group and company pair.
    /// RsocialEmpresa returns an Empresa whose Empgrupo_cod and Emp_cod are that pair, which lets a
    /// caller move from one style of key to the other.
    /// </summary>
    IEnumerable<CuentaContable> ClienteCuentasContablesLista(string p_rsocial_emp, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    CuentaContable ClientesCuentasContablesFicha(string p_rsocial_emp, string p_cfcta_cod);
    Cliente ClienteDameFicha(string p_rsocial_emp, string p_rsocial_cod);
    IEnumerable<Cliente> DameListaCliente(string p_rsocial_emp, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    Asiento FacturaContabiliza(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura);
    IEnumerable<Factura> FacturasDameLista(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<Factura> FacturasTodoDameLista(string p_rsocial_emp, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<ImpuestoFactura> ImpuestosFacturas(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    /// <summary>
    /// Pedidos are found here through the albaran they belong to, keyed by albaran type and number,
    /// not by invoice.
    /// </summary>
    IEnumerable<PedidoAlbaran> PedidosAlbaran(string p_empgrupo_cod, string p_emp_cod, string p_ggalbtip_cod, int p_n_albaran, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    /// <summary>
    /// This overload also narrows by third party, the pedido's own reference and an amount. The
    /// amount is nullable, so a caller can leave it out.
    /// </summary>
    IEnumerable<Pedido> PedidosDameLista(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_ped, decimal? p_importePedido, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<Pedido> PedidosDameLista(string p_empgrupo_cod, string p_emp_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    Empresa RsocialEmpresa(string p_rsocial_emp);
    /// <summary>
    /// VerificacionDocumento is shared by the albaran, invoice, pedido and ISO checks. A caller
    /// must therefore compare the result only with the members for its own kind of document.
    /// </summary>
    VerificacionDocumento VerifAlbaranImp(string p_empgrupo_cod, string p_emp_cod, string p_ggalbtip_cod, int p_n_albaran, string p_rsocial_cod);
    VerificacionDocumento VerifFacturaImp(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_rsocial_cod);
    VerificacionAlbaran VerificaAlbaran(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_alb, decimal? p_importe_albaran);
    VerificacionFacturas VerificaFacturaContabiliza(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura);
    VerificacionCliente VerificaCliente(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod);
    VerificacionPedido VerificaPedido(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_ped, decimal? p_importe_pedido);
    VerificacionDocumento VerifPedidoImp(string p_empgrupo_cod, string p_emp_cod, string p_ggpedtip_cod, int p_n_pedido, string p_rsocial_cod);
    void FacturaContabilizaBorra(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura);
    void FacturaBorra(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura);
    IEnumerable<Clasificacion> ClasificacionDameLista(string p_rsocial_emp, string p_rsocial_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    VerificacionDocumento VerificaIso(string p_iso_cod);
    string MonedaDalrazo(string p_iso_cod);
    VerificacionGen VerificaRsocialConCfcta(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_cfcta_cod);
    /// <summary>
    /// The FacturaNueva result holds Correcto together with the Factutipo_cod and N_factura that
    /// form the invoice key later passed to CrearImpu and AsientoFacturaCf. p_i_monemp is nullable,
    /// while p_i_monext is required.
    /// </summary>
    FacturaNueva CreaFacturaFinanciero(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_s_factura, DateOnly p_f_factura, decimal p_i_monext, decimal? p_i_monemp, string p_Moneda_fac, string p_Url_factura, string p_Cfcta_prov);
    IEnumerable<ImpuestoCuenta> ImpuestosCuenta(string p_rsocial_emp, string p_cfcta_cod, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    VerificacionGen VerificaCfivaTimpu(string p_cfivatimpu_cod);
    VerificacionGen VerificaCfivatip(string p_cfivatip_cod);
    VerificacionGen VerificaPlantilla(string p_empgrupo_cod, string p_emp_cod, string p_plantilla);
    void CrearImpu(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_cfivatimpu_cod, string p_cfivatip_cod, decimal p_i_ibasmonext, decimal p_i_basmonemp, decimal? p_pj_iva, decimal p_i_ivamonext, decimal p_i_ivamonemp);
    /// <summary>
    /// The Asiento result holds Cfejer_cod, Cfatodiari_cod and Cfatocab_refer. These are the three
    /// values that LineasAsientoFacturaCf and FinalizaAsientoCf take as p_cfejer_cod,
    /// p_cfatodiari_cod and p_refer, so an entry is created first and then receives its lines.
    /// p_f_asiento is nullable, so a caller can leave the date out.
    /// </summary>
    Asiento AsientoFacturaCf(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_plantilla, string p_cfatodiari, DateOnly? p_f_asiento);
    string FinalizaAsientoCf(string p_empgrupo_cod, string p_emp_cod, string p_cfejer_cod, string p_cfatodiari_cod, int p_refer);
    VerificacionCfcta VerificaCfcta(string p_empgrupo_cod, string p_emp_cod, string p_cfcta_cod);
    void LineasAsientoFacturaCf(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_cfejer_cod, string p_cfatodiari_cod, int p_refer, string p_cfcta_cod, decimal p_importe, string p_concepto);
    VerificacionCfcta VerificaRsociaCfcta(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod);
    /// <summary>
    /// Checks a journal against a date for an entry. The result tells an unknown journal apart from
    /// one closed at that date.
    /// </summary>
    VerificacionFechaAsiento VefificaFechaAsiento(string p_empgrupo_cod, string p_emp_cod, string p_cfatoriari_cod, DateOnly p_f_asiento);
    VerificacionGen VerificaDiario(string p_cfatodiari_cod);
    VerificacionS_Factura VerificaSFactura(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_cfcta_cod, DateOnly p_f_factura, string p_s_factura);

    record Albaran(string Empgrupo_cod, string Emp_cod, string Ggalbtip_cod, int N_albaran, string Su_ref_alb,
        string Rsocial_cod, string Rsocial_nom, int Ggclipr_cod, string Ggclipr_nom, DateOnly F_alb,
        string Ggestado_cod, string Ggestado_des, string Usrnom_cre, string Usrnom_nom, DateOnly Fecha_mod);

    record AlbaranFactura(string Ggalbtip_cod, int N_albaran, DateOnly F_albaran, string Su_ref_alb);

    /// <summary>
    /// Aptesdir_sn is typed with the S/N enum nested in IClientesCuentasDameLista. Its text value
    /// must therefore match a member name, while Rec_caja_sn stays a plain string.
    /// </summary>
    record CuentaContable(string Cfcta_cod, string Cfcta_nom, string Rsocial_cod,
        string Rsocial_nom, string Cfivalibro_cod, string Cfivalibro_des, string Cfivaclase_cod,
        string Cfivaclase_des, IClientesCuentasDameLista.Cuentas.Aptesdir Aptesdir_sn, int Nivel_cta,
        string Contrapartida, string Contrapartida_nom, DateOnly F_baja, string Monedas_cod,
        string Rec_caja_sn);

    record Cliente(int Ggclipr_cod, string Ggclipr_nom, string Rsocial_cod, string Rsocial_nom, string Dir, string Cod_postal,
        string Poblac_nom, string Provi_nom, string Pais_nom);

    record Asiento(string Cfejer_cod, string Cfatodiari_cod, int Cfatocab_refer, string Correcto);

    /// <summary>
    /// Cfatocab_refer, Cfatolin_linea and Ggclipr_cod are nullable, so an invoice row without an
    /// accounting entry line or a client code still maps. The other numbers and dates are not
    /// nullable.
    /// </summary>
    record Factura(string Factutipo_cod, int N_factura, DateOnly F_factura, string S_factura, string Rsocial_cod,
        string Rsocial_nom, string Cfivaclase_cod, string Cfivaclase_des, decimal I_monext, decimal I_pdtmonext,
        string Monedas_cod, decimal I_monemp, decimal I_pdtmonemp, string Histor_sn, string Cfcta_cod,
        string Cfcta_nom, string Contabilizada, string Cfejerc_cod, string Cfatodiari_cod, int? Cfatocab_refer,
        int? Cfatolin_linea, int? Ggclipr_cod, string Ggclipr_nom, DateOnly Fecha_mod);

    /// <summary>
    /// Only the I_basmonext and I_ivamonext amounts are nullable. I_basmonemp, Pj_iva and
    /// I_ivamonemp must always be present for a row to map.
    /// </summary>
    record ImpuestoFactura(string Empgrupo_cod, string Emp_cod, string Cfivatimpu_cod,
        string Cfivatimpu_des, string Cfivatip_cod, string Cfivatip_des, decimal I_basmonemp,
        decimal Pj_iva, decimal I_ivamonemp, decimal? I_basmonext, decimal? I_ivamonext,
        string Causa_e_sii, string Tipo_n_exenta_sii);

    record PedidoAlbaran(string Empgrupo_cod, string Emp_cod, string Ggpedtip_cod, int N_pedido,
        DateOnly F_ped, int Ggclipr_cod, string Ggclipr_nom);

    record Pedido(string Empgrupo_cod, string Emp_cod, string Ggpedtip_cod, int N_pedido, string Su_ref_ped,
        string Rsocial_cod, string Rsocial_nom, int Ggclipr_cod, string Ggclipr_nom, DateOnly F_ped,
        string Ggestado_cod, string Ggestado_des, string Usrnom_cre, string Usrnom_nom, DateOnly Fecha_mod);

    record Empresa(string Empgrupo_cod, string Emp_cod, string Cif);

    record Clasificacion(string Ggclatip_cod, string Ggclatip_des, string Ggclasif_cod,
        string Ggclasif_des, string Valor, int Ggclipr_cod, string Ggclipr_nom);

    record FacturaNueva(string Correcto, string Factutipo_cod, int N_factura);

    record ImpuestoCuenta(string ImpuestoCuenta_section56, string ImpuestoCuenta_section56A, string ImpuestoCuenta_section54, string ImpuestoCuenta_section54A);

    /// <summary>
    /// Members of these enums take implicit values from 0 upward in declaration order. Inserting or
    /// reordering a member changes the numeric value of every member after it wherever such a value
    /// is converted or stored.
    /// </summary>
    enum VerificacionDocumento
    {
        ALBARAN_NO_EXISTE, ALBARAN_YA_IMPORTADO, ALBARAN_VALIDO, FACTURA_NO_EXISTE, FACTURA_YA_IMPORTADO, FACTURA_VALIDO,
        PEDIDO_NO_EXISTE, PEDIDO_YA_IMPORTADO, PEDIDO_VALIDO, MONEDA_NO_EXISTE, MONEDA_VALIDA
    }

    /// <summary>
    /// Unlike VerificacionDocumento, this result has two valid outcomes,
    /// ALBARAN_VALIDO_SENSE_CANVIS and ALBARAN_VALIDO_AMB_CANVIS, and a caller must handle both.
    /// </summary>
    enum VerificacionAlbaran { ALBARAN_NO_EXISTE, ALBARAN_YA_IMPORTADO, ALBARAN_VALIDO_SENSE_CANVIS, ALBARAN_VALIDO_AMB_CANVIS }

    enum VerificacionPedido { PEDIDO_NO_EXISTE, PEDIDO_YA_IMPORTADO, PEDIDO_YA_EXISTE_SENSE_CANVIS, PEDIDO_YA_EXISTE_AMB_CANVIS }

    enum VerificacionFacturas { FACTURA_NO_EXISTE, FACTURA_YA_CONTABILIZADA, FACTURA_YA_IMPORTADA, FACTURA_VALIDO }

    enum VerificacionCliente { CLIENTE_NO_EXISTE, CLIENTE_YA_EXISTE, CLIENTE_BORRADO }

    /// <summary>
    /// VerificacionGen mixes the outcomes of VerificaRsocialConCfcta, VerificaCfivaTimpu,
    /// VerificaCfivatip, VerificaPlantilla and VerificaDiario. Each of these methods has its own
    /// pair of members.
    /// </summary>
    enum VerificacionGen
    {
        RSOCIAL_CON_CTA_ERROR, RSOCIAL_CON_CTA_VALIDO, CFIVATIMPU_NO_EXISTE, CFIVATIMPU_VALIDO, CFIVATIP_NO_EXISTE, CFIVATIP_VALIDO,
        PLANTILLA_NO_EXISTE, PLANTILLA_VALIDO, DIARIO_NO_EXISTE, DIARIO_VALIDO
    }

    /// <summary>
    /// CFCTA_VALIDO is one of eight outcomes. Code that checks an account should treat any other
    /// member as a refusal and not test for particular errors only.
    /// </summary>
    enum VerificacionCfcta
    {
        CFCTA_NO_EXISTE, CFCTA_VALIDO, CFCTA_BORRADA, CFCTA_NO_ES_HOJA, CFCTA_NO_TE_CREADO_CTA_PROV_CLIENTE,
        CFCTA_NO_TE_ASIGNADA_CTA_PROV_CLIENTE, CFCTA_YA_TE_ASIGNADO_CTA_PROV_CLIENTE, CFCTA_ENCONTRADA_COMO_CLIENTE
    }

    /// <summary>
    /// DIARIO_ERRÓNEO is a valid C# identifier with an accented letter. Code that maps member names
    /// to text must keep that character.
    /// </summary>
    enum VerificacionFechaAsiento { DIARIO_ERRÓNEO, DIARIO_CON_FECHA_CERRADO, DIARIO_CORRECTO }

    /// <summary>
    /// Result of VerificaSFactura, which is given the third party, account, date and s_factura of
    /// an invoice.
    /// </summary>
    enum VerificacionS_Factura { FACTURA_DELP_EXISTE, FACTURA_DELP_NO_EXISTE }
}
