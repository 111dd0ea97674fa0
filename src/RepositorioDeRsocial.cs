/*
 * Translates numeric result codes from database verification functions into VerificacionRsocial
 * values, for either a business name code or a company identifier. Each public method calls one
 * function of the statically imported Enlace_gestion_docum_verif_pkg inside the unit of work's
 * current transaction. It then switches on the returned code and returns the matching enum member.
 * A null result or any code outside the handled set raises NotSupportedException, so callers get
 * either a mapped value or an exception.
 */
using Microsoft.Extensions.DependencyInjection;
using Dalrazo.Bd.Servicios;
using Dalrazo.CasosDeUso.Atributos;
using Dalrazo.GesDoc.Api.Repositorios.Abstracciones;
using Dalrazo.GesDoc.Api.Repositorios.ProcesosDalrazo;

namespace Dalrazo.GesDoc.Api.Repositorios.ProcesosDalrazo
{
    using System;
    using System.Data;
    using Dalrazo.Bd.Llamadas;
    using static Dalrazo.Bd.Enlace_gestion_docum_verif_pkg;

    /// <summary>
    /// Registered as the IRepositorioDeRsocial implementation with scoped lifetime, so one instance
    /// is created per dependency injection scope.
    /// </summary>
    [Repositorio(typeof(IRepositorioDeRsocial), ServiceLifetime.Scoped)]
    public class RepositorioDeRsocial :IRepositorioDeRsocial
    {
        protected readonly IUnidadDeTrabajo unidadDeTrabajo;
        public RepositorioDeRsocial(IUnidadDeTrabajo p_unidadDeTrabajo)
        {

            unidadDeTrabajo = p_unidadDeTrabajo;
        }
        /// <summary>
        /// Read on each call rather than cached, so every query runs in whatever transaction the
        /// unit of work holds at that moment.
        /// </summary>
        private System.Data.IDbTransaction Transaccion => unidadDeTrabajo.Transaccion;
        public IRepositorioDeRsocial.VerificacionRsocial VerificaDireccion(string p_rsocial_cod)
        {
            // Codes 0, 1 and 2 are mapped; for example, a result of 1 yields
            // IvaReidenteDireccionVarios.
            var lb_valor = VERIF_RSOCIAL_RSOCDIR(Transaccion, p_rsocial_cod);
            IRepositorioDeRsocial.VerificacionRsocial r_salida;
            if (lb_valor is not null)
            {
                switch (lb_valor)
                {
                    case 0M:
                        {
                            r_salida = IRepositorioDeRsocial.VerificacionRsocial.NoIvaNoCambioDireccion;
                            break;
                        }
                    case 1M:
                        {
                            r_salida = IRepositorioDeRsocial.VerificacionRsocial.IvaReidenteDireccionVarios;
                            break;
                        }
                    case 2M:
                        {
                            r_salida = IRepositorioDeRsocial.VerificacionRsocial.IvaGeneralYAutorizado;
                            break;
                        }
                    default:
                        {
                            // Any other code, such as 3, is rejected rather than given a fallback
                            // value.
                            throw new System.NotSupportedException();
                        }
                }
            }
            else
            {
                // A null result from the function is treated the same as an unknown code.
                throw new System.NotSupportedException();
            }
            return r_salida;
        }
        public IRepositorioDeRsocial.VerificacionRsocial VerificaEmpresa(string p_rsocial_emp)
        {
            // Uses the same code range as VerificaDireccion, but codes 1 and 2 map the other way
            // round: 1 gives IvaGeneralYAutorizado and 2 gives IvaReidenteDireccionVarios.
            var lb_valor = VERIF_GRUPO_EMP_CIF(Transaccion, p_rsocial_emp);
            IRepositorioDeRsocial.VerificacionRsocial r_salida;
            if (lb_valor is not null)
            {
                switch (lb_valor)
                {
                    case 0M:
                        {
                            r_salida = IRepositorioDeRsocial.VerificacionRsocial.NoIvaNoCambioDireccion;
                            break;
                        }
                    case 1M:
                        {
                            r_salida = IRepositorioDeRsocial.VerificacionRsocial.IvaGeneralYAutorizado;
                            break;
                        }
                    case 2M:
                        {
                            r_salida = IRepositorioDeRsocial.VerificacionRsocial.IvaReidenteDireccionVarios;
                            break;
                        }
                    default:
                        {
                            throw new System.NotSupportedException();
                        }
                }
            }
            else
            {
                throw new System.NotSupportedException();
            }
            return r_salida;
        }
        public IRepositorioDeRsocial.VerificacionRsocial VerificaRsocial(string p_rsocial_cod)
        {
            // This function accepts four codes, 0 to 3, one more than the other two methods, and
            // adds the RsocialOK and RsocialExiste outcomes for 0 and 1.
            var lf_valor = VERIF_RSOCIAL(Transaccion, p_rsocial_cod);
            // This starting value is overwritten on every path that returns, and a null or
            // unrecognised code throws before it could be returned.
            var lf_salida = IRepositorioDeRsocial.VerificacionRsocial.RsocialOK;
            if ((lf_valor != null)) 
            {
                switch (lf_valor)
                {
                    case 0M:
                        {
                            lf_salida = IRepositorioDeRsocial.VerificacionRsocial.RsocialOK;
                            break;
                        }
                    case 1M:
                        {
                            lf_salida = IRepositorioDeRsocial.VerificacionRsocial.RsocialExiste;
                            break;
                        }
                    case 2M:
                        {
                            // Codes 2 and 3 here correspond to codes 2 and 1 of VerificaDireccion
                            // respectively.
                            lf_salida = IRepositorioDeRsocial.VerificacionRsocial.IvaGeneralYAutorizado;
                            break;
                        }
                    case 3M:
                        {
                            lf_salida = IRepositorioDeRsocial.VerificacionRsocial.IvaReidenteDireccionVarios;
                            break;
                        }
                    default:
                        {
                            // Negative codes or codes above 3 throw.
                            throw new System.NotSupportedException();
                        }
                }
            } 
            else
            {
                // A null result from the function throws, just like an unknown code.
                throw new System.NotSupportedException();
            }
            return lf_salida;
        }
    }
}
