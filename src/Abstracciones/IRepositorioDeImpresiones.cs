namespace Dalrazo.GesDoc.Api.Repositorios.Abstracciones;

/// <summary>
/// Repositorio de las plantillas de impresión del ERP Dalrazo.
/// </summary>
public interface IRepositorioDeImpresiones
{
    Plantilla DameInforme(string p_empgrupo_cod, string p_emp_cod, string p_tip_vc, string p_modulo, string p_tipoDocumento, string p_opcion);

    record Plantilla(string Informe);
}
