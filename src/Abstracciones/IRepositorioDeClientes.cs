using Dalrazo.Filtros;
using Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Clientes;

namespace Dalrazo.GesDoc.Api.Repositorios.Abstracciones;

/// <summary>
/// Repositorio del lado de ventas (clientes) sobre los procedimientos del ERP Dalrazo.
/// </summary>
public interface IRepositorioDeClientes
{
    IEnumerable<Albaran> AlbaranesDameLista(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_alb, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<Albaran> AlbaranesDameLista(string p_empgrupo_cod, string p_emp_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<AlbaranFactura> AlbaranesFactura(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<CuentaContable> ClienteCuentasContablesLista(string p_rsocial_emp, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    CuentaContable ClientesCuentasContablesFicha(string p_rsocial_emp, string p_cfcta_cod);
    Cliente ClienteDameFicha(string p_rsocial_emp, string p_rsocial_cod);
    IEnumerable<Cliente> DameListaCliente(string p_rsocial_emp, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    Asiento FacturaContabiliza(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura);
    IEnumerable<Factura> FacturasDameLista(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<Factura> FacturasTodoDameLista(string p_rsocial_emp, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<ImpuestoFactura> ImpuestosFacturas(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<PedidoAlbaran> PedidosAlbaran(string p_empgrupo_cod, string p_emp_cod, string p_ggalbtip_cod, int p_n_albaran, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<Pedido> PedidosDameLista(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_ped, decimal? p_importePedido, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    IEnumerable<Pedido> PedidosDameLista(string p_empgrupo_cod, string p_emp_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    Empresa RsocialEmpresa(string p_rsocial_emp);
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
    FacturaNueva CreaFacturaFinanciero(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_s_factura, DateOnly p_f_factura, decimal p_i_monext, decimal? p_i_monemp, string p_Moneda_fac, string p_Url_factura, string p_Cfcta_prov);
    IEnumerable<ImpuestoCuenta> ImpuestosCuenta(string p_rsocial_emp, string p_cfcta_cod, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos);
    VerificacionGen VerificaCfivaTimpu(string p_cfivatimpu_cod);
    VerificacionGen VerificaCfivatip(string p_cfivatip_cod);
    VerificacionGen VerificaPlantilla(string p_empgrupo_cod, string p_emp_cod, string p_plantilla);
    void CrearImpu(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_cfivatimpu_cod, string p_cfivatip_cod, decimal p_i_ibasmonext, decimal p_i_basmonemp, decimal? p_pj_iva, decimal p_i_ivamonext, decimal p_i_ivamonemp);
    Asiento AsientoFacturaCf(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_plantilla, string p_cfatodiari, DateOnly? p_f_asiento);
    string FinalizaAsientoCf(string p_empgrupo_cod, string p_emp_cod, string p_cfejer_cod, string p_cfatodiari_cod, int p_refer);
    VerificacionCfcta VerificaCfcta(string p_empgrupo_cod, string p_emp_cod, string p_cfcta_cod);
    void LineasAsientoFacturaCf(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_cfejer_cod, string p_cfatodiari_cod, int p_refer, string p_cfcta_cod, decimal p_importe, string p_concepto);
    VerificacionCfcta VerificaRsociaCfcta(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod);
    VerificacionFechaAsiento VefificaFechaAsiento(string p_empgrupo_cod, string p_emp_cod, string p_cfatoriari_cod, DateOnly p_f_asiento);
    VerificacionGen VerificaDiario(string p_cfatodiari_cod);
    VerificacionS_Factura VerificaSFactura(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_cfcta_cod, DateOnly p_f_factura, string p_s_factura);

    record Albaran(string Albaran_section1, string Albaran_section2, string Albaran_section4, int Albaran_section5, string Albaran_section6,
        string Albaran_section10, string Albaran_section6A, int Albaran_section11, string Albaran_section11A, DateOnly Albaran_section40,
        string Albaran_section29, string Albaran_section29A, string Albaran_section50, string Albaran_section50A, DateOnly Albaran_section80);

    record AlbaranFactura(string AlbaranFactura_section15, int AlbaranFactura_section5, DateOnly AlbaranFactura_section40, string AlbaranFactura_section6);

    record CuentaContable(string CuentaContable_section75, string CuentaContable_section75A, string CuentaContable_section10,
        string CuentaContable_section10A, string CuentaContable_section52, string CuentaContable_section52A, string CuentaContable_section53,
        string CuentaContable_section53A, IClientesCuentasDameLista.Cuentas.Aptesdir CuentaContable_section76, int CuentaContable_section77,
        string CuentaContable_section78, string CuentaContable_section78A, DateOnly CuentaContable_section79, string CuentaContable_section7,
        string CuentaContable_section78B);

    record Cliente(int Ggclipr_cod, string Ggclipr_nom, string Rsocial_cod, string Rsocial_nom, string Dir, string Cod_postal,
        string Poblac_nom, string Provi_nom, string Pais_nom);

    record Asiento(string Cfejer_cod, string Cfatodiari_cod, int Cfatocab_refer, string Correcto);

    record Factura(string Factura_section15, int Factura_section16, DateOnly Factura_section17, string Factura_section18, string Factura_section10,
        string Factura_section10A, string Factura_section53, string Factura_section53A, decimal Factura_section19, decimal Factura_section20,
        string Factura_section7, decimal Factura_section25, decimal Factura_section26, string Factura_section23, string Factura_section75,
        string Factura_section75A, string Factura_section51, string Factura_section51A, string Factura_section51B, int? Factura_section51C,
        int? Factura_section51D, int? Factura_section11, string Factura_section11A, DateOnly Factura_section80);

    record ImpuestoFactura(string ImpuestoFactura_section1, string ImpuestoFactura_section2, string ImpuestoFactura_section56,
        string ImpuestoFactura_section56A, string ImpuestoFactura_section54, string ImpuestoFactura_section54A, decimal ImpuestoFactura_section57,
        decimal ImpuestoFactura_section58, decimal ImpuestoFactura_section59, decimal? ImpuestoFactura_section60, decimal? ImpuestoFactura_section61,
        string ImpuestoFactura_section62, string ImpuestoFactura_section63);

    record PedidoAlbaran(string PedidoAlbaran_section1, string PedidoAlbaran_section2, string PedidoAlbaran_section64, int PedidoAlbaran_section5,
        DateOnly PedidoAlbaran_section39, int PedidoAlbaran_section11, string PedidoAlbaran_section11A);

    record Pedido(string Pedido_section1, string Pedido_section2, string Pedido_section13, int Pedido_section5, string Pedido_section6,
        string Pedido_section9, string Pedido_section9A, int Pedido_section11, string Pedido_section11A, DateOnly Pedido_section39,
        string Pedido_section29, string Pedido_section29A, string Pedido_section50, string Pedido_section50A, DateOnly Pedido_section80);

    record Empresa(string Empgrupo_cod, string Emp_cod, string Cif);

    record Clasificacion(string Clasificacion_section12, string Clasificacion_section12A, string Clasificacion_section13,
        string Clasificacion_section13A, string Clasificacion_section14, int Clasificacion_section11, string Clasificacion_section11A);

    record FacturaNueva(string Correcto, string Factutipo_cod, int N_factura);

    record ImpuestoCuenta(string ImpuestoCuenta_section56, string ImpuestoCuenta_section56A, string ImpuestoCuenta_section54, string ImpuestoCuenta_section54A);

    enum VerificacionDocumento
    {
        ALBARAN_NO_EXISTE, ALBARAN_YA_IMPORTADO, ALBARAN_VALIDO, FACTURA_NO_EXISTE, FACTURA_YA_IMPORTADO, FACTURA_VALIDO,
        PEDIDO_NO_EXISTE, PEDIDO_YA_IMPORTADO, PEDIDO_VALIDO, MONEDA_NO_EXISTE, MONEDA_VALIDA
    }

    enum VerificacionAlbaran { ALBARAN_NO_EXISTE, ALBARAN_YA_IMPORTADO, ALBARAN_VALIDO_SENSE_CANVIS, ALBARAN_VALIDO_AMB_CANVIS }

    enum VerificacionPedido { PEDIDO_NO_EXISTE, PEDIDO_YA_IMPORTADO, PEDIDO_YA_EXISTE_SENSE_CANVIS, PEDIDO_YA_EXISTE_AMB_CANVIS }

    enum VerificacionFacturas { FACTURA_NO_EXISTE, FACTURA_YA_CONTABILIZADA, FACTURA_YA_IMPORTADA, FACTURA_VALIDO }

    enum VerificacionCliente { CLIENTE_NO_EXISTE, CLIENTE_YA_EXISTE, CLIENTE_BORRADO }

    enum VerificacionGen
    {
        RSOCIAL_CON_CTA_ERROR, RSOCIAL_CON_CTA_VALIDO, CFIVATIMPU_NO_EXISTE, CFIVATIMPU_VALIDO, CFIVATIP_NO_EXISTE, CFIVATIP_VALIDO,
        PLANTILLA_NO_EXISTE, PLANTILLA_VALIDO, DIARIO_NO_EXISTE, DIARIO_VALIDO
    }

    enum VerificacionCfcta
    {
        CFCTA_NO_EXISTE, CFCTA_VALIDO, CFCTA_BORRADA, CFCTA_NO_ES_HOJA, CFCTA_NO_TE_CREADO_CTA_PROV_CLIENTE,
        CFCTA_NO_TE_ASIGNADA_CTA_PROV_CLIENTE, CFCTA_YA_TE_ASIGNADO_CTA_PROV_CLIENTE, CFCTA_ENCONTRADA_COMO_CLIENTE
    }

    enum VerificacionFechaAsiento { DIARIO_ERRÓNEO, DIARIO_CON_FECHA_CERRADO, DIARIO_CORRECTO }

    enum VerificacionS_Factura { FACTURA_DELP_EXISTE, FACTURA_DELP_NO_EXISTE }
}
