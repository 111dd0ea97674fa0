namespace Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Proveedores;

/// <summary>
/// Caso de uso de creación de facturas de compra: solo lo que nombran los repositorios.
/// </summary>
public interface IFacturasCompraCrea
{
    /// <summary>Documento único aduanero de la factura: fecha y número.</summary>
    record Aduana(DateOnly F_dua, string N_dua);
}
