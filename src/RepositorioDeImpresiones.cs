/*
 * Fetches a report template from a database package call and wraps it in a Plantilla. The caller's
 * group, company, type, module, document type and option strings are passed through unchanged. The
 * call runs on the transaction of the injected unit of work.
 */
using Microsoft.Extensions.DependencyInjection;
using Dalrazo.Bd.Servicios;
using Dalrazo.CasosDeUso.Atributos;
using System.Data;
using static  Dalrazo.Bd.Enlace_gestion_docum_pkg;
using static Dalrazo.GesDoc.Api.Repositorios.Abstracciones.IRepositorioDeImpresiones;

namespace Dalrazo.GesDoc.Api.Repositorios.ProcesosDalrazo
{
    /// <summary>
    /// Scoped registration, so this instance shares the unit of work of the same scope.
    /// </summary>
    [Repositorio(typeof(Abstracciones.IRepositorioDeImpresiones), ServiceLifetime.Scoped)]
    public class RepositorioDeImpresiones : Abstracciones.IRepositorioDeImpresiones
    {
        protected readonly IUnidadDeTrabajo unidadDeTrabajo;

        /// <summary>
        /// Constructor
        /// </summary>
        public RepositorioDeImpresiones(IUnidadDeTrabajo unidadDeTrabajo)
        {
            this.unidadDeTrabajo = unidadDeTrabajo;
        }

        /// <summary>
        /// Evaluated on each use rather than stored at construction.
        /// </summary>
        IDbTransaction Transaccion => unidadDeTrabajo.Transaccion;

    

        public Plantilla DameInforme(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_modulo, string p_tipoDocumento, string p_opcion)
        {
            // The raw package result goes straight into the Plantilla constructor with no checks
            // or mapping here.
            return new Plantilla(Transaccion.DAME_PLANTILLA(p_empgrupo_cod,
                                                                p_emp_cod,
                                                                p_tip_vc,
                                                                p_modulo,
                                                                p_tipoDocumento,
                                                                p_opcion));
        }
    }
}
