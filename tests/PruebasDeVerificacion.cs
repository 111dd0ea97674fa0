/*
 * Pins the enum results of the verification methods for known seeded inputs. Most assertions map
 * an input array through a method with Select and compare the whole sequence in order, so each
 * expected value matches the input at the same position. Client and supplier repositories answer
 * with different enums, and inputs that differ on the client side can read the same or reversed on
 * the supplier side. The last test writes a row through Ejecuta to show a result following a
 * column value.
 */
using Dalrazo.GesDoc.Api.Repositorios.Abstracciones;
using static Dalrazo.GesDoc.Api.Repositorios.Abstracciones.IRepositorioDeClientes;
using Proveedor = Dalrazo.GesDoc.Api.Repositorios.Abstracciones.IRepositorioDeProveedores;
using Rsocial = Dalrazo.GesDoc.Api.Repositorios.Abstracciones.IRepositorioDeRsocial.VerificacionRsocial;

namespace Dalrazo.GesDoc.Pruebas;

public class PruebasDeVerificacion : Prueba
{
    [Fact]
    public void VerificacionesDeDocumentos()
    {
        // REF-A2 is already imported. REF-A1 reads unchanged with 100 and changed with 99, so the
        // last argument is compared against the stored albaran.
        Assert.Equal([VerificacionAlbaran.ALBARAN_NO_EXISTE, VerificacionAlbaran.ALBARAN_YA_IMPORTADO, VerificacionAlbaran.ALBARAN_VALIDO_SENSE_CANVIS,
            VerificacionAlbaran.ALBARAN_VALIDO_AMB_CANVIS],
            [Clientes.VerificaAlbaran("G1", "E1", "A11111111", "X", null), Clientes.VerificaAlbaran("G1", "E1", "A11111111", "REF-A2", 40),
            Clientes.VerificaAlbaran("G1", "E1", "A11111111", "REF-A1", 100), Clientes.VerificaAlbaran("G1", "E1", "A11111111", "REF-A1", 99)]);
        // For REF-P1 the last argument decides between unchanged, with null, and changed, with 1.
        Assert.Equal([VerificacionPedido.PEDIDO_NO_EXISTE, VerificacionPedido.PEDIDO_YA_IMPORTADO, VerificacionPedido.PEDIDO_YA_EXISTE_SENSE_CANVIS,
            VerificacionPedido.PEDIDO_YA_EXISTE_AMB_CANVIS],
            [Clientes.VerificaPedido("G1", "E1", "A11111111", "X", null), Clientes.VerificaPedido("G1", "E1", "A11111111", "REF-P2", null),
            Clientes.VerificaPedido("G1", "E1", "A11111111", "REF-P1", null), Clientes.VerificaPedido("G1", "E1", "A11111111", "REF-P1", 1)]);
        // In each of the three import checks, numbers 9, 2 and 1 give missing, imported and valid
        // in turn.
        Assert.Equal([VerificacionDocumento.PEDIDO_NO_EXISTE, VerificacionDocumento.PEDIDO_YA_IMPORTADO, VerificacionDocumento.PEDIDO_VALIDO],
            new[] { 9, 2, 1 }.Select(n => Clientes.VerifPedidoImp("G1", "E1", "PV", n, "A11111111")));
        Assert.Equal([VerificacionDocumento.ALBARAN_NO_EXISTE, VerificacionDocumento.ALBARAN_YA_IMPORTADO, VerificacionDocumento.ALBARAN_VALIDO],
            new[] { 9, 2, 1 }.Select(n => Clientes.VerifAlbaranImp("G1", "E1", "AV", n, "A11111111")));
        Assert.Equal([VerificacionDocumento.FACTURA_NO_EXISTE, VerificacionDocumento.FACTURA_YA_IMPORTADO, VerificacionDocumento.FACTURA_VALIDO],
            new[] { 9, 2, 1 }.Select(n => Clientes.VerifFacturaImp("G1", "E1", "FV", n, "A11111111")));
        // Invoice 3 is seeded as already accounted and invoice 2 as imported.
        Assert.Equal([VerificacionFacturas.FACTURA_NO_EXISTE, VerificacionFacturas.FACTURA_YA_CONTABILIZADA, VerificacionFacturas.FACTURA_YA_IMPORTADA,
            VerificacionFacturas.FACTURA_VALIDO], new[] { 9, 3, 2, 1 }.Select(n => Clientes.VerificaFacturaContabiliza("G1", "E1", "FV", n)));
        // Only the year differs, so the search for S-1 depends on it: 2026 finds it and 2025 does
        // not.
        Assert.Equal([VerificacionS_Factura.FACTURA_DELP_EXISTE, VerificacionS_Factura.FACTURA_DELP_NO_EXISTE],
            new[] { 2026, 2025 }.Select(a => Clientes.VerificaSFactura("G1", "E1", "A11111111", "430001", new(a, 6, 1), "S-1")));

        // El lado de compras lee los mismos códigos con sus propios nombres.
        Assert.Equal(Proveedor.VerificacionAlbaran.Hay_mas_de_uno, Proveedores.VerificaAlbaran("G1", "E1", "A22222222", "REF-C1", 50));
        Assert.Equal(Proveedor.VerificacionPedido.Pedido_finalizado, Proveedores.VerificaPedido("G1", "E1", "A22222222", "REF-PC", 1));
        Assert.Equal(Proveedor.VerificacionDocumento.Hay_mas_de_una, Proveedores.VerifPedidoImp("G1", "E1", "PC", 1, "A22222222"));
        // Number 9, missing on the client side, reads Ok through the supplier repository.
        Assert.Equal(Proveedor.VerificacionDocumento.Ok, Proveedores.VerifAlbaranImp("G1", "E1", "AC", 9, "A22222222"));
        Assert.Equal(Proveedor.VerificacionDocumento.Ok, Proveedores.VerifFacturaImp("G1", "E1", "FC", 9, "A22222222"));
        Assert.Equal(Proveedor.VerificacionFacturas.Ok, Proveedores.VerificaFactura("G1", "E1", "FC", 9, "A22222222"));
        Assert.Equal(Proveedor.VerificacionFacturas.Ok, Proveedores.VerificaFacturaContabiliza("G1", "E1", "FC", 9));
        Assert.Equal(Proveedor.VerificacionS_Factura.S_Factura_existe, Proveedores.VerificaSFactura("G1", "E1", "A22222222", "400002", new(2026, 1, 1), "X"));
        // EUR, valid on the client side, reads No_existe here.
        Assert.Equal(Proveedor.VerificacionDocumento.No_existe, Proveedores.VerificaIso("EUR"));
    }

    [Fact]
    public void VerificacionesDeDatosMaestros()
    {
        // A22222222 is not a client, A11111111 is active and A33333333 is marked deleted.
        Assert.Equal([VerificacionCliente.CLIENTE_NO_EXISTE, VerificacionCliente.CLIENTE_YA_EXISTE, VerificacionCliente.CLIENTE_BORRADO],
            new[] { "A22222222", "A11111111", "A33333333" }.Select(r => Clientes.VerificaCliente("G1", "E1", r)));
        Assert.Equal(Proveedor.VerificacionProveedor.No_existe, Proveedores.VerificaProveedor("G1", "E1", "A22222222"));
        // Account 43 exists but is not a leaf, and 400003 reads as deleted.
        Assert.Equal([VerificacionCfcta.CFCTA_NO_EXISTE, VerificacionCfcta.CFCTA_VALIDO, VerificacionCfcta.CFCTA_BORRADA, VerificacionCfcta.CFCTA_NO_ES_HOJA],
            new[] { "X", "430001", "400003", "43" }.Select(c => Clientes.VerificaCfcta("G1", "E1", c)));
        Assert.Equal(Proveedor.VerificacionCfcta.No_Existe, Proveedores.VerificaCfcta("G1", "E1", "400002"));
        // B00000001 is the company itself, and the four inputs walk through the client-account
        // outcomes one by one.
        Assert.Equal([VerificacionCfcta.CFCTA_NO_TE_CREADO_CTA_PROV_CLIENTE, VerificacionCfcta.CFCTA_NO_TE_ASIGNADA_CTA_PROV_CLIENTE,
            VerificacionCfcta.CFCTA_YA_TE_ASIGNADO_CTA_PROV_CLIENTE, VerificacionCfcta.CFCTA_ENCONTRADA_COMO_CLIENTE],
            new[] { "B00000001", "A33333333", "A22222222", "A11111111" }.Select(r => Clientes.VerificaRsociaCfcta("G1", "E1", r)));
        Assert.Equal(Proveedor.VerificacionCfcta.Tipo_incorrecto, Proveedores.VerificaRsociaCfcta("G1", "E1", "A22222222"));
        // Account 430001 belongs to A11111111, while 400002 does not.
        Assert.Equal([VerificacionGen.RSOCIAL_CON_CTA_VALIDO, VerificacionGen.RSOCIAL_CON_CTA_ERROR],
            new[] { "430001", "400002" }.Select(c => Clientes.VerificaRsocialConCfcta("G1", "E1", "A11111111", c)));
        Assert.Equal(Proveedor.VerificacionGen.Incorrecto, Proveedores.VerificaRsocialConCfcta("G1", "E1", "A22222222", "400002"));
        // Code 2 is the ggclipr of A22222222, as on the GES invoice in PruebasDeEscritura, and
        // code 1 gives No_existe.
        Assert.Equal([Proveedor.VerificacionDocumento.Ok, Proveedor.VerificacionDocumento.No_existe],
            new[] { 2, 1 }.Select(c => Proveedores.VerificaRsocialConGgclipr("G1", "A22222222", c)));
        Assert.Equal([VerificacionGen.CFIVATIMPU_VALIDO, VerificacionGen.CFIVATIMPU_NO_EXISTE, VerificacionGen.CFIVATIP_VALIDO, VerificacionGen.CFIVATIP_NO_EXISTE,
            VerificacionGen.PLANTILLA_VALIDO, VerificacionGen.PLANTILLA_NO_EXISTE, VerificacionGen.DIARIO_VALIDO, VerificacionGen.DIARIO_NO_EXISTE],
            [Clientes.VerificaCfivaTimpu("IVA21"), Clientes.VerificaCfivaTimpu("X"), Clientes.VerificaCfivatip("G"), Clientes.VerificaCfivatip("X"),
            Clientes.VerificaPlantilla("G1", "E1", "PL1"), Clientes.VerificaPlantilla("G1", "E1", "X"), Clientes.VerificaDiario("D1"), Clientes.VerificaDiario("X")]);
        // For the same inputs the supplier side reads opposite: the known IVA21 and PL1 read
        // Incorrecto, and the unknown X reads Ok.
        Assert.Equal([Proveedor.VerificacionGen.Incorrecto, Proveedor.VerificacionGen.Ok, Proveedor.VerificacionGen.Incorrecto, Proveedor.VerificacionGen.Ok],
            [Proveedores.VerificaCfivaTimpu("IVA21"), Proveedores.VerificaCfivatip("X"), Proveedores.VerificaPlantilla("G1", "E1", "PL1"), Proveedores.VerificaDiario("X")]);
        // Diary DX does not exist. D2 is closed on 2026-03-01 and open on 2026-04-01.
        Assert.Equal([VerificacionFechaAsiento.DIARIO_ERRÓNEO, VerificacionFechaAsiento.DIARIO_CON_FECHA_CERRADO, VerificacionFechaAsiento.DIARIO_CORRECTO],
            new[] { ("DX", 1), ("D2", 3), ("D2", 4) }.Select(d => Clientes.VefificaFechaAsiento("G1", "E1", d.Item1, new(2026, d.Item2, 1))));
        Assert.Equal(Proveedor.VerificacionFechaAsiento.Cerrado, Proveedores.VefificaFechaAsiento("G1", "E1", "D2", new(2026, 3, 31)));
    }

    [Fact]
    public void VerificacionesDeTerceros()
    {
        var l_rsocial = Da<IRepositorioDeRsocial>();
        // An unknown CIF reads RsocialOK here, while VerificaDireccion and VerificaEmpresa throw
        // NotSupportedException for it.
        Assert.Equal([Rsocial.RsocialOK, Rsocial.RsocialExiste, Rsocial.IvaGeneralYAutorizado, Rsocial.IvaReidenteDireccionVarios],
            new[] { "Z99999999", "A33333333", "A11111111", "A22222222" }.Select(l_rsocial.VerificaRsocial));
        Assert.Equal([Rsocial.NoIvaNoCambioDireccion, Rsocial.IvaReidenteDireccionVarios, Rsocial.IvaGeneralYAutorizado],
            new[] { "A33333333", "A22222222", "A11111111" }.Select(l_rsocial.VerificaDireccion));
        Assert.Throws<NotSupportedException>(() => l_rsocial.VerificaDireccion("Z99999999"));
        Assert.Equal([Rsocial.NoIvaNoCambioDireccion, Rsocial.IvaGeneralYAutorizado], new[] { "B00000002", "B00000001" }.Select(l_rsocial.VerificaEmpresa));
        // Ejecuta writes in the same unit-of-work transaction the repository reads from. Adding a
        // row with IVA R therefore turns B00000002 from NoIvaNoCambioDireccion into
        // IvaReidenteDireccionVarios.
        Ejecuta("INSERT INTO RSOCIAL (RSOCIAL_COD, IVA) VALUES ('B00000002', 'R')");
        Assert.Equal(Rsocial.IvaReidenteDireccionVarios, l_rsocial.VerificaEmpresa("B00000002"));
        Assert.Throws<NotSupportedException>(() => l_rsocial.VerificaEmpresa("Z99999999"));
    }
}
