/*
 * Exercises the write paths of the client and supplier repositories on the seeded in-memory data.
 * xUnit builds a new Prueba, and so a new host and scope, for each test, so every test starts from
 * the same seed. Writes go through the scope's unit of work, so later reads in the same test see
 * them. In the refusals returned as records here, the message is set and the number is 0.
 */
using Dalrazo.GesDoc.Api.Repositorios.Abstracciones;
using static Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Proveedores.IFacturasCompraCrea;

namespace Dalrazo.GesDoc.Pruebas;

public class PruebasDeEscritura : Prueba
{
    /// <summary>
    /// Looks an invoice up by type and number in the company-wide list. Single throws when the row
    /// is gone, so the deletion check below uses DoesNotContain instead.
    /// </summary>
    private IRepositorioDeClientes.Factura Factura(string p_factutipo_cod, int p_n_factura) =>
        Clientes.FacturasTodoDameLista("B00000001", null!, null!, null, null).Single(f => (f.Factutipo_cod, f.N_factura) == (p_factutipo_cod, p_n_factura));

    [Fact]
    public void ContabilizaDescontabilizaYBorraUnaFactura()
    {
        // Accounting invoice FV 1 yields entry 1 of diary D1 in 2026 with a null message, and the
        // invoice then carries that diary, entry and line.
        Assert.Equal(new("2026", "D1", 1, null!), Clientes.FacturaContabiliza("G1", "E1", "FV", 1));
        var l_factura = Factura("FV", 1);
        Assert.Equal(("S", "D1", 1, 1), (l_factura.Contabilizada, l_factura.Cfatodiari_cod, l_factura.Cfatocab_refer, l_factura.Cfatolin_linea));
        Assert.Null(Clientes.FinalizaAsientoCf("G1", "E1", "2026", "D1", 1));
        // A second attempt is refused through the message rather than by an exception, and the
        // entry fields come back null.
        Assert.Equal(new(null!, null!, 0, "La factura ya está contabilizada"), Clientes.FacturaContabiliza("G1", "E1", "FV", 1));

        Clientes.FacturaContabilizaBorra("G1", "E1", "FV", 1);
        Assert.Equal(("N", null), (Factura("FV", 1).Contabilizada, Factura("FV", 1).Cfatocab_refer));
        // Removing the accounting deletes the entry itself, so finalizing it now reports that it
        // does not exist.
        Assert.Equal("El asiento no existe", Clientes.FinalizaAsientoCf("G1", "E1", "2026", "D1", 1));

        Clientes.FacturaBorra("G1", "E1", "FV", 1);
        Assert.DoesNotContain(Clientes.FacturasTodoDameLista("B00000001", null!, null!, null, null), f => f.N_factura == 1);
        // Deleting the invoice also clears its tax lines and its albaran links.
        Assert.Empty(Clientes.ImpuestosFacturas("G1", "E1", "FV", 1, null!, null!, null, null));
        Assert.Empty(Clientes.AlbaranesFactura("G1", "E1", "FV", 1, null!, null!, null, null));
    }

    [Fact]
    public void FacturaFinancieraConSuAsientoEnVentas()
    {
        Assert.Equal(new(null!, "FIN", 1), Clientes.CreaFacturaFinanciero("G1", "E1", "A11111111", "S-9", new(2026, 5, 1), 121, null, "01", null!, null!));
        Clientes.CrearImpu("G1", "E1", "FIN", 1, "IVA21", "G", 100, 100, 21, 21, 21);
        Assert.Equal("IVA 21%", Assert.Single(Clientes.ImpuestosFacturas("G1", "E1", "FIN", 1, null!, null!, null, null)).Cfivatimpu_des);
        var l_asiento = Clientes.AsientoFacturaCf("G1", "E1", "FIN", 1, "PL1", "D1", null);
        Assert.Equal(new("2026", "D1", 1, null!), l_asiento);
        Clientes.LineasAsientoFacturaCf("G1", "E1", "FIN", 1, "2026", "D1", 1, "430001", 121, "Cliente");
        Clientes.LineasAsientoFacturaCf("G1", "E1", "FIN", 1, "2026", "D1", 1, "700000", -100, "Ventas");
        // Lines of 121 and -100 sum to 21, not 0, so finalizing fails. Adding -21 on 472000 brings
        // the sum to 0, and the same call then returns null.
        Assert.StartsWith("El asiento no cuadra", Clientes.FinalizaAsientoCf("G1", "E1", "2026", "D1", 1));
        Clientes.LineasAsientoFacturaCf("G1", "E1", "FIN", 1, "2026", "D1", 1, "472000", -21, "IVA");
        Assert.Null(Clientes.FinalizaAsientoCf("G1", "E1", "2026", "D1", 1));
        var l_factura = Factura("FIN", 1);
        Assert.Equal(("S", "430001", 1), (l_factura.Contabilizada, l_factura.Cfcta_cod, l_factura.Cfatolin_linea));
    }

    [Fact]
    public void FacturaFinancieraConSuAsientoEnCompras()
    {
        Assert.Equal(new(null, "FIN", 1), Proveedores.CreaFacturaFinanciero("G1", "E1", "A22222222", "SP-1", new(2026, 5, 2), 60.5m, null, "01", null, null));
        // At a closed date the supplier repository throws InvalidOperationException, whereas the
        // client side returns the message in the record.
        Assert.Equal("El diario está cerrado en esa fecha", Assert.Throws<InvalidOperationException>(() => Proveedores.AsientoFacturaCf("G1", "E1", "FIN", 1, null, "D2", new(2026, 3, 31))).Message);
        Assert.Equal(new("2026", "D2", 1, null), Proveedores.AsientoFacturaCf("G1", "E1", "FIN", 1, null, "D2", new(2026, 5, 2)));
        Proveedores.LineasAsientoFacturaCf("G1", "E1", "FIN", 1, "2026", "D2", 1, "400002", -60.5m, "Proveedor");
        // A lone -60.5 line leaves the entry unbalanced. The +60.5 line below makes finalizing
        // return null.
        Assert.NotNull(Proveedores.FinalizaAsientoCf("G1", "E1", "2026", "D2", 1));
        Proveedores.LineasAsientoFacturaCf("G1", "E1", "FIN", 1, "2026", "D2", 1, "600000", 60.5m, "Compras");
        Assert.Null(Proveedores.FinalizaAsientoCf("G1", "E1", "2026", "D2", 1));
    }

    [Fact]
    public void ElAsientoNoSeCreaSinTerceroPlantillaODiarioAbierto()
    {
        // A22222222 is seeded only as a supplier, so client-side creation is refused. In this
        // record the message is the first field.
        Assert.Equal(new("El tercero no es cliente ni proveedor de la empresa", null!, 0), Clientes.CreaFacturaFinanciero("G1", "E1", "A22222222", "S-9", new(2026, 5, 1), 1, null, "01", null!, null!));
        Assert.Equal(new(null!, null!, 0, "La plantilla no existe"), Clientes.AsientoFacturaCf("G1", "E1", "FV", 1, "PLX", "D1", null));
        // Diary D2 is closed on 2026-03-31 and open on 2026-04-01.
        Assert.Equal(new(null!, null!, 0, "El diario está cerrado en esa fecha"), Clientes.AsientoFacturaCf("G1", "E1", "FV", 1, "PL1", "D2", new(2026, 3, 31)));
        Assert.Equal(new("2026", "D2", 1, null!), Clientes.AsientoFacturaCf("G1", "E1", "FV", 1, "PL1", "D2", new(2026, 4, 1)));
    }

    [Fact]
    public void FacturaDeCompraDeAlbaranes()
    {
        // Before invoicing, REF-C1 matches more than one albaran, namely 1 and 2, and the new
        // invoice GES 1 takes both over.
        Assert.Equal(IRepositorioDeProveedores.VerificacionDocumento.Hay_mas_de_una, Proveedores.VerificaCreaFacturaGv("G1", "E1", "A22222222", "REF-C1"));
        var l_nueva = Proveedores.CreaFacturaGestion("G1", "E1", "A22222222", "REF-C1", null, "SF-7", new(2026, 2, 1), new Aduana(new(2026, 1, 30), "DUA-1"), "01", "https://docs/sf7");
        Assert.Equal(new(null, "GES", 1), l_nueva);
        Assert.Equal([1, 2], Proveedores.AlbaranesFactura("G1", "E1", "GES", 1, null, null, null, null).Select(a => a.N_albaran));
        var l_factura = Assert.Single(Proveedores.FacturasTodosDameLista("B00000001", null, null, null, null));
        Assert.Equal((50m, "400002", 2, "01"), (l_factura.I_monext, l_factura.Cfcta_cod, l_factura.Ggclipr_cod, l_factura.Monedas_cod));
        // Once both albaranes are invoiced, the reference matches none, so a second creation with
        // it is refused.
        Assert.Equal(IRepositorioDeProveedores.VerificacionDocumento.No_existe, Proveedores.VerificaCreaFacturaGv("G1", "E1", "A22222222", "REF-C1"));
        Assert.Equal(new("No hay albaranes sin facturar del tercero con esa referencia", null, 0), Proveedores.CreaFacturaGestion("G1", "E1", "A22222222", "REF-C1", null, "SF-8", new(2026, 2, 1), null, "01", null));
    }
}
