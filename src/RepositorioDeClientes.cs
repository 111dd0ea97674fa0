/*
 * Data access for customer-side business documents (delivery notes, orders, invoices, tax lines,
 * ledger accounts, accounting entries) through static wrappers over database package routines.
 * Each method takes the current transaction from the injected unit of work and passes it first to
 * a routine of Enlace_gestion_docum_pkg (listings, creation, deletion) or of
 * Enlace_gestion_docum_verif_pkg (checks). Listing methods turn filter, order and paging into one
 * options value, call the listing routine, project each returned row into a domain record and copy
 * the rows into an array. Check methods turn the integer or decimal code returned by the routine
 * into an enum value, and throw NotSupportedException for any code they do not map. Several
 * methods first turn one company identifier into a group code and company code through
 * RsocialEmpresa, and methods that create, delete or post entries also pass the culture name of
 * the request language.
 */
using Microsoft.Extensions.DependencyInjection;
using Dalrazo.Bd;
using Dalrazo.Bd.Llamadas;
using Dalrazo.Bd.Servicios;
using Dalrazo.CasosDeUso.Atributos;
using Dalrazo.Filtros;
using Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Clientes;
using Dalrazo.GesDoc.Api.Repositorios.Abstracciones;
using Dalrazo.Idiomas.Modelos;
using Dalrazo.Utilidades;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static Dalrazo.GesDoc.Api.Repositorios.Abstracciones.IRepositorioDeClientes;

namespace Dalrazo.GesDoc.Api.Repositorios.ProcesosDalrazo
{
     /// <summary>
     /// Registered in dependency injection as the scoped implementation of IRepositorioDeClientes,
     /// so one instance serves a whole DI scope and keeps the same unit of work and request
     /// language for every call made in that scope.
     /// </summary>
     [Repositorio(typeof(IRepositorioDeClientes), ServiceLifetime.Scoped)]
    public class RepositorioDeClientes: IRepositorioDeClientes
    {
        /// <summary>
        /// Source of the transaction given to every routine call. It is protected, so derived
        /// repositories can reach the same unit of work.
        /// </summary>
        protected readonly IUnidadDeTrabajo unidadDeTrabajo;
        /// <summary>
        /// Only its CultureInfo.Name is read. That name is passed to the routines that create,
        /// delete or post invoices and entries.
        /// </summary>
        private readonly IdiomaDePeticion idioma;

        /// <summary>
        /// Both dependencies come from the container. The constructor only stores them and makes no
        /// database call.
        /// </summary>
        public RepositorioDeClientes(IUnidadDeTrabajo unidadDeTrabajo, IdiomaDePeticion idioma)
        {
            this.unidadDeTrabajo = unidadDeTrabajo;
            this.idioma = idioma;
        }

        /// <summary>
        /// Read again on every use instead of being cached in a field. Each call therefore runs in
        /// whatever transaction the unit of work holds at that moment, including one opened after
        /// this repository was built.
        /// </summary>
        private IDbTransaction Transaccion => unidadDeTrabajo.Transaccion;

        /// <summary>
        /// Lists delivery notes of one company, narrowed by customer and by the customer's own
        /// reference. Required columns are read with .Value, so a row with a null number, client
        /// code or date throws InvalidOperationException. FECHA_MOD comes back as text and
        /// DateOnly.Parse reads it with the current culture, throwing FormatException if it cannot
        /// parse it.
        /// </summary>
        public IEnumerable<Albaran> AlbaranesDameLista(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_alb, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            // Combines condition, order, page number and page size into the single options
            // argument that every listing routine takes last, or near last.
            var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);

            // ToArray at the end runs the projection inside this call, so null and parse failures
            // surface here while the transaction is still current, not later when the caller
            // enumerates the result.
            return Enlace_gestion_docum_pkg.DAME_LISTADO_ALBARANES(
                Transaccion,
                p_empgrupo_cod,
                p_emp_cod,
                "V",
                p_rsocial_cod,
                p_su_ref_alb,
                opciones
            )
            .Select(
                p => new Albaran(
                    Empgrupo_cod: p.EMPGRUPO_COD, 
                    Emp_cod: p.EMP_COD,
                    Ggalbtip_cod: p.GGALBTIP_COD,
                    N_albaran: p.N_ALBARAN.Value,
                    Su_ref_alb: p.SU_REF_ALB,
                    Rsocial_cod: p.RSOCIAL_COD,
                    Rsocial_nom: p.RSOCIAL_NOM,
                    Ggclipr_cod: p.GGCLIPR_COD.Value,
                    Ggclipr_nom: p.GGCLIPR_NOM,
                    F_alb: DateOnly.FromDateTime(p.F_ALB.Value),
                    Ggestado_cod: p.GGESTADO_COD,
                    Ggestado_des: p.GGESTADO_DES,
                    Usrnom_cre: p.USRNOM_CRE,
                    Usrnom_nom: p.USRNOM_NOM,
                    Fecha_mod: DateOnly.Parse(p.FECHA_MOD)
                )
            )
            .ToArray();
        }

        /// <summary>
        /// Same listing as the overload above but without the customer and reference filters. The
        /// projection is duplicated, so a change to Albaran must be made in both places.
        /// </summary>
        public IEnumerable<Albaran> AlbaranesDameLista(string p_empgrupo_cod, string p_emp_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);

            // The two nulls fill the customer and reference positions of the routine and leave
            // them unfiltered.
            return Enlace_gestion_docum_pkg.DAME_LISTADO_ALBARANES(
                Transaccion,
                p_empgrupo_cod,
                p_emp_cod,
                "V",
                null,
                null,
                opciones
            )
            .Select(
                p => new Albaran(
                    Empgrupo_cod: p.EMPGRUPO_COD,
                    Emp_cod: p.EMP_COD,
                    Ggalbtip_cod: p.GGALBTIP_COD,
                    N_albaran: p.N_ALBARAN.Value,
                    Su_ref_alb: p.SU_REF_ALB,
                    Rsocial_cod: p.RSOCIAL_COD,
                    Rsocial_nom: p.RSOCIAL_NOM,
                    Ggclipr_cod: p.GGCLIPR_COD.Value,
                    Ggclipr_nom: p.GGCLIPR_NOM,
                    F_alb: DateOnly.FromDateTime(p.F_ALB.Value),
                    Ggestado_cod: p.GGESTADO_COD,
                    Ggestado_des: p.GGESTADO_DES,
                    Usrnom_cre: p.USRNOM_CRE,
                    Usrnom_nom: p.USRNOM_NOM,
                    Fecha_mod: DateOnly.Parse(p.FECHA_MOD)
                )
            )
            .ToArray();
        }

        /// <summary>
        /// Lists the delivery notes linked to one invoice, identified by invoice type code and
        /// number. Only type, number, date and reference are projected. Filters, order and paging
        /// are applied through the options value on top of the invoice link.
        /// </summary>
        public IEnumerable<AlbaranFactura> AlbaranesFactura(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            Condicion filtros = p_filtros;
            // The filters are forwarded unchanged. They only narrow the rows already selected by
            // the invoice key.
            var opciones = LlamadasDalrazo.OpcionesListado(filtros, p_orden, p_pagina, p_elementos);

            // The fixed "V" argument sits in the same position as in the other routine calls of
            // this repository, between the company code and the document keys.
            return Enlace_gestion_docum_pkg.DAME_LISTADO_ALBARANES_FACTURA(
                Transaccion,
                p_empgrupo_cod,
                p_emp_cod,
                "V",
                p_factutipo_cod,
                p_n_factura,
                opciones
            )
             .Select(
                p => new AlbaranFactura
                (
                    Ggalbtip_cod: p.GGALBTIP_COD,
                    N_albaran: p.N_ALBARAN.Value,
                    F_albaran: DateOnly.FromDateTime(p.F_ALBARAN.Value),
                    Su_ref_alb: p.SU_REF_ALB
                )
              )
            .ToArray();
        }


        /// <summary>
        /// Lists ledger accounts for the company resolved from p_rsocial_emp. A null F_BAJA becomes
        /// DateOnly.MinValue, so callers detect an account with no end date by comparing with
        /// MinValue, not with null. NIVEL_CTA is required and throws if null.
        /// </summary>
        public IEnumerable<CuentaContable> ClienteCuentasContablesLista(string p_rsocial_emp, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            // Makes a separate routine call before the listing to obtain the group and company
            // codes. The listing itself never receives p_rsocial_emp.
            Empresa empresa = RsocialEmpresa(p_rsocial_emp);

            var bk = LlamadasDalrazo.OpcionesListado(p_filtros, p_orden, p_pagina, p_elementos);

            // Unlike most listings here, this routine takes no customer argument. Any narrowing by
            // customer must come through the filter condition.
            return Enlace_gestion_docum_pkg.DAME_LISTADO_CUENTAS_CONTABLES(
                Transaccion,
                empresa.Empgrupo_cod,
                empresa.Emp_cod,
                "V",
                bk
            )
            .Select(
                p => new CuentaContable
                (
                    Cfcta_cod: p.CFCTA_COD,
                    Cfcta_nom: p.CFCTA_NOM,
                    Rsocial_cod: p.RSOCIAL_COD,
                    Rsocial_nom: p.RSOCIAL_NOM,
                    Cfivalibro_cod: p.CFIVALIBRO_COD,
                    Cfivalibro_des: p.CFIVALIBRO_DES,
                    Cfivaclase_cod: p.CFIVACLASE_COD,
                    Cfivaclase_des: p.CFIVACLASE_DES,
                    Aptesdir_sn: p.APTESDIR_SN.MapeaEnum<IClientesCuentasDameLista.Cuentas.Aptesdir>(),
                    Nivel_cta: p.NIVEL_CTA.Value,
                    Contrapartida: p.CONTRAPARTIDA,
                    Contrapartida_nom: p.CONTRAPARTIDA_NOM,
                    F_baja: p.F_BAJA.HasValue ? DateOnly.FromDateTime(p.F_BAJA.Value) : DateOnly.MinValue,
                    Monedas_cod: p.MONEDAS_COD,
                    Rec_caja_sn: p.REC_CAJA_SN
                )
            )
            .ToArray();
        }

        /// <summary>
        /// Fetches one account by building a filter condition from its code. For example, code
        /// 4300001 gives "(cfcta_cod:'4300001')". The filter is passed to the listing with page 1
        /// and one element.
        /// </summary>
        public CuentaContable ClientesCuentasContablesFicha(string p_rsocial_emp, string p_cfcta_cod)
        {
            Condicion filtro = Condicion.Crea($"(cfcta_cod:'{p_cfcta_cod}')");

            // With no matching row SingleOrDefault returns null. If the routine returned more than
            // one row it would throw InvalidOperationException.
            return ClienteCuentasContablesLista(p_rsocial_emp, filtro, null, 1, 1).SingleOrDefault();
        }


        /// <summary>
        /// Fetches one client of the resolved company by customer code through the general client
        /// listing, with page 1 and one element requested.
        /// </summary>
        public Cliente ClienteDameFicha(string p_rsocial_emp, string p_rsocial_cod)
        {
            // The code is placed between single quotes inside the condition text. For example,
            // customer B123 yields "(rsocial_cod:'B123')".
            Condicion filtro = Condicion.Crea($"(rsocial_cod:'{p_rsocial_cod}')");

            // Returns null when no client matches, through SingleOrDefault.
            return DameListaCliente(p_rsocial_emp, filtro, null, 1, 1).SingleOrDefault();
        }

        /// <summary>
        /// Lists clients of the company resolved from p_rsocial_emp. Cliente is built with
        /// positional arguments, so the column order here must match its constructor parameters.
        /// GGCLIPR_COD is required and throws if null.
        /// </summary>
        public IEnumerable<Cliente> DameListaCliente(string p_rsocial_emp, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            var bk = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
            // The options are built before the company lookup. The two steps do not depend on each
            // other, and only the routine call needs both.
            Empresa empresa = RsocialEmpresa(p_rsocial_emp);
            return Enlace_gestion_docum_pkg.DAME_LISTADO_CLIENTE_PROVEEDOR(
                Transaccion,
                empresa.Empgrupo_cod,
                empresa.Emp_cod,
                "V",
                bk
            )
            .Select(
                p => new Cliente(
                    p.GGCLIPR_COD.Value,
                    p.GGCLIPR_NOM,
                    p.RSOCIAL_COD,
                    p.RSOCIAL_NOM,
                    p.DIR,
                    p.COD_POSTAL,
                    p.POBLAC_NOM,
                    p.PROVI_NOM,
                    p.PAIS_NOM
                )
            ).ToArray();
        }

        /// <summary>
        /// Posts the accounting entry of an invoice. The routine returns diary code, fiscal year
        /// code, entry reference and a result text through out parameters, and the culture name
        /// goes in so its messages follow the request language.
        /// </summary>
        public Asiento FacturaContabiliza(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura)
        {
            Enlace_gestion_docum_pkg.CREA_ASIENTO_FACTURA(Transaccion,p_empgrupo_cod, p_emp_cod, "V",p_factutipo_cod,p_n_factura,idioma.CultureInfo.Name, out string cfatodiari_cod, out string cfejer_cod, out int ? CFATOCAB_REFER, out string CORRECTO);

            // CFATOCAB_REFER.Value throws InvalidOperationException if the routine leaves the
            // reference null. CORRECTO is passed through unchanged.
            return new Asiento(cfatodiari_cod, cfejer_cod, CFATOCAB_REFER.Value, CORRECTO);
        }


        /// <summary>
        /// Lists invoices of one company for one customer. Totals in foreign and company currency,
        /// and their pending amounts, are required values. The entry fields (fiscal year, diary,
        /// reference, line) are copied as they come, so invoices not yet posted keep them empty.
        /// </summary>
        public IEnumerable<Factura> FacturasDameLista(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);

            // The customer code is the only key besides the company. Type, number and other
            // narrowing come from the condition.
            return Enlace_gestion_docum_pkg.DAME_LISTADO_FACTURAS(
                Transaccion,
                p_empgrupo_cod,
                p_emp_cod,
                "V",
                p_rsocial_cod,
                opciones
            )
            .Select(
                p => new Factura
                (
                    Factutipo_cod: p.FACTUTIPO_COD,
                    N_factura: p.N_FACTURA.Value,
                    F_factura: DateOnly.FromDateTime(p.F_FACTURA.Value),
                    S_factura: p.S_FACTURA,
                    Rsocial_cod: p.RSOCIAL_COD,
                    Rsocial_nom: p.RSOCIAL_NOM,
                    Cfivaclase_cod: p.CFIVACLASE_COD,
                    Cfivaclase_des: p.CFIVACLASE_DES,
                    I_monext: p.I_MONEXT.Value,
                    I_pdtmonext: p.I_PDTMONEXT.Value,
                    Monedas_cod: p.MONEDAS_COD,
                    I_monemp: p.I_MONEMP.Value,
                    I_pdtmonemp: p.I_PDTMONEMP.Value,
                    Histor_sn: p.HISTOR_SN,
                    Cfcta_cod: p.CFCTA_COD,
                    Cfcta_nom: p.CFCTA_NOM,
                    Contabilizada: p.CONTABILIZADA,
                    Cfejerc_cod: p.CFEJERC_COD,
                    Cfatodiari_cod: p.CFATODIARI_COD,
                    Cfatocab_refer: p.CFATOCAB_REFER,
                    Cfatolin_linea: p.CFATOLIN_LINEA,
                    Ggclipr_cod: p.GGCLIPR_COD,
                    Ggclipr_nom: p.GGCLIPR_NOM,
                    Fecha_mod: DateOnly.Parse(p.FECHA_MOD)
                )
            )
            .ToArray();
        }

        /// <summary>
        /// Lists invoices of the company resolved from p_rsocial_emp with no customer argument,
        /// through the general listing routine. The projection repeats the one in
        /// FacturasDameLista, so Factura changes must be mirrored in both.
        /// </summary>
        public IEnumerable<Factura> FacturasTodoDameLista(string p_rsocial_emp, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
            // The company lookup runs after the options are built. Its group and company codes are
            // the only keys given to the general invoice routine.
            Empresa empresa = RsocialEmpresa(p_rsocial_emp);
            return Enlace_gestion_docum_pkg.DAME_LISTADO_FACTURAS_GEN(
                Transaccion,
                empresa.Empgrupo_cod,
                empresa.Emp_cod,
                "V",
                opciones
            )
            .Select(
                p => new Factura
                (
                    Factutipo_cod: p.FACTUTIPO_COD,
                    N_factura: p.N_FACTURA.Value,
                    F_factura: DateOnly.FromDateTime(p.F_FACTURA.Value),
                    S_factura: p.S_FACTURA,
                    Rsocial_cod: p.RSOCIAL_COD,
                    Rsocial_nom: p.RSOCIAL_NOM,
                    Cfivaclase_cod: p.CFIVACLASE_COD,
                    Cfivaclase_des: p.CFIVACLASE_DES,
                    I_monext: p.I_MONEXT.Value,
                    I_pdtmonext: p.I_PDTMONEXT.Value,
                    Monedas_cod: p.MONEDAS_COD,
                    I_monemp: p.I_MONEMP.Value,
                    I_pdtmonemp: p.I_PDTMONEMP.Value,
                    Histor_sn: p.HISTOR_SN,
                    Cfcta_cod: p.CFCTA_COD,
                    Cfcta_nom: p.CFCTA_NOM,
                    Contabilizada: p.CONTABILIZADA,
                    Cfejerc_cod: p.CFEJERC_COD,
                    Cfatodiari_cod: p.CFATODIARI_COD,
                    Cfatocab_refer: p.CFATOCAB_REFER,
                    Cfatolin_linea: p.CFATOLIN_LINEA,
                    Ggclipr_cod: p.GGCLIPR_COD,
                    Ggclipr_nom: p.GGCLIPR_NOM,
                    Fecha_mod: DateOnly.Parse(p.FECHA_MOD)
                )
            )
            .ToArray();
        }

        /// <summary>
        /// Lists the tax lines of one invoice. Base and tax in company currency, and the tax
        /// percentage, are required and throw if null. The foreign-currency base and tax stay
        /// nullable, along with the two exemption-cause columns.
        /// </summary>
        public IEnumerable<ImpuestoFactura> ImpuestosFacturas(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            Condicion filtros = p_filtros;
            var opciones = LlamadasDalrazo.OpcionesListado(filtros, p_orden, p_pagina, p_elementos);

            // The invoice key (type code and number) follows the fixed "V" argument, and the
            // options value comes last.
            return Enlace_gestion_docum_pkg.DAME_LISTADO_IMPUESTOS_FACTURA(
                Transaccion,
                p_empgrupo_cod,
                p_emp_cod,
                "V",
                p_factutipo_cod,
                p_n_factura,
                opciones
            )
             .Select(
                p => new ImpuestoFactura
                (
                    Empgrupo_cod: p.EMPGRUPO_COD,
                    Emp_cod: p.EMP_COD,
                    Cfivatimpu_cod: p.CFIVATIMPU_COD,
                    Cfivatimpu_des: p.CFIVATIMPU_DES,
                    Cfivatip_cod: p.CFIVATIP_COD,
                    Cfivatip_des: p.CFIVATIP_DES,
                    I_basmonemp: p.I_BASMONEMP.Value,
                    Pj_iva: p.PJ_IVA.Value,
                    I_ivamonemp: p.I_IVAMONEMP.Value,
                    I_basmonext: p.I_BASMONEXT,
                    I_ivamonext: p.I_IVAMONEXT,
                    Causa_e_sii: p.CAUSA_E_SII,
                    Tipo_n_exenta_sii: p.TIPO_N_EXENTA_SII
                )
              )
            .ToArray();
        }

        /// <summary>
        /// Lists the orders linked to one delivery note, identified by note type code and number.
        /// Order number, order date and client code are required values.
        /// </summary>
        public IEnumerable<PedidoAlbaran> PedidosAlbaran(string p_empgrupo_cod, string p_emp_cod, string p_ggalbtip_cod, int p_n_albaran, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            Condicion filtros = p_filtros;
            var opciones = LlamadasDalrazo.OpcionesListado(filtros, p_orden, p_pagina, p_elementos);

            return Enlace_gestion_docum_pkg.DAME_LISTADO_PEDIDOS_ALBARAN(
                Transaccion,
                p_empgrupo_cod,
                p_emp_cod,
                "V",
                p_ggalbtip_cod,
                p_n_albaran,
                opciones
            )
            .Select(
                p => new PedidoAlbaran
                (
                    Empgrupo_cod: p.EMPGRUPO_COD,
                    Emp_cod: p.EMP_COD,
                    Ggpedtip_cod: p.GGPEDTIP_COD,
                    N_pedido: p.N_PEDIDO.Value,
                    F_ped: DateOnly.FromDateTime(p.F_PED.Value),
                    Ggclipr_cod: p.GGCLIPR_COD.Value,
                    Ggclipr_nom: p.GGCLIPR_NOM
                )
            )
            .ToArray();
        }

        /// <summary>
        /// Lists orders of one company narrowed by customer and by the customer's own order
        /// reference. The routine receives only the customer and the reference besides the company
        /// and the options.
        /// </summary>
        public IEnumerable<Pedido> PedidosDameLista(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_ped, decimal? p_importePedido, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);

            // Same routine as the overload below. Here the customer and reference positions are
            // filled.
            return Enlace_gestion_docum_pkg.DAME_LISTADO_PEDIDOS(
                Transaccion,
                p_empgrupo_cod,
                p_emp_cod,
                "V",
                p_rsocial_cod,
                p_su_ref_ped,
                opciones
            )
            .Select(
                p => new Pedido(
                    Empgrupo_cod: p.EMPGRUPO_COD,
                    Emp_cod: p.EMP_COD,
                    Ggpedtip_cod: p.GGPEDTIP_COD,
                    N_pedido: p.N_PEDIDO.Value,
                    Su_ref_ped: p.SU_REF_PED,
                    Rsocial_cod: p.RSOCIAL_COD,
                    Rsocial_nom: p.RSOCIAL_NOM,
                    Ggclipr_cod: p.GGCLIPR_COD.Value,
                    Ggclipr_nom: p.GGCLIPR_NOM,
                    F_ped: DateOnly.FromDateTime(p.F_PED.Value),
                    Ggestado_cod: p.GGESTADO_COD,
                    Ggestado_des: p.GGESTADO_DES,
                    Usrnom_cre: p.USRNOM_CRE,
                    Usrnom_nom: p.USRNOM_NOM,
                    Fecha_mod: DateOnly.Parse(p.FECHA_MOD)
                )
            )
            .ToArray();
        }

        /// <summary>
        /// Overload without customer and reference filters. Nulls fill those routine positions, and
        /// the projection is a copy of the one above.
        /// </summary>
        public IEnumerable<Pedido> PedidosDameLista(string p_empgrupo_cod, string p_emp_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);

            // The two nulls take the places of customer code and order reference.
            return Enlace_gestion_docum_pkg.DAME_LISTADO_PEDIDOS(
                Transaccion,
                p_empgrupo_cod,
                p_emp_cod,
                "V",
                null,
                null,
                opciones
            )
            .Select(
                p => new Pedido(
                    Empgrupo_cod: p.EMPGRUPO_COD,
                    Emp_cod: p.EMP_COD,
                    Ggpedtip_cod: p.GGPEDTIP_COD,
                    N_pedido: p.N_PEDIDO.Value,
                    Su_ref_ped: p.SU_REF_PED,
                    Rsocial_cod: p.RSOCIAL_COD,
                    Rsocial_nom: p.RSOCIAL_NOM,
                    Ggclipr_cod: p.GGCLIPR_COD.Value,
                    Ggclipr_nom: p.GGCLIPR_NOM,
                    F_ped: DateOnly.FromDateTime(p.F_PED.Value),
                    Ggestado_cod: p.GGESTADO_COD,
                    Ggestado_des: p.GGESTADO_DES,
                    Usrnom_cre: p.USRNOM_CRE,
                    Usrnom_nom: p.USRNOM_NOM,
                    Fecha_mod: DateOnly.Parse(p.FECHA_MOD)
                )
            )
            .ToArray();
        }

        /// <summary>
        /// Turns one company identifier into group code, company code and tax identification
        /// through out parameters. Every method that takes p_rsocial_emp calls this first to get
        /// the keys the routines need.
        /// </summary>
        public Empresa RsocialEmpresa(string p_rsocial_emp)
        {
            // The out values are put into Empresa without checks. If the identifier is unknown,
            // whatever the routine leaves in them is what the later listing receives.
            Enlace_gestion_docum_pkg.DAME_GRUPO_EMP_CIF(Transaccion, p_rsocial_emp,out var empgrupo_cod, out var emp_cod, out var CIF_EMPRESA);

            return new Empresa(empgrupo_cod, emp_cod, CIF_EMPRESA);
        }

        /// <summary>
        /// Checks whether a delivery note can be imported for a customer, mapping the routine's
        /// code to an enum value.
        /// </summary>
        public VerificacionDocumento VerifAlbaranImp(string p_empgrupo_cod, string p_emp_cod, string p_ggalbtip_cod, int p_n_albaran, string p_rsocial_cod)
        {
            // The routine's code decides the outcome. For example, 1 means the note was already
            // imported.
            switch (Enlace_gestion_docum_verif_pkg.VERIF_EXISTE_GGALBCAB(
                Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggalbtip_cod, p_n_albaran, p_rsocial_cod))
            {
                case 0: return VerificacionDocumento.ALBARAN_NO_EXISTE;
                case 1: return VerificacionDocumento.ALBARAN_YA_IMPORTADO;
                case 2: return VerificacionDocumento.ALBARAN_VALIDO;
                // Any code other than 0, 1 or 2 throws NotSupportedException instead of returning
                // a default.
                default: throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Same check as VerifAlbaranImp, for an invoice key: code 0 not found, 1 already imported,
        /// 2 valid.
        /// </summary>
        public VerificacionDocumento VerifFacturaImp(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_rsocial_cod)
        {
            switch (Enlace_gestion_docum_verif_pkg.VERIF_EXISTE_FACTURA(
                Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_factutipo_cod, p_n_factura, p_rsocial_cod))
            {
                case 0: return VerificacionDocumento.FACTURA_NO_EXISTE;
                case 1: return VerificacionDocumento.FACTURA_YA_IMPORTADO;
                case 2: return VerificacionDocumento.FACTURA_VALIDO;
                // Unmapped codes throw NotSupportedException.
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Checks a delivery note given by customer, customer reference and amount, with four
        /// outcomes. Codes 2 and 3 both mean the note is valid and differ by whether it has
        /// changes, which the amount argument takes part in deciding.
        /// </summary>
        public VerificacionAlbaran VerificaAlbaran(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_alb, decimal? p_importe_albaran)
        {
            switch (Enlace_gestion_docum_verif_pkg.VERIF_GGALBCAB(
                Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_rsocial_cod, p_su_ref_alb, p_importe_albaran))
            {
                case 0: return VerificacionAlbaran.ALBARAN_NO_EXISTE;
                case 1: return VerificacionAlbaran.ALBARAN_YA_IMPORTADO;
                case 2: return VerificacionAlbaran.ALBARAN_VALIDO_SENSE_CANVIS;
                case 3: return VerificacionAlbaran.ALBARAN_VALIDO_AMB_CANVIS;
                // Codes outside 0 to 3 throw NotSupportedException.
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Checks whether an invoice can be posted. Code 1 (already posted) and code 2 (already
        /// imported) are kept apart, and only 3 means it can go ahead.
        /// </summary>
        public VerificacionFacturas VerificaFacturaContabiliza(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura)
        {
            switch (Enlace_gestion_docum_verif_pkg.VERIF_FACTURA_CONTAB(
                Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_factutipo_cod, p_n_factura))
            {
                case 0: return VerificacionFacturas.FACTURA_NO_EXISTE;
                case 1: return VerificacionFacturas.FACTURA_YA_CONTABILIZADA;
                case 2: return VerificacionFacturas.FACTURA_YA_IMPORTADA;
                case 3: return VerificacionFacturas.FACTURA_VALIDO;
                // Codes outside 0 to 3 throw NotSupportedException.
                default: throw new NotSupportedException();
            }
        }


        /// <summary>
        /// Checks a customer code within the company. Codes 0, 2 and 3 are mapped, and any other
        /// code, 1 included, throws NotSupportedException.
        /// </summary>
        public VerificacionCliente VerificaCliente(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod)
        {
             switch (Enlace_gestion_docum_verif_pkg.VERIF_GGCLIPR_RSOCIAL(
                Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_rsocial_cod))
            {
                case 0: return VerificacionCliente.CLIENTE_NO_EXISTE;
                case 2: return VerificacionCliente.CLIENTE_YA_EXISTE;
                case 3: return VerificacionCliente.CLIENTE_BORRADO;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Checks an order given by customer, customer reference and amount. Codes 2 and 3 both
        /// mean the order already exists and differ by whether it has changes.
        /// </summary>
        public VerificacionPedido VerificaPedido(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_su_ref_ped, decimal? p_importe_pedido)
        {
            switch (Enlace_gestion_docum_verif_pkg.VERIF_GGPEDCAB(
                Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_rsocial_cod, p_su_ref_ped, p_importe_pedido))
            {
                case 0: return VerificacionPedido.PEDIDO_NO_EXISTE;
                case 1: return VerificacionPedido.PEDIDO_YA_IMPORTADO;
                case 2: return VerificacionPedido.PEDIDO_YA_EXISTE_SENSE_CANVIS;
                case 3: return VerificacionPedido.PEDIDO_YA_EXISTE_AMB_CANVIS;
                // Codes outside 0 to 3 throw NotSupportedException.
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Checks whether a specific order, by type code and number, can be imported for a
        /// customer: code 0 not found, 1 already imported, 2 valid.
        /// </summary>
        public VerificacionDocumento VerifPedidoImp(string p_empgrupo_cod, string p_emp_cod, string p_ggpedtip_cod, int p_n_pedido, string p_rsocial_cod)
        {
            switch (Enlace_gestion_docum_verif_pkg.VERIF_EXISTE_GGPEDCAB(
                Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggpedtip_cod, p_n_pedido, p_rsocial_cod))
            {
                case 0: return VerificacionDocumento.PEDIDO_NO_EXISTE;
                case 1: return VerificacionDocumento.PEDIDO_YA_IMPORTADO;
                case 2: return VerificacionDocumento.PEDIDO_VALIDO;
                // Codes outside 0 to 2 throw NotSupportedException.
                default: throw new NotSupportedException();
            }
        }


        /// <summary>
        /// Deletes the accounting entry posted for an invoice. Nothing is returned, so any failure
        /// reaches the caller only as an exception from the routine.
        /// </summary>
        public void FacturaContabilizaBorra(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura)
        {
             Enlace_gestion_docum_pkg.BORRA_ASIENTO_FACTURA(Transaccion,p_empgrupo_cod, p_emp_cod, "V",p_factutipo_cod,p_n_factura,idioma.CultureInfo.Name);
        }

        /// <summary>
        /// Deletes an invoice. It runs in the unit of work's transaction, so whether it persists
        /// depends on how that transaction is completed.
        /// </summary>
        public void FacturaBorra(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura)
        {
            Enlace_gestion_docum_pkg.BORRA_FACTURA(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_factutipo_cod, p_n_factura, idioma.CultureInfo.Name);
        }

        /// <summary>
        /// Lists the classification values of one customer within the company resolved from
        /// p_rsocial_emp. GGCLIPR_COD is required and throws if null.
        /// </summary>
        public IEnumerable<Clasificacion> ClasificacionDameLista(string p_rsocial_emp, string p_rsocial_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            var opciones = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
            Empresa empresa = RsocialEmpresa(p_rsocial_emp);
            // This routine takes its arguments in a different order from the other listings. The
            // company code comes last, after the options value, so the argument positions here
            // must not be aligned with the other calls.
            return Enlace_gestion_docum_pkg.DAME_LISTADO_CLASIF_CLIPRO(
                Transaccion,
                empresa.Empgrupo_cod,
                "V",
                p_rsocial_cod,
                opciones,
                empresa.Emp_cod
            )
            .Select(
                p => new Clasificacion(
                    Ggclatip_cod: p.GGCLATIP_COD,
                    Ggclatip_des: p.GGCLATIP_DES,
                    Ggclasif_cod: p.GGCLASIF_COD,
                    Ggclasif_des: p.GGCLASIF_DES,
                    Valor: p.VALOR,
                    Ggclipr_cod: p.GGCLIPR_COD.Value,
                    Ggclipr_nom: p.GGCLIPR_NOM
                )
            ).ToArray();
        }

        /// <summary>
        /// Checks that an ISO currency code exists: code 0 not found, 1 valid. Any other code
        /// throws NotSupportedException.
        /// </summary>
        public VerificacionDocumento VerificaIso(string p_iso_cod)
        {
            switch (Enlace_gestion_docum_verif_pkg.VERIF_MONEDA_ISO_COD(Transaccion, p_iso_cod))
            {
                case 0: return VerificacionDocumento.MONEDA_NO_EXISTE;
                case 1: return VerificacionDocumento.MONEDA_VALIDA;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the internal currency code that the routine maps to the given ISO code, passing
        /// its string result through unchanged.
        /// </summary>
        public string MonedaDalrazo(string p_iso_cod)
        {
            return Enlace_gestion_docum_pkg.DAME_MONEDA_ISO_COD(Transaccion, p_iso_cod);
        }

        /// <summary>
        /// This routine gives its result through a nullable decimal out parameter. It is matched
        /// against the constants 0 and 1, so a null result also falls to default and throws
        /// NotSupportedException.
        /// </summary>
        public VerificacionGen VerificaRsocialConCfcta(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_cfcta_cod)
        {
            Enlace_gestion_docum_verif_pkg.VERIF_RSOCIAL_DE_CFCTA(Transaccion, p_empgrupo_cod, p_emp_cod, p_rsocial_cod,p_cfcta_cod,out decimal? p_cfcta);

            switch (p_cfcta)
            {
                case 0: return VerificacionGen.RSOCIAL_CON_CTA_ERROR;
                case 1: return VerificacionGen.RSOCIAL_CON_CTA_VALIDO;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Creates a supplier-side invoice in the financial module. The invoice date is turned into
        /// a DateTime at midnight, and the routine returns a result text, the assigned type code
        /// and the invoice number through out parameters.
        /// </summary>
        public FacturaNueva CreaFacturaFinanciero(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_s_factura, DateOnly p_f_factura, decimal p_i_monext, decimal? p_i_monemp, string p_Moneda_fac, string p_Url_factura, string p_Cfcta_prov)
        {
            // The culture name goes in after the account argument, and the three out values follow
            // it in the routine's parameter order.
            Enlace_gestion_docum_pkg.CREAR_FACT_CF(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_rsocial_cod, p_s_factura, p_f_factura.ToDateTime(TimeOnly.MinValue), p_i_monext, p_i_monemp, p_Moneda_fac, p_Url_factura, p_Cfcta_prov,idioma.CultureInfo.Name, out var correcto, out var factutipo_cod, out var n_factura);

                var filtro = Condicion.Crea($"(factutipo_cod:'{factutipo_cod}',n_factura:'{n_factura}')");

                FacturasDameLista(p_empgrupo_cod, p_emp_cod, p_rsocial_cod, filtro, null, 1, 1).SingleOrDefault();

            // n_factura.Value throws InvalidOperationException if the routine did not assign a
            // number.
            return new FacturaNueva(correcto,factutipo_cod, n_factura.Value);
        }

        /// <summary>
        /// Lists the tax types and subtypes allowed for one ledger account of the resolved company.
        /// The four columns go into ImpuestoCuenta parameters named by section, with no conversion.
        /// </summary>
        public IEnumerable<ImpuestoCuenta> ImpuestosCuenta(string p_rsocial_emp, string p_cfcta_cod, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            Empresa empresa = RsocialEmpresa(p_rsocial_emp);
            // The company lookup comes first here. Only its codes and the account code reach the
            // listing routine.
            var bk = LlamadasDalrazo.OpcionesListado(p_filtros, p_orden, p_pagina, p_elementos);

            return Enlace_gestion_docum_pkg.DAME_LISTADO_IMPUESTOS_CUENTAS(
                Transaccion,
                empresa.Empgrupo_cod,
                empresa.Emp_cod,
                "V",
                p_cfcta_cod,
                bk
            )
            .Select(
                p => new ImpuestoCuenta
                (
                    ImpuestoCuenta_section56: p.CFIVATIMPU_COD,
                    ImpuestoCuenta_section56A: p.CFIVATIMPU_DES,
                    ImpuestoCuenta_section54: p.CFIVATIP_COD,
                    ImpuestoCuenta_section54A: p.CFIVATIP_DES
                )
            )
            .ToArray();
        }

        /// <summary>
        /// Checks a tax type code through a nullable decimal out value: 0 not found, 1 valid. Null
        /// or any other value throws NotSupportedException.
        /// </summary>
        public VerificacionGen VerificaCfivaTimpu(string p_cfivatimpu_cod)
        {
            Enlace_gestion_docum_verif_pkg.VERIF_CFIVATIMPU(Transaccion, p_cfivatimpu_cod, out decimal? p_cfivatimpu);

            switch (p_cfivatimpu)
            {
                case 0: return VerificacionGen.CFIVATIMPU_NO_EXISTE;
                case 1: return VerificacionGen.CFIVATIMPU_VALIDO;
                default: throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Checks a tax subtype code in the same way as VerificaCfivaTimpu, with the same 0/1
        /// mapping and the same exception for other values.
        /// </summary>
        public VerificacionGen VerificaCfivatip(string p_cfivatip_cod)
        {
            Enlace_gestion_docum_verif_pkg.VERIF_CFIVATIP(Transaccion, p_cfivatip_cod, out decimal? p_cfivatip);

            switch (p_cfivatip)
            {
                case 0: return VerificacionGen.CFIVATIP_NO_EXISTE;
                case 1: return VerificacionGen.CFIVATIP_VALIDO;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Checks that an entry template exists for the company. It uses the same nullable decimal
        /// out pattern and 0/1 mapping.
        /// </summary>
        public VerificacionGen VerificaPlantilla(string p_empgrupo_cod, string p_emp_cod, string p_plantilla)
        {
            Enlace_gestion_docum_verif_pkg.VERIF_PLANTILLA(Transaccion, p_empgrupo_cod, p_emp_cod, p_plantilla, out decimal? p_Plantilla);

            switch (p_Plantilla)
            {
                case 0: return VerificacionGen.PLANTILLA_NO_EXISTE;
                case 1: return VerificacionGen.PLANTILLA_VALIDO;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Creates one tax line on an invoice made by CreaFacturaFinanciero, with base and tax
        /// amounts in foreign and company currency. Only the percentage may be null. No value is
        /// returned.
        /// </summary>
        public void CrearImpu(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_cfivatimpu_cod, string p_cfivatip_cod, decimal p_i_ibasmonext, decimal p_i_basmonemp, decimal? p_pj_iva, decimal p_i_ivamonext, decimal p_i_ivamonemp)
        {
            Enlace_gestion_docum_pkg.CREAR_IMPU_CF(Transaccion, p_empgrupo_cod, p_emp_cod,"V", p_factutipo_cod,p_n_factura, p_cfivatimpu_cod,p_cfivatip_cod, p_i_ibasmonext, p_i_basmonemp, p_pj_iva, p_i_ivamonext, p_i_ivamonemp, idioma.CultureInfo.Name);

        }

        /// <summary>
        /// Creates the entry header for an invoice from a template and a diary. When no entry date
        /// is given, null goes to the routine, otherwise the date is sent at midnight.
        /// </summary>
        public Asiento AsientoFacturaCf(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_plantilla, string p_cfatodiari, DateOnly? p_f_asiento)
        {
            Enlace_gestion_docum_pkg.CREAR_ATOCABFAC_CF(
                Transaccion, p_empgrupo_cod, 
                p_emp_cod,
                "V",p_factutipo_cod,
                p_n_factura,p_plantilla,p_cfatodiari,
                p_f_asiento.HasValue? p_f_asiento.Value.ToDateTime(TimeOnly.MinValue):null,
                idioma.CultureInfo.Name, out var cfatodiari, out var cfejer, out var cfatocab_referencia, out var correcto);

            // cfatocab_referencia.Value throws if the routine returns no reference. The diary,
            // year and reference returned here are the keys that FinalizaAsientoCf and
            // LineasAsientoFacturaCf take.
            return new Asiento(cfatodiari,cfejer,cfatocab_referencia.Value,correcto);
        }


        /// <summary>
        /// Asks the routine to check that the entry identified by year, diary and reference
        /// balances, and returns its result text without reading it.
        /// </summary>
        public string FinalizaAsientoCf(string p_empgrupo_cod, string p_emp_cod, string p_cfejer_cod, string p_cfatodiari_cod, int p_refer)
        {
            Enlace_gestion_docum_pkg.COMPROBAR_ATO_CUADRADO(Transaccion, p_empgrupo_cod, p_emp_cod, p_cfejer_cod, p_cfatodiari_cod, p_refer,idioma.CultureInfo.Name,out var correcto);
            return correcto;
        }

        /// <summary>
        /// Checks a ledger account with four outcomes, telling a missing account apart from a
        /// deleted one and from one that is not a leaf. Any other code throws
        /// NotSupportedException.
        /// </summary>
        public VerificacionCfcta VerificaCfcta(string p_empgrupo_cod, string p_emp_cod, string p_cfcta_cod)
        {
             switch (Enlace_gestion_docum_verif_pkg.VERIF_CFCTA(
                Transaccion, p_empgrupo_cod, p_emp_cod, p_cfcta_cod))
            {
                case 0: return VerificacionCfcta.CFCTA_NO_EXISTE;
                case 1: return VerificacionCfcta.CFCTA_VALIDO;
                case 2: return VerificacionCfcta.CFCTA_BORRADA;
                case 3: return VerificacionCfcta.CFCTA_NO_ES_HOJA;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Adds one line with account, amount and description to an entry created by
        /// AsientoFacturaCf, tied to the invoice key and the entry's year, diary and reference.
        /// </summary>
        public void LineasAsientoFacturaCf(string p_empgrupo_cod, string p_emp_cod, string p_factutipo_cod, int p_n_factura, string p_cfejer_cod, string p_cfatodiari_cod, int p_refer, string p_cfcta_cod, decimal p_importe, string p_concepto)
        {
            Enlace_gestion_docum_pkg.CREAR_ATOLINFAC_CF(
                Transaccion,p_empgrupo_cod, p_emp_cod, "V", p_factutipo_cod, p_n_factura,p_cfejer_cod,p_cfatodiari_cod,p_refer,p_cfcta_cod,p_importe,p_concepto, idioma.CultureInfo.Name, out var cfatolin_linea);

        }

        /// <summary>
        /// Checks the ledger account linked to a customer. Codes 0 to 2 describe whether a supplier
        /// or client account was created or assigned, and 3 means an account was found as a client.
        /// </summary>
        public VerificacionCfcta VerificaRsociaCfcta(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod)
        {
            switch (Enlace_gestion_docum_verif_pkg.VERIF_CTA_DE_RSOCIAL(
                Transaccion, p_empgrupo_cod, p_emp_cod, p_rsocial_cod))
            {
                case 0: return VerificacionCfcta.CFCTA_NO_TE_CREADO_CTA_PROV_CLIENTE;
                case 1: return VerificacionCfcta.CFCTA_NO_TE_ASIGNADA_CTA_PROV_CLIENTE;
                case 2: return VerificacionCfcta.CFCTA_YA_TE_ASIGNADO_CTA_PROV_CLIENTE;
                case 3: return VerificacionCfcta.CFCTA_ENCONTRADA_COMO_CLIENTE;
                // Codes outside 0 to 3 throw NotSupportedException.
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Checks whether an entry date is allowed in a diary. The date is sent at midnight, code 1
        /// means the diary is closed for that date, and only 2 means it is fine.
        /// </summary>
        public VerificacionFechaAsiento VefificaFechaAsiento(string p_empgrupo_cod, string p_emp_cod, string p_cfatoriari_cod, DateOnly p_f_asiento)
        {
             switch (Enlace_gestion_docum_verif_pkg.VERIF_FECHA_ATO(
                Transaccion, p_empgrupo_cod, p_emp_cod, p_cfatoriari_cod, p_f_asiento.ToDateTime(TimeOnly.MinValue)))
            {
                case 0: return VerificacionFechaAsiento.DIARIO_ERRÓNEO;
                case 1: return VerificacionFechaAsiento.DIARIO_CON_FECHA_CERRADO;
                case 2: return VerificacionFechaAsiento.DIARIO_CORRECTO;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Unlike the other decimal checks, VERIF_DIARIO returns its code directly instead of
        /// through an out parameter. Null or any value other than 0 and 1 throws
        /// NotSupportedException.
        /// </summary>
        public VerificacionGen VerificaDiario(string p_cfatodiari_cod)
        {
            decimal? p_cfatodiari = Enlace_gestion_docum_verif_pkg.VERIF_DIARIO(Transaccion, p_cfatodiari_cod);

            switch (p_cfatodiari)
            {
                case 0: return VerificacionGen.DIARIO_NO_EXISTE;
                case 1: return VerificacionGen.DIARIO_VALIDO;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Checks whether a supplier invoice number already exists for the customer, account and
        /// date. Here code 0 maps to the exists value and 1 to the does-not-exist value, so callers
        /// must compare against the enum names rather than assume the code order used elsewhere.
        /// </summary>
        public VerificacionS_Factura VerificaSFactura(string p_empgrupo_cod, string p_emp_cod, string p_rsocial_cod, string p_cfcta_cod, DateOnly p_f_factura,string p_s_factura)
        {
             switch (Enlace_gestion_docum_verif_pkg.VERIF_EXISTE_SU_FACTURA(
                Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_rsocial_cod, p_cfcta_cod, p_f_factura.ToDateTime(TimeOnly.MinValue), p_s_factura))
            {
                case 0: return VerificacionS_Factura.FACTURA_DELP_EXISTE;
                case 1: return VerificacionS_Factura.FACTURA_DELP_NO_EXISTE;
                default: throw new NotSupportedException();
            }
        }
    }
}
