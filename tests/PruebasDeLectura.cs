/*
 * Checks the read paths of the repositories against the rows seeded from datos.sql, without
 * writing anything. Each test resolves repositories from the shared scope. It compares whole
 * records, tuples or ordered lists, so a change in field order, list order or the value reported
 * for absent data shows up as a failure.
 */
using Dalrazo.Filtros;
using Dalrazo.GesDoc.Api.Repositorios.Abstracciones;
using Dalrazo.GesDoc.Api.Repositorios.ProcesosDalrazo;
using static Dalrazo.GesDoc.Api.CasosDeUso.Abstracciones.Clientes.IClientesCuentasDameLista.Cuentas;

namespace Dalrazo.GesDoc.Pruebas;

public class PruebasDeLectura : Prueba
{
    [Fact]
    public void ElHostResuelveLosCincoRepositorios()
    {
        // Programa.Compone must bind each interface to exactly this class. IsType also fails for a
        // subclass or a wrapper.
        Assert.IsType<RepositorioDeClientes>(Da<IRepositorioDeClientes>());
        Assert.IsType<RepositorioDeProveedores>(Da<IRepositorioDeProveedores>());
        Assert.IsType<RepositorioDeCuentas>(Da<IRepositorioDeCuentas>());
        Assert.IsType<RepositorioDeImpresiones>(Da<IRepositorioDeImpresiones>());
        Assert.IsType<RepositorioDeRsocial>(Da<IRepositorioDeRsocial>());
    }

    [Fact]
    public void EmpresaDeUnCif()
    {
        Assert.Equal(new("G1", "E1", "B00000001"), Clientes.RsocialEmpresa("B00000001"));
        Assert.Equal(new("G1", "E2", "B00000002"), Proveedores.RsocialEmpresa("B00000002"));
        // An unknown CIF gives a record of nulls, not a null reference.
        Assert.Equal(new(null!, null!, null!), Da<IRepositorioDeCuentas>().RsocialEmpresa("Z99999999"));
    }

    [Fact]
    public void ClientesListaYFicha()
    {
        Assert.Equal([1, 3], Clientes.DameListaCliente("B00000001", null!, null!, null, null).Select(c => c.Ggclipr_cod));
        Assert.Equal(new(1, "Cliente Uno", "A11111111", "Cliente Uno", "Calle Sol 2", "28001", "Madrid", "Madrid", "España"),
            Clientes.ClienteDameFicha("B00000001", "A11111111"));
        // Company B00000002 has no clients, so its list is empty rather than an error.
        Assert.Empty(Clientes.DameListaCliente("B00000002", null!, null!, null, null));
    }

    [Fact]
    public void ProveedoresListaYFichaConComillaNula()
    {
        Assert.Equal(["A22222222"], Proveedores.DameListaProveedores("B00000001", null, null, null, null).Select(p => p.Rsocial_cod));
        Assert.Equal("Portugal", Proveedores.ProveedorDameFicha("B00000001", "A22222222")!.Pais_nom);
        // A code containing a quote returns null on the supplier side but throws FormatException
        // on the client side, and both outcomes are asserted here.
        Assert.Null(Proveedores.ProveedorDameFicha("B00000001", "A2'"));
        Assert.Throws<FormatException>(() => Clientes.ClienteDameFicha("B00000001", "A1'"));
    }

    [Fact]
    public void CuentasContablesDeClientesYProveedores()
    {
        var l_cliente = Clientes.ClientesCuentasContablesFicha("B00000001", "430001");
        // A client account with no end date reports DateOnly.MinValue in F_baja, whereas the
        // supplier ficha for 400002 below reports null for that case.
        Assert.Equal((Aptesdir.S, 6, "Ventas", DateOnly.MinValue, "Libro de ventas"), (l_cliente.Aptesdir_sn,
            l_cliente.Nivel_cta, l_cliente.Contrapartida_nom, l_cliente.F_baja, l_cliente.Cfivalibro_des));
        Assert.Equal(["400002", "400003"], Proveedores.ProveedorCuentasContablesLista("B00000001", null, null, null, null).Select(c => c.Cfcta_cod));
        Assert.Equal(new DateOnly(2026, 6, 30), Proveedores.ProveedorCuentasContablesFicha("B00000001", "400003")!.F_baja);
        Assert.Null(Proveedores.ProveedorCuentasContablesFicha("B00000001", "400002")!.F_baja);
        Assert.Null(Proveedores.ProveedorCuentasContablesFicha("B00000001", "4'"));
    }

    [Fact]
    public void CuentasDeGasto()
    {
        Assert.Equal([new("600000", "Compras", "GA", "Gastos")], Da<IRepositorioDeCuentas>().CuentasGasto("B00000001", null!, null!, null, null));
    }

    [Fact]
    public void AlbaranesYPedidosDeUnAlbaran()
    {
        var l_albaran = Assert.Single(Clientes.AlbaranesDameLista("G1", "E1", "A11111111", "REF-A1", null!, null!, null, null));
        Assert.Equal(("AV", 1, new DateOnly(2026, 1, 15), "Pendiente", "Ana"), (l_albaran.Ggalbtip_cod, l_albaran.N_albaran,
            l_albaran.F_alb, l_albaran.Ggestado_des, l_albaran.Usrnom_nom));
        // Supplier albaranes 1 and 2 are the ones PruebasDeEscritura later invoices together as
        // GES 1.
        Assert.Equal([1, 2], Proveedores.AlbaranesTodosDameLista("G1", "E1", null, null, null, null).Select(a => a.N_albaran));
        Assert.Equal(2, Assert.Single(Clientes.AlbaranesFactura("G1", "E1", "FV", 1, null!, null!, null, null)).N_albaran);
        var l_pedido = Assert.Single(Clientes.PedidosAlbaran("G1", "E1", "AV", 1, null!, null!, null, null));
        Assert.Equal(("PV", 1), (l_pedido.Ggpedtip_cod, l_pedido.N_pedido));
        // The client albaran key AV 1 finds no pedidos through the supplier repository.
        Assert.Empty(Proveedores.PedidosAlbaran("G1", "E1", "AV", 1, null, null, null, null));
    }

    [Fact]
    public void PedidosPorTerceroYReferenciaYTodos()
    {
        Assert.Equal(1, Assert.Single(Clientes.PedidosDameLista("G1", "E1", "A11111111", "REF-P1", null, null!, null!, null, null)).N_pedido);
        // The six-argument overload returns pedidos 1 and 2 of the company.
        Assert.Equal([1, 2], Clientes.PedidosDameLista("G1", "E1", null!, null!, null, null).Select(p => p.N_pedido));
        Assert.Equal("REF-PC", Assert.Single(Proveedores.PedidosTodosDameLista("G1", "E1", null, null, null, null)).Su_ref_ped);
    }

    [Fact]
    public void FacturasYSusImpuestos()
    {
        Assert.Equal([1, 2, 3], Clientes.FacturasDameLista("G1", "E1", "A11111111", null!, null!, null, null).Select(f => f.N_factura));
        // B00000001 starts with no supplier invoices. That is why the GES invoice created in
        // PruebasDeEscritura is the single row of this list afterwards.
        Assert.Empty(Proveedores.FacturasTodosDameLista("B00000001", null, null, null, null));
        var l_impuesto = Assert.Single(Clientes.ImpuestosFacturas("G1", "E1", "FV", 1, null!, null!, null, null));
        Assert.Equal(("IVA 21%", 100m, 21m, 21m), (l_impuesto.Cfivatimpu_des, l_impuesto.I_basmonemp,
            l_impuesto.Pj_iva, l_impuesto.I_ivamonemp));
    }

    [Fact]
    public void ClasificacionesDeUnTercero()
    {
        Assert.Equal([new("ZONA", "Zona", "NORTE", "Norte", "N1", 1, "Cliente Uno")], Clientes.ClasificacionDameLista("B00000001", "A11111111", null!, null!, null, null));
        Assert.Empty(Proveedores.ClasificacionDameLista("B00000001", "A11111111", null, null, null, null));
    }

    [Fact]
    public void ImpuestosDeUnaCuentaConLaDescripcionDelImpuesto()
    {
        Assert.Equal([new("IVA21", "IVA 21%", "G", "General")], Clientes.ImpuestosCuenta("B00000001", "430001", null!, null!, null, null));
        Assert.Equal([new("IVA21", "IVA 21%", "G", "General")], Proveedores.ImpuestosCuenta("B00000001", "400002", null, null, null, null));
    }

    [Fact]
    public void MonedaDalrazoYSuVerificacion()
    {
        // USD turns into code 02, and an unseeded JPY gives null. VerificaIso reports the same
        // distinction as an enum.
        Assert.Equal("02", Clientes.MonedaDalrazo("USD"));
        Assert.Null(Proveedores.MonedaDalrazo("JPY"));
        Assert.Equal(IRepositorioDeClientes.VerificacionDocumento.MONEDA_VALIDA, Clientes.VerificaIso("EUR"));
        Assert.Equal(IRepositorioDeClientes.VerificacionDocumento.MONEDA_NO_EXISTE, Clientes.VerificaIso("JPY"));
    }

    [Fact]
    public void PlantillaDeImpresion()
    {
        Assert.Equal("factura_ventas.rpt", Da<IRepositorioDeImpresiones>().DameInforme("G1", "E1", "V", "FAC", "FACTURA", "1").Informe);
    }

    [Fact]
    public void OpcionesDeListadoFiltranOrdenanYPaginan()
    {
        // Both options are parsed from text. The filter keeps A11111111's invoices with
        // contabilizada N, which drops invoice 3.
        var l_filtro = Condicion.Crea("(rsocial_cod:'A11111111',contabilizada:'N')");
        Assert.Equal([2, 1], Clientes.FacturasTodoDameLista("B00000001", l_filtro, Ordenacion.Crea("(n_factura:desc)"), null, null)
            .Select(f => f.N_factura));
        // The trailing numbers act as a one-based page and a page size: from the filtered list [2,
        // 1], page 2 of size 1 is [1].
        Assert.Equal([1], Clientes.FacturasTodoDameLista("B00000001", l_filtro, Ordenacion.Crea("(n_factura:desc)"), 2, 1)
            .Select(f => f.N_factura));
        // Descending contabilizada puts S before N, so invoice 3 leads and page 1 of size 1 is
        // [3].
        Assert.Equal([3], Clientes.FacturasTodoDameLista("B00000001", null!, Ordenacion.Crea("(contabilizada:desc,n_factura:asc)"), 1, 1)
            .Select(f => f.N_factura));
    }
}
