namespace Dalrazo.GesDoc.Api.Repositorios.Abstracciones;

/// <summary>
/// Repositorio de verificaciones de terceros (razones sociales) del ERP Dalrazo.
/// </summary>
public interface IRepositorioDeRsocial
{
    VerificacionRsocial VerificaDireccion(string p_rsocial_cod);
    VerificacionRsocial VerificaEmpresa(string p_rsocial_emp);
    VerificacionRsocial VerificaRsocial(string p_rsocial_cod);

    enum VerificacionRsocial { RsocialOK, RsocialExiste, NoIvaNoCambioDireccion, IvaGeneralYAutorizado, IvaReidenteDireccionVarios }
}
