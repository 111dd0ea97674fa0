/*
 * Implements the supplier repository as a thin adapter over two database packages: every method
 * passes the unit of work's current transaction and its own arguments to one package routine, then
 * reshapes the answer. List methods turn filter, order and paging arguments into options with
 * LlamadasDalrazo.OpcionesListado, map each row into an interface record and materialize the array
 * before returning. The two single-record lookups reuse their lists with a quoted filter and a
 * one-element page. Verification methods translate integer status codes into enum values and throw
 * NotSupportedException on any code they do not map. Methods taking p_rsocial_emp first resolve it
 * through RsocialEmpresa, and an invoice entry is built by AsientoFacturaCf, whose Asiento carries
 * the exercise, diary and reference that LineasAsientoFacturaCf and FinalizaAsientoCf take.
 */
namespace Dalrazo.GesDoc.Api.Repositorios.ProcesosDalrazo;

using System.Data;
using Dalrazo.Bd;
using Dalrazo.Bd.Comun;
using static Dalrazo.Bd.Enlace_gestion_docum_pkg;
using static Dalrazo.Bd.Enlace_gestion_docum_verif_pkg;
using Dalrazo.Bd.ModelosComun;
using Dalrazo.Bd.Servicios;
using Dalrazo.CasosDeUso.Atributos;
using Dalrazo.Filtros;
using Dalrazo.GesDoc.Api.Repositorios.Abstracciones;
using Dalrazo.Idiomas.Modelos;
using Dalrazo.Utilidades;
using Microsoft.Extensions.DependencyInjection;
using static Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Proveedores.IFacturasCompraCrea;
using static Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Proveedores.IProveedoresCuentasDameLista.Cuentas;

/// <summary>
/// The Repositorio attribute names IRepositorioDeProveedores and ServiceLifetime.Scoped, so the
/// unit of work and request language injected through the primary constructor belong to one scope.
/// </summary>
[Repositorio(typeof(IRepositorioDeProveedores), ServiceLifetime.Scoped)]
public class RepositorioDeProveedores(IUnidadDeTrabajo p_unidadDeTrabajo, IdiomaDePeticion idioma) :
    IRepositorioDeProveedores
{
    /// <summary>
    /// Only its Transaccion is read in this class; it is protected, so subclasses can reach the
    /// same unit of work.
    /// </summary>
    protected readonly IUnidadDeTrabajo unidadDeTrabajo = p_unidadDeTrabajo;
    /// <summary>
    /// Its CultureInfo.Name, a culture name such as "es-ES", is passed to the delete, create,
    /// posting and tax routines; the list and verification calls do not receive it.
    /// </summary>
    private readonly IdiomaDePeticion idioma = idioma;
    /// <summary>
    /// Read again on every access rather than cached, so each package call uses whichever
    /// transaction the unit of work holds at that moment; the type allows null and the value is
    /// handed on as is.
    /// </summary>
    private IDbTransaction? Transaccion => unidadDeTrabajo.Transaccion;

    public IEnumerable<IRepositorioDeProveedores.Albaran> AlbaranesDameLista
        (string p_empgrupo_cod, string p_emp_cod, string? p_rsocial_cod, string? p_su_ref_alb,
        Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        // Folds condition, ordering, page and page size into one options value, the same
        // conversion every list method here uses before calling its routine.
        var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
        // p_rsocial_cod and p_su_ref_alb are nullable and passed straight through;
        // AlbaranesTodosDameLista calls this routine with both null. The !.Value reads on
        // N_ALBARAN, GGCLIPR_COD and F_ALB throw InvalidOperationException when a row holds null
        // there, and DateOnly.Parse reads FECHA_MOD with the current culture, throwing
        // FormatException on text it cannot parse. ToArray runs the projection inside this method,
        // so those errors surface here rather than in the caller.
        return Enlace_gestion_docum_pkg
            .DAME_LISTADO_ALBARANES(Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_rsocial_cod, p_su_ref_alb, opciones)
            .Select(p =>
                new IRepositorioDeProveedores.Albaran(p.EMPGRUPO_COD, p.EMP_COD, p.GGALBTIP_COD, p.N_ALBARAN!.Value,
                    p.SU_REF_ALB, p.RSOCIAL_COD, p.RSOCIAL_NOM, p.GGCLIPR_COD!.Value, p.GGCLIPR_NOM,
                    DateOnly.FromDateTime(p.F_ALB!.Value), p.GGESTADO_COD, p.GGESTADO_DES,
                    p.USRNOM_CRE, p.USRNOM_NOM, DateOnly.Parse(p.FECHA_MOD)))
            .ToArray()!;
    }

    public IEnumerable<IRepositorioDeProveedores.Clasificacion> ClasificacionDameLista(string p_rsocial_emp,
        string p_rsocial_cod, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        // Built before the company lookup; the two steps are independent, so their order carries
        // no meaning.
        var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
        // Resolves the company reference into group and company codes, one extra package call per
        // listing.
        var emp = RsocialEmpresa(p_rsocial_emp);
        // Unlike the other list routines, the company code goes last, after the options, so keep
        // this argument order when editing the call.
        return Enlace_gestion_docum_pkg
            .DAME_LISTADO_CLASIF_CLIPRO(Transaccion, emp.Empgrupo_cod, "C", p_rsocial_cod, opciones, emp.Emp_cod)
            .Select(p =>
                new IRepositorioDeProveedores.Clasificacion(p.GGCLATIP_COD, p.GGCLATIP_DES, p.GGCLASIF_COD,
                    p.GGCLASIF_DES, p.VALOR, p.GGCLIPR_COD!.Value, p.GGCLIPR_NOM))
            .ToArray()!;
    }

    public IRepositorioDeProveedores.Proveedor? ProveedorDameFicha(string p_rsocial_emp, string p_rsocial_cod)
    {
        // The code is placed between single quotes in the filter text below, so a value containing
        // an apostrophe would end the quoted literal early; such codes are answered as not found
        // without any database call.
        if (p_rsocial_cod.Contains('\''))
            return null;
        // For example, a code B123 yields the filter text (rsocial_cod:'B123').
        var condicion = Condicion.Crea($"(rsocial_cod:'{p_rsocial_cod}')");
        // Asks for page 1 with one element, so SingleOrDefault returns null when nothing matches;
        // SingleOrDefault would throw if the listing ever returned two rows.
        return DameListaProveedores(p_rsocial_emp, condicion, null, 1, 1).SingleOrDefault();
    }

    public IEnumerable<IRepositorioDeProveedores.Proveedor> DameListaProveedores(string p_rsocial_emp,
        Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
        // Each call resolves the company again, including the one made through ProveedorDameFicha.
        var emp = RsocialEmpresa(p_rsocial_emp);
        // GGCLIPR_COD must be non-null or the row's !.Value throws; the address and name fields
        // pass through as they come.
        return Enlace_gestion_docum_pkg
            .DAME_LISTADO_CLIENTE_PROVEEDOR(Transaccion, emp.Empgrupo_cod, emp.Emp_cod, "C", opciones)
            .Select(p =>
                new IRepositorioDeProveedores.Proveedor(p.GGCLIPR_COD!.Value, p.GGCLIPR_NOM, p.RSOCIAL_COD,
                    p.RSOCIAL_NOM, p.DIR, p.COD_POSTAL, p.POBLAC_NOM, p.PROVI_NOM, p.PAIS_NOM))
            .ToArray()!;
    }

    public void FacturaBorra(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura)
    {
        // Runs in the current transaction and does not commit; the culture name goes with the
        // call.
        Enlace_gestion_docum_pkg.BORRA_FACTURA(Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_factutipo_cod,
            p_n_factura, idioma.CultureInfo.Name);
    }

    public IRepositorioDeProveedores.Asiento FacturaContabiliza(string p_empgrupo_cod, string p_emp_cod,
        string p_factutipo_cod, int p_n_factura)
    {
        // Posts the invoice and receives exercise, diary, entry reference and an error code as out
        // values.
        Dalrazo.Bd.Enlace_gestion_docum_pkg.CREA_ASIENTO_FACTURA(Transaccion, p_empgrupo_cod, p_emp_cod, "C",
            p_factutipo_cod, p_n_factura, idioma.CultureInfo.Name, out var cfejer_cod, out var cfatodiari_cod,
            out var cfatocab_refer, out var errorCod);
        // The entry reference must come back non-null, or .Value throws InvalidOperationException;
        // the error code is stored in the Asiento without being interpreted here.
        return new IRepositorioDeProveedores.Asiento(cfejer_cod, cfatodiari_cod, cfatocab_refer!.Value, errorCod);
    }

    public IEnumerable<IRepositorioDeProveedores.Factura> FacturasDameLista
        (string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, Condicion? p_condicion,
        Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        // Same options conversion as the other lists; here p_rsocial_cod is non-nullable, unlike
        // in AlbaranesDameLista.
        var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
        // The four amounts I_MONEXT, I_PDTMONEXT, I_MONEMP and I_PDTMONEMP, plus N_FACTURA and
        // F_FACTURA, use !.Value, so a null in any of them throws. The accounting columns from
        // CFEJERC_COD to CFATOLIN_LINEA and GGCLIPR_COD pass through without a forced value.
        return Enlace_gestion_docum_pkg
            .DAME_LISTADO_FACTURAS(Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_rsocial_cod, opciones)
            .Select(p =>
                new IRepositorioDeProveedores.Factura(p.FACTUTIPO_COD, p.N_FACTURA!.Value,
                    DateOnly.FromDateTime(p.F_FACTURA!.Value), p.S_FACTURA, p.RSOCIAL_COD, p.RSOCIAL_NOM,
                    p.CFIVACLASE_COD, p.CFIVACLASE_DES, p.I_MONEXT!.Value, p.I_PDTMONEXT!.Value, p.MONEDAS_COD,
                    p.I_MONEMP!.Value, p.I_PDTMONEMP!.Value, p.HISTOR_SN, p.CFCTA_COD, p.CFCTA_NOM, p.CONTABILIZADA,
                    p.CFEJERC_COD, p.CFATODIARI_COD, p.CFATOCAB_REFER, p.CFATOLIN_LINEA, p.GGCLIPR_COD, p.GGCLIPR_NOM,
                    DateOnly.Parse(p.FECHA_MOD)))
            .ToArray()!;
    }

    public IEnumerable<IRepositorioDeProveedores.Factura> FacturasTodosDameLista(string p_rsocial_emp,
        Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
        // Resolves the company from the reference instead of taking group and company codes
        // directly as FacturasDameLista does.
        var emp = RsocialEmpresa(p_rsocial_emp);
        // Uses the general invoice listing with no supplier argument; its row mapping repeats
        // FacturasDameLista's, so a change to the Factura constructor has to be made in both.
        return Enlace_gestion_docum_pkg
            .DAME_LISTADO_FACTURAS_GEN(Transaccion, emp.Empgrupo_cod, emp.Emp_cod, "C", opciones)
            .Select(p =>
                new IRepositorioDeProveedores.Factura(p.FACTUTIPO_COD, p.N_FACTURA!.Value,
                    DateOnly.FromDateTime(p.F_FACTURA!.Value), p.S_FACTURA, p.RSOCIAL_COD, p.RSOCIAL_NOM, 
                    p.CFIVACLASE_COD, p.CFIVACLASE_DES, p.I_MONEXT!.Value, p.I_PDTMONEXT!.Value, p.MONEDAS_COD, 
                    p.I_MONEMP!.Value, p.I_PDTMONEMP!.Value, p.HISTOR_SN, p.CFCTA_COD, p.CFCTA_NOM, p.CONTABILIZADA,
                    p.CFEJERC_COD, p.CFATODIARI_COD, p.CFATOCAB_REFER, p.CFATOLIN_LINEA, p.GGCLIPR_COD, p.GGCLIPR_NOM,
                    DateOnly.Parse(p.FECHA_MOD)))
            .ToArray()!;
    }

    public IEnumerable<IRepositorioDeProveedores.Pedido> PedidosDameLista(string p_empgrupo_cod, string p_emp_cod,
        string? p_rsocial_cod, string? p_su_ref_ped, decimal? p_importePedido, Condicion? p_condicion,
        Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        // Same options conversion as the other lists.
        var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
        // Same mapping as PedidosTodosDameLista; N_PEDIDO, GGCLIPR_COD and F_PED must be non-null,
        // and FECHA_MOD is parsed with the current culture.
        return Enlace_gestion_docum_pkg
            .DAME_LISTADO_PEDIDOS(Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_rsocial_cod, p_su_ref_ped, opciones)
            .Select(p =>
                new IRepositorioDeProveedores.Pedido(p.EMPGRUPO_COD, p.EMP_COD, p.GGPEDTIP_COD, p.N_PEDIDO!.Value,
                    p.SU_REF_PED, p.RSOCIAL_COD, p.RSOCIAL_NOM, p.GGCLIPR_COD!.Value, p.GGCLIPR_NOM,
                    DateOnly.FromDateTime(p.F_PED!.Value), p.GGESTADO_COD, p.GGESTADO_DES,
                    p.USRNOM_CRE, p.USRNOM_NOM, DateOnly.Parse(p.FECHA_MOD)))
            .ToArray()!;
    }

    public void FacturaContabilizaBorra(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod,
        int p_n_factura)
    {
        // Calls BORRA_ASIENTO_FACTURA for the invoice identified by group, company, type and
        // number, in the current transaction, with the culture name.
        Enlace_gestion_docum_pkg.BORRA_ASIENTO_FACTURA(Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_factutipo_cod,
            p_n_factura, idioma.CultureInfo.Name);
    }

    public IRepositorioDeProveedores.VerificacionProveedor VerificaProveedor(string p_empgrupo_cod,
        string p_emp_cod, string p_rsocial_cod)
    {
        // Returns an integer status that the switch below turns into the enum.
        var valor = Enlace_gestion_docum_verif_pkg
            .VERIF_GGCLIPR_RSOCIAL(Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_rsocial_cod);
        // Only 0, 2 and 3 are mapped; any other code, 1 included, throws NotSupportedException.
        // For example, 3 gives No_de_proveedor.
        return valor switch
        { 0 => IRepositorioDeProveedores.VerificacionProveedor.Ok, 2 => IRepositorioDeProveedores.VerificacionProveedor.No_existe,
            3 => IRepositorioDeProveedores.VerificacionProveedor.No_de_proveedor,
            _ => throw new NotSupportedException() };
    }

    public IRepositorioDeProveedores.Empresa RsocialEmpresa(string p_rsocial_emp)
    {
        // Group code, company code and cif arrive as out values and go into Empresa unchanged,
        // with no check for null.
        Dalrazo.Bd.Enlace_gestion_docum_pkg.DAME_GRUPO_EMP_CIF(Transaccion, p_rsocial_emp, out var empgrupo_cod,
            out var emp_cod, out var cif);
        return new IRepositorioDeProveedores.Empresa(empgrupo_cod, emp_cod, cif);
    }

    public IRepositorioDeProveedores.VerificacionAlbaran VerificaAlbaran(string p_empgrupo_cod, string p_emp_cod, 
        string p_rsocial_cod, string p_su_ref_alb, decimal? p_importe_albaran)
    {
        // The amount is nullable and passed as is alongside the supplier reference.
        var valor = Enlace_gestion_docum_verif_pkg
            .VERIF_GGALBCAB(Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_rsocial_cod, p_su_ref_alb, p_importe_albaran);
        // 3 maps to Albaranado_y_no_ok; any code outside 0 to 3 throws.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionAlbaran.Ok,
            1 => IRepositorioDeProveedores.VerificacionAlbaran.No_existe,
            2 => IRepositorioDeProveedores.VerificacionAlbaran.Hay_mas_de_uno,
            3 => IRepositorioDeProveedores.VerificacionAlbaran.Albaranado_y_no_ok,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionPedido VerificaPedido(string p_empgrupo_cod, string p_emp_cod, 
        string p_rsocial_cod, string p_su_ref_ped, decimal? p_importe_pedido)
    {
        // Same shape as VerificaAlbaran but against orders, with a nullable amount.
        var valor = Enlace_gestion_docum_verif_pkg
            .VERIF_GGPEDCAB(Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_rsocial_cod, p_su_ref_ped, p_importe_pedido);
        // Here 3 means Pedido_finalizado, not the delivery-note meaning used by VerificaAlbaran.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionPedido.Ok,
            1 => IRepositorioDeProveedores.VerificacionPedido.No_existe,
            2 => IRepositorioDeProveedores.VerificacionPedido.Hay_mas_de_uno,
            3 => IRepositorioDeProveedores.VerificacionPedido.Pedido_finalizado,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionDocumento VerifPedidoImp(string p_empgrupo_cod, string p_emp_cod, 
        string p_ggpedtip_cod, int p_n_pedido, string p_rsocial_cod)
    {
        // Checks by order type and number plus supplier rather than by supplier reference.
        var valor = Enlace_gestion_docum_verif_pkg
            .VERIF_EXISTE_GGPEDCAB(Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_ggpedtip_cod, p_n_pedido, p_rsocial_cod);
        // Only 0 to 2 are mapped; unlike VerificaPedido there is no code 3.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionDocumento.Ok,
            1 => IRepositorioDeProveedores.VerificacionDocumento.No_existe,
            2 => IRepositorioDeProveedores.VerificacionDocumento.Hay_mas_de_una,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionDocumento VerifAlbaranImp
        (string p_empgrupo_cod, string p_emp_cod, string p_ggalbtip_cod, int p_n_albaran, string p_rsocial_cod)
    {
        // Same check as VerifPedidoImp, applied to delivery notes by type and number.
        var valor = Enlace_gestion_docum_verif_pkg.VERIF_EXISTE_GGALBCAB(Transaccion, p_empgrupo_cod, p_emp_cod, 
            "C", p_ggalbtip_cod, p_n_albaran, p_rsocial_cod);
        // Codes 0 to 2 map to the shared VerificacionDocumento enum; anything else throws.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionDocumento.Ok,
            1 => IRepositorioDeProveedores.VerificacionDocumento.No_existe,
            2 => IRepositorioDeProveedores.VerificacionDocumento.Hay_mas_de_una,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionDocumento VerifFacturaImp
        (string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_rsocial_cod)
    {
        // Calls the same VERIF_EXISTE_FACTURA routine as VerificaFactura; the two methods differ
        // only in which enum they return.
        var valor = Enlace_gestion_docum_verif_pkg.VERIF_EXISTE_FACTURA(Transaccion, p_empgrupo_cod, p_emp_cod, 
            "C", p_factutipo_cod, p_n_factura, p_rsocial_cod);
        // Same 0 to 2 mapping as the other existence checks.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionDocumento.Ok,
            1 => IRepositorioDeProveedores.VerificacionDocumento.No_existe,
            2 => IRepositorioDeProveedores.VerificacionDocumento.Hay_mas_de_una,
            _ => throw new NotSupportedException()
        };
    }

    public string? MonedaDalrazo(string? p_iso_cod)
    {
        // Returns the routine's string as is; a null ISO code is passed through to the routine
        // unchanged.
        return Enlace_gestion_docum_pkg.DAME_MONEDA_ISO_COD(Transaccion, p_iso_cod);
    }

    public IRepositorioDeProveedores.VerificacionDocumento VerificaIso(string? p_iso_cod)
    {
        var valor = Enlace_gestion_docum_verif_pkg.VERIF_MONEDA_ISO_COD(Transaccion, p_iso_cod);
        // Only 0 and 1 are mapped, so a code of 2 or more throws NotSupportedException.
        return valor switch
        { 0 => IRepositorioDeProveedores.VerificacionDocumento.Ok,
            1 => IRepositorioDeProveedores.VerificacionDocumento.No_existe,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionFacturas VerificaFactura(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, 
        int p_n_factura, string p_rsocial_cod)
    {
        var valor = Enlace_gestion_docum_verif_pkg.VERIF_EXISTE_FACTURA(Transaccion, p_empgrupo_cod, p_emp_cod, 
            "C", p_factutipo_cod, p_n_factura, p_rsocial_cod);
        // 1 means No_existe and 2 means Hay_mas_de_una for this routine.
        return valor switch
        { 0 => IRepositorioDeProveedores.VerificacionFacturas.Ok, 1 => IRepositorioDeProveedores.VerificacionFacturas.No_existe,
            2 => IRepositorioDeProveedores.VerificacionFacturas.Hay_mas_de_una,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionFacturas VerificaFacturaContabiliza(string p_empgrupo_cod, 
        string p_emp_cod, string p_factutipo_cod, int p_n_factura)
    {
        // This routine uses its own code table, distinct from VERIF_EXISTE_FACTURA.
        var valor = Enlace_gestion_docum_verif_pkg.VERIF_FACTURA_CONTAB(Transaccion, p_empgrupo_cod, p_emp_cod, 
            "C", p_factutipo_cod, p_n_factura);
        // The numbers differ from VerificaFactura's: here 1 is Ya_contabilizada and 2 is
        // No_existe, while there 1 is No_existe and 2 is Hay_mas_de_una, so one mapping cannot
        // serve both.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionFacturas.Ok,
            1 => IRepositorioDeProveedores.VerificacionFacturas.Ya_contabilizada,
            2 => IRepositorioDeProveedores.VerificacionFacturas.No_existe,
            3 => IRepositorioDeProveedores.VerificacionFacturas.Hay_mas_de_una,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.FacturaNueva CreaFacturaGestion(string p_empgrupo_cod, string p_emp_cod, 
        string? p_rsocial_cod, string? p_Su_ref_alb, int? p_ggclipr_cod, string? p_S_factura, DateOnly p_F_factura, 
        Aduana? p_Dua, string? p_Moneda_fac, string? p_Url_factura)
    {
        // Arguments are positional: after the optional customs date and number comes a long run of
        // nulls, then currency, invoice URL, one more null and the culture name, so adding or
        // removing a null shifts every later argument. The invoice date becomes midnight of that
        // day, and a null p_Dua makes both customs values null.
        Enlace_gestion_docum_pkg.CREA_FACTURA(
            Transaccion, p_empgrupo_cod, p_emp_cod, "C",
            p_ggclipr_cod, p_rsocial_cod,p_Su_ref_alb, p_S_factura, p_F_factura.ToDateTime(TimeOnly.MinValue),
            p_Dua?.F_dua.ToDateTime(TimeOnly.MinValue), p_Dua?.N_dua, null, null, null, null, null, null, null, null, 
            null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            p_Moneda_fac, p_Url_factura, null, idioma.CultureInfo.Name, 
            out var cfejer_cod, out var cfatodiari_cod, out var cfatocab_refer);
        // The entry reference must come back non-null, or .Value throws InvalidOperationException.
        return new IRepositorioDeProveedores.FacturaNueva(cfejer_cod, cfatodiari_cod, cfatocab_refer!.Value);
    }

    public IRepositorioDeProveedores.FacturaNueva CreaFacturaFinanciero(string p_empgrupo_cod, 
        string p_emp_cod, string? p_rsocial_cod, string? p_s_factura, DateOnly p_f_factura, decimal p_i_monext, decimal? p_i_monemp, 
        string? p_Moneda_fac, string? p_Url_factura, string? p_Cfcta_prov)
    {
        // The foreign-currency amount is required and the company-currency amount optional; the
        // date is sent as midnight of that day.
        Enlace_gestion_docum_pkg.CREAR_FACT_CF(
            Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_rsocial_cod, p_s_factura, 
            p_f_factura.ToDateTime(TimeOnly.MinValue), p_i_monext,
            p_i_monemp, p_Moneda_fac, p_Url_factura, p_Cfcta_prov, idioma.CultureInfo.Name,  
            out var cfejer_cod, out var cfatodiari_cod, out var cfatocab_refer);
        // Same result shape as CreaFacturaGestion, with the same non-null requirement on the
        // reference.
        return new IRepositorioDeProveedores.FacturaNueva
            (cfejer_cod, cfatodiari_cod, cfatocab_refer!.Value);
    }

    public IEnumerable<IRepositorioDeProveedores.CuentaContable> ProveedorCuentasContablesLista(
        string p_rsocial_emp, Condicion? p_filtros, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        // Here the company is resolved before the options are built; the order has no effect.
        var emp = RsocialEmpresa(p_rsocial_emp);
        var opciones = LlamadasDalrazo.OpcionesListado(p_filtros, p_orden, p_pagina, p_elementos);
        // NIVEL_CTA must be non-null, a null F_BAJA becomes a null DateOnly instead of throwing,
        // and APTESDIR_SN is converted through MapeaEnum<Aptesdir>.
        return Enlace_gestion_docum_pkg.DAME_LISTADO_CUENTAS_CONTABLES(Transaccion, emp.Empgrupo_cod, 
            emp.Emp_cod, "C", opciones)
            .Select(p => new IRepositorioDeProveedores.CuentaContable(p.CFCTA_COD, p.CFCTA_NOM, p.RSOCIAL_COD, 
                p.RSOCIAL_NOM, p.CFIVALIBRO_COD, p.CFIVALIBRO_DES, p.CFIVACLASE_COD, p.CFIVACLASE_DES,
                p.APTESDIR_SN.MapeaEnum<Aptesdir>(), p.NIVEL_CTA!.Value, p.CONTRAPARTIDA, p.CONTRAPARTIDA_NOM, 
                p.F_BAJA is not null ? DateOnly.FromDateTime(p.F_BAJA!.Value) : default(DateOnly?), p.MONEDAS_COD, 
                p.REC_CAJA_SN))
            .ToArray();
    }

    public IRepositorioDeProveedores.CuentaContable? ProveedorCuentasContablesFicha(
        string p_rsocial_emp, string p_cfcta_cod)
    {
        // Same guard as ProveedorDameFicha: an apostrophe would break the quoted filter, so the
        // account is reported as not found.
        if (p_cfcta_cod.Contains('\''))
            return null;
        // For example, an account 400001 yields the filter text (cfcta_cod:'400001').
        var condicion = Condicion.Crea($"(cfcta_cod:'{p_cfcta_cod}')");
        // One-element first page; null when no account matches.
        return ProveedorCuentasContablesLista(p_rsocial_emp, condicion, null, 1, 1).SingleOrDefault();
    }

    public IEnumerable<IRepositorioDeProveedores.ImpuestoCuenta> ImpuestosCuenta(string p_rsocial_emp, 
        string p_cfcta_cod, Condicion? p_filtros, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        // The company lookup adds one package call before the listing.
        var emp = RsocialEmpresa(p_rsocial_emp);
        var opciones = LlamadasDalrazo.OpcionesListado(p_filtros, p_orden, p_pagina, p_elementos);
        // Lists the taxes of one account; rows map four code and description fields with no null
        // checks.
        return Enlace_gestion_docum_pkg.DAME_LISTADO_IMPUESTOS_CUENTAS(
            Transaccion, emp.Empgrupo_cod, emp.Emp_cod, "C", p_cfcta_cod, opciones)
            .Select(p => new IRepositorioDeProveedores.ImpuestoCuenta(p.CFIVATIMPU_COD, p.CFIVATIMPU_DES, 
                p.CFIVATIP_COD, p.CFIVATIP_DES))
            .ToArray();
    }

    public IEnumerable<IRepositorioDeProveedores.ImpuestoFactura> ImpuestosFacturas(string p_empgrupo_cod, 
        string p_emp_cod, string p_factutipo_cod, int p_n_factura, Condicion? p_filtros, 
        Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        // Same options conversion as the other lists.
        var opciones = LlamadasDalrazo.OpcionesListado(p_filtros, p_orden, p_pagina, p_elementos);
        // Base, percentage and tax in company currency use !.Value and throw on null, while the
        // foreign-currency base and tax may be null.
        return Enlace_gestion_docum_pkg.DAME_LISTADO_IMPUESTOS_FACTURA(Transaccion, p_empgrupo_cod, 
            p_emp_cod, "C", p_factutipo_cod, p_n_factura, opciones)
            .Select(p => new IRepositorioDeProveedores.ImpuestoFactura(p.EMPGRUPO_COD, p.EMP_COD, p.CFIVATIMPU_COD, 
                p.CFIVATIMPU_DES, p.CFIVATIP_COD, p.CFIVATIP_DES, p.I_BASMONEMP!.Value, p.PJ_IVA!.Value, 
                p.I_IVAMONEMP!.Value, p.I_BASMONEXT, p.I_IVAMONEXT, p.TIPO_N_EXENTA_SII))
            .ToArray();
    }

    public IRepositorioDeProveedores.VerificacionCfcta VerificaCfcta(string p_empgrupo_cod, 
        string p_emp_cod, string p_cfcta_cod)
    {
        // This routine takes no "C" argument, unlike most calls in this class.
        var valor = Enlace_gestion_docum_verif_pkg.VERIF_CFCTA(Transaccion, p_empgrupo_cod,
            p_emp_cod, p_cfcta_cod);
        // 2 maps to Tipo_incorrecto and 3 to Hay_mas_de_una; other codes throw.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionCfcta.Ok,
            1 => IRepositorioDeProveedores.VerificacionCfcta.No_Existe,
            2 => IRepositorioDeProveedores.VerificacionCfcta.Tipo_incorrecto,
            3 => IRepositorioDeProveedores.VerificacionCfcta.Hay_mas_de_una,
            _ => throw new NotSupportedException()
        };
    }

    public IEnumerable<IRepositorioDeProveedores.AlbaranFactura> AlbaranesFactura(string p_empgrupo_cod, 
        string p_emp_cod, string p_factutipo_cod, int p_n_factura, Condicion? p_filtros, 
        Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        var opciones = LlamadasDalrazo.OpcionesListado(p_filtros, p_orden, p_pagina, p_elementos);
        // N_ALBARAN and F_ALBARAN must be non-null in each row.
        return Enlace_gestion_docum_pkg.DAME_LISTADO_ALBARANES_FACTURA(Transaccion, p_empgrupo_cod, 
            p_emp_cod, "C", p_factutipo_cod, p_n_factura, opciones)
            .Select(p => new IRepositorioDeProveedores.AlbaranFactura(p.GGALBTIP_COD, p.N_ALBARAN!.Value, 
                DateOnly.FromDateTime(p.F_ALBARAN!.Value), p.SU_REF_ALB))
            .ToArray();
    }

    public IEnumerable<IRepositorioDeProveedores.PedidoAlbaran> PedidosAlbaran(string p_empgrupo_cod, 
        string p_emp_cod, string p_ggalbtip_cod, int p_n_albaran, Condicion? p_filtros,
        Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        var opciones = LlamadasDalrazo.OpcionesListado(p_filtros, p_orden, p_pagina, p_elementos);
        // N_PEDIDO, F_PED and GGCLIPR_COD must be non-null in each row.
        return Enlace_gestion_docum_pkg.DAME_LISTADO_PEDIDOS_ALBARAN(Transaccion, p_empgrupo_cod, 
            p_emp_cod, "C", p_ggalbtip_cod, p_n_albaran, opciones)
            .Select(p => new IRepositorioDeProveedores.PedidoAlbaran(p.EMPGRUPO_COD, p.EMP_COD, p.GGPEDTIP_COD, 
                p.N_PEDIDO!.Value, DateOnly.FromDateTime(p.F_PED!.Value), p.GGCLIPR_COD!.Value, p.GGCLIPR_NOM))
            .ToArray();
    }

    public IEnumerable<IRepositorioDeProveedores.Pedido> PedidosTodosDameLista(string p_empgrupo_cod, 
        string p_emp_cod, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
        // Same routine as PedidosDameLista with null supplier and reference, so only the condition
        // narrows the result.
        return Enlace_gestion_docum_pkg.DAME_LISTADO_PEDIDOS(Transaccion, p_empgrupo_cod, p_emp_cod, 
            "C", null, null, opciones)
            .Select(p => new IRepositorioDeProveedores.Pedido(p.EMPGRUPO_COD, p.EMP_COD, p.GGPEDTIP_COD, p.N_PEDIDO!.Value,
                    p.SU_REF_PED, p.RSOCIAL_COD, p.RSOCIAL_NOM, p.GGCLIPR_COD!.Value, p.GGCLIPR_NOM,
                    DateOnly.FromDateTime(p.F_PED!.Value), p.GGESTADO_COD, p.GGESTADO_DES,
                    p.USRNOM_CRE, p.USRNOM_NOM, DateOnly.Parse(p.FECHA_MOD)))
            .ToArray()!;
    }

    public IEnumerable<IRepositorioDeProveedores.Albaran> AlbaranesTodosDameLista(string p_empgrupo_cod, 
        string p_emp_cod, Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
    {
        var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
        // Same routine as AlbaranesDameLista with null supplier and reference.
        return Enlace_gestion_docum_pkg.DAME_LISTADO_ALBARANES(Transaccion, p_empgrupo_cod, p_emp_cod, 
            "C", null, null, opciones)
            .Select(p => new IRepositorioDeProveedores.Albaran(p.EMPGRUPO_COD, p.EMP_COD, p.GGALBTIP_COD, 
                p.N_ALBARAN!.Value, p.SU_REF_ALB, p.RSOCIAL_COD, p.RSOCIAL_NOM, p.GGCLIPR_COD!.Value, 
                p.GGCLIPR_NOM, DateOnly.FromDateTime(p.F_ALB!.Value), p.GGESTADO_COD, p.GGESTADO_DES,
                p.USRNOM_CRE, p.USRNOM_NOM, DateOnly.Parse(p.FECHA_MOD)))
            .ToArray();
    }

    public IRepositorioDeProveedores.VerificacionGen VerificaCfivaTimpu(string p_cfivatimpu_cod)
    {
        // This routine reports its status through an out value rather than a return value.
        Enlace_gestion_docum_verif_pkg.VERIF_CFIVATIMPU(Transaccion, p_cfivatimpu_cod, out var valor);
        // 0 is Ok and 1 Incorrecto; anything else throws.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionGen.Ok,
            1 => IRepositorioDeProveedores.VerificacionGen.Incorrecto,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionGen VerificaCfivatip(string p_cfivatip_cod)
    {
        // Same out-value pattern and mapping as VerificaCfivaTimpu.
        Enlace_gestion_docum_verif_pkg.VERIF_CFIVATIP(Transaccion, p_cfivatip_cod, out var valor);
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionGen.Ok,
            1 => IRepositorioDeProveedores.VerificacionGen.Incorrecto,
            _ => throw new NotSupportedException()
        };
    }

    public void CrearImpu(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, 
        string p_cfivatimpu_cod, string p_cfivatip_cod, decimal p_i_ibasmonext, decimal p_i_basmonemp, 
        decimal? p_pj_iva, decimal p_i_ivamonext, decimal p_i_ivamonemp)
    {
        // The percentage is nullable and passed as is; the four amounts are sent exactly as given,
        // with no rounding here.
        Enlace_gestion_docum_pkg.CREAR_IMPU_CF(Transaccion, p_empgrupo_cod, p_emp_cod, "C", 
            p_factutipo_cod, p_n_factura, p_cfivatimpu_cod, p_cfivatip_cod, p_i_ibasmonext, p_i_basmonemp,
            p_pj_iva, p_i_ivamonext, p_i_ivamonemp, idioma.CultureInfo.Name);
    }

    public IRepositorioDeProveedores.Asiento AsientoFacturaCf(string p_empgrupo_cod, string p_emp_cod, 
        string p_factutipo_cod, int p_n_factura, string? p_plantilla, string? p_cfatodiari, DateOnly? p_f_asiento)
    {
        // Template, diary and date are optional; a null date stays null and any other date is sent
        // as midnight.
        Enlace_gestion_docum_pkg.CREAR_ATOCABFAC_CF(Transaccion,
            p_empgrupo_cod, p_emp_cod, "C", p_factutipo_cod, p_n_factura,
            p_plantilla, p_cfatodiari, p_f_asiento?.ToDateTime(TimeOnly.MinValue), idioma.CultureInfo.Name,
            out var cfejer_cod, out var cfatodiari_cod, out var cfatocab_refer);
        // The error code slot is null because this routine returns none; the reference must be
        // non-null.
        return new IRepositorioDeProveedores.Asiento(cfejer_cod, cfatodiari_cod, cfatocab_refer!.Value, null);
    }

    public void LineasAsientoFacturaCf(string p_empgrupo_cod, string p_emp_cod, 
        string p_factutipo_cod, int p_n_factura, string p_cfejer_cod, string p_cfatodiari_cod, 
        int p_refer, string p_cfcta_cod, decimal p_importe, string p_concepto)
    {
        // The routine's trailing out value is discarded, so this method reports nothing back to
        // the caller.
        Enlace_gestion_docum_pkg.CREAR_ATOLINFAC_CF(Transaccion, p_empgrupo_cod, p_emp_cod, 
            "C", p_factutipo_cod, p_n_factura, p_cfejer_cod, p_cfatodiari_cod, p_refer, 
            p_cfcta_cod, p_importe, p_concepto, idioma.CultureInfo.Name, out _);
    }

    public string? FinalizaAsientoCf(string p_empgrupo_cod, string p_emp_cod, string p_cfejer_cod, 
        string p_cfatodiari_cod, int p_refer)
    {
        // Calls COMPROBAR_ATO_CUADRADO for the entry identified by exercise, diary and reference.
        Enlace_gestion_docum_pkg.COMPROBAR_ATO_CUADRADO(Transaccion, p_empgrupo_cod, p_emp_cod, 
            p_cfejer_cod, p_cfatodiari_cod, p_refer, idioma.CultureInfo.Name, out var codigoError);
        // Returned without interpretation; the caller decides what a given code means.
        return codigoError;
    }

    public IRepositorioDeProveedores.VerificacionCfcta VerificaRsociaCfcta
        (string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod)
    {
        // Checks the account tied to a supplier code; no "C" argument is passed.
        var valor = Enlace_gestion_docum_verif_pkg
            .VERIF_CTA_DE_RSOCIAL(Transaccion, p_empgrupo_cod, p_emp_cod, p_rsocial_cod);
        // Same enum and code table as VerificaCfcta.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionCfcta.Ok,
            1 => IRepositorioDeProveedores.VerificacionCfcta.No_Existe,
            2 => IRepositorioDeProveedores.VerificacionCfcta.Tipo_incorrecto,
            3 => IRepositorioDeProveedores.VerificacionCfcta.Hay_mas_de_una,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionGen VerificaPlantilla(string p_empgrupo_cod, 
        string p_emp_cod, string p_plantilla)
    {
        // Status arrives through an out value.
        Enlace_gestion_docum_verif_pkg.VERIF_PLANTILLA(Transaccion, p_empgrupo_cod, 
        p_emp_cod, p_plantilla, out var valor);
        // Only 0 and 1 are mapped.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionGen.Ok,
            1 => IRepositorioDeProveedores.VerificacionGen.Incorrecto,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionGen VerificaRsocialConCfcta(string p_empgrupo_cod, 
        string p_emp_cod, string p_rsocial_cod, string p_cfcta_cod)
    {
        // Checks the pairing of a supplier code with an account; status arrives through an out
        // value.
        Enlace_gestion_docum_verif_pkg.VERIF_RSOCIAL_DE_CFCTA(Transaccion, p_empgrupo_cod, 
            p_emp_cod, p_rsocial_cod, p_cfcta_cod, out var valor);
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionGen.Ok,
            1 => IRepositorioDeProveedores.VerificacionGen.Incorrecto,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionDocumento VerificaCreaFacturaGv(string p_empgrupo_cod, 
        string p_emp_cod, string p_rsocial_cod, string p_su_ref_alb)
    {
        // Looks for delivery notes by supplier reference, without type or number.
        var valor = Enlace_gestion_docum_verif_pkg
            .VERIF_HAY_GGALBCAB(Transaccion, p_empgrupo_cod, p_emp_cod, "C", p_rsocial_cod, p_su_ref_alb);
        // 2 maps to Hay_mas_de_una; other codes outside 0 to 2 throw.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionDocumento.Ok,
            1 => IRepositorioDeProveedores.VerificacionDocumento.No_existe,
            2 => IRepositorioDeProveedores.VerificacionDocumento.Hay_mas_de_una,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionDocumento VerificaRsocialConGgclipr(
        string p_empgrupo_cod, string p_rsocial_cod, int p_ggclipr_cod)
    {
        // Takes the group code but no company code.
        var valor = Enlace_gestion_docum_verif_pkg.VERIF_RSOCIAL_DE_GGCLIPR(Transaccion, 
            p_empgrupo_cod, "C", p_rsocial_cod, p_ggclipr_cod);
        // Only 0 and 1 are mapped.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionDocumento.Ok,
            1 => IRepositorioDeProveedores.VerificacionDocumento.No_existe,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionFechaAsiento VefificaFechaAsiento(string p_empgrupo_cod, 
        string p_emp_cod, string p_cfatoriari_cod, DateOnly p_f_asiento)
    {
        // The date is sent as midnight of that day.
        var valor = Enlace_gestion_docum_verif_pkg.VERIF_FECHA_ATO(Transaccion, p_empgrupo_cod, p_emp_cod, 
            p_cfatoriari_cod, p_f_asiento.ToDateTime(TimeOnly.MinValue));
        // 1 maps to Cerrado and 2 to NoExiste; any other code throws.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionFechaAsiento.Ok,
            1 => IRepositorioDeProveedores.VerificacionFechaAsiento.Cerrado,
            2 => IRepositorioDeProveedores.VerificacionFechaAsiento.NoExiste,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionGen VerificaDiario(string p_cfatodiari_cod)
    {
        // Takes only the diary code, with no group or company scope.
        var valor = Enlace_gestion_docum_verif_pkg
            .VERIF_DIARIO(Transaccion, p_cfatodiari_cod);
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionGen.Ok,
            1 => IRepositorioDeProveedores.VerificacionGen.Incorrecto,
            _ => throw new NotSupportedException()
        };
    }

    public IRepositorioDeProveedores.VerificacionS_Factura VerificaSFactura(string p_empgrupo_cod, 
        string p_emp_cod, string p_rsocial_cod, string p_cfcta_cod, DateOnly p_f_factura, string p_s_factura)
    {
        // Checks the supplier invoice number against supplier, account and invoice date, the date
        // sent as midnight.
        var valor = Enlace_gestion_docum_verif_pkg.VERIF_EXISTE_SU_FACTURA(Transaccion, 
            p_empgrupo_cod, p_emp_cod, "C", p_rsocial_cod, p_cfcta_cod, p_f_factura.ToDateTime(TimeOnly.MinValue), 
            p_s_factura);
        // Ok corresponds to code 0 and S_Factura_existe to code 1; any other value throws.
        return valor switch
        {
            0 => IRepositorioDeProveedores.VerificacionS_Factura.Ok,
            1 => IRepositorioDeProveedores.VerificacionS_Factura.S_Factura_existe,
            _ => throw new NotSupportedException()
        };
    }
}
