/*
 * Looks up a company's group and company codes by its business name and lists that company's
 * accounts of type "G" through database package calls. CuentasGasto first calls RsocialEmpresa,
 * then builds one options string from the filter, ordering and paging arguments, and maps each
 * returned row to a Cuenta. Both methods run on the transaction held by the injected unit of work.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalrazo.Bd.Servicios;
using Dalrazo.CasosDeUso.Atributos;
using Dalrazo.Filtros;
using static Dalrazo.Bd.Enlace_gestion_docum_pkg;
using static Dalrazo.GesDoc.Api.Repositorios.Abstracciones.IRepositorioDeCuentas;

namespace Dalrazo.GesDoc.Api.Repositorios.ProcesosDalrazo
{
    /// <summary>
    /// Registered as the scoped implementation of the accounts interface, so it shares the
    /// request's unit of work.
    /// </summary>
    [Repositorio(typeof(Abstracciones.IRepositorioDeCuentas), ServiceLifetime.Scoped)]
    public class RepositorioDeCuentas : Abstracciones.IRepositorioDeCuentas
    {
        protected readonly IUnidadDeTrabajo unidadDeTrabajo;

        /// <summary>
        /// Constructor
        /// </summary>
        public RepositorioDeCuentas(IUnidadDeTrabajo unidadDeTrabajo)
        {
            this.unidadDeTrabajo = unidadDeTrabajo;
        }
        /// <summary>
        /// Read on every access, so each call uses whatever transaction the unit of work holds at
        /// that moment.
        /// </summary>
        IDbTransaction Transaccion => unidadDeTrabajo.Transaccion;

        /// <inheritdoc/>
        public IEnumerable<Cuenta> CuentasGasto(string p_rsocial_emp, Condicion p_filtros, Ordenacion p_orden, int? p_pagina, int? p_elementos)
        {
            // Every listing first makes a separate database call to resolve the codes from the
            // business name.
            var empresa = RsocialEmpresa(p_rsocial_emp);

            string l_opciones = Filtros.LlamadasDalrazo.OpcionesListado(p_filtros, p_orden, p_pagina, p_elementos);

            // ToArray reads all rows at once, before the transaction can change.
            return Transaccion.DAME_LISTADO_TIPO_CUENTAS(
                    empresa.Empgrupo_cod, empresa.Emp_cod, "G", l_opciones).Select(p => new Cuenta(
                        p.CFCTA_COD,
                        p.CFCTA_NOM,
                        p.TIPBAL_APIG,
                        p.TIPBAL_APIG_DES)
                    ).ToArray();
        }

        /// <inheritdoc/>
        public Empresa RsocialEmpresa(string p_rsocial_emp)
        {
            Transaccion.DAME_GRUPO_EMP_CIF(p_rsocial_emp, out string emp_grupo, out string emp_cod, out string v_retval);

            // The third output value becomes the third argument of Empresa.
            return new Empresa(emp_grupo, emp_cod, v_retval);
        }
    }
}
