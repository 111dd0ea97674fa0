namespace Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Clientes;

/// <summary>
/// Caso de uso de la lista de cuentas contables de clientes: solo lo que nombran los repositorios.
/// </summary>
public interface IClientesCuentasDameLista
{
    record Cuentas
    {
        /// <summary>Valor S/N del campo APTESDIR_SN de la cuenta.</summary>
        public enum Aptesdir { S, N }
    }
}
