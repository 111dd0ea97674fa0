namespace Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Proveedores;

/// <summary>
/// Caso de uso de la lista de cuentas contables de proveedores: solo lo que nombran los repositorios.
/// </summary>
public interface IProveedoresCuentasDameLista
{
    record Cuentas
    {
        /// <summary>Valor S/N del campo APTESDIR_SN de la cuenta.</summary>
        public enum Aptesdir { S, N }
    }
}
