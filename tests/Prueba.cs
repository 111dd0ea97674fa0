using Dalrazo.Bd.Servicios;
using Dalrazo.GesDoc.Api.Repositorios.Abstracciones;
using Dalrazo.GesDoc.Ejemplo;
using Dapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Dalrazo.GesDoc.Pruebas;

/// <summary>
/// Base de las pruebas: el host compuesto como lo hace el arranque, sobre una base en memoria con los datos de datos.sql.
/// Cada prueba trabaja en un ámbito (una unidad de trabajo).
/// </summary>
public abstract class Prueba : IDisposable
{
    private readonly IHost host;
    private readonly IServiceScope ambito;

    protected Prueba()
    {
        var l_constructor = Programa.Compone();
        // Set before Build so the host opens an in-memory SQLite database; its data lasts only
        // while that connection is open, so each test starts from datos.sql alone.
        l_constructor.Configuration["ConnectionStrings:Dalrazo"] = "Data Source=:memory:";
        host = l_constructor.Build();
        ambito = host.Services.CreateScope();
        Ejecuta(File.ReadAllText("datos.sql"));
    }

    protected IRepositorioDeClientes Clientes => Da<IRepositorioDeClientes>();

    protected IRepositorioDeProveedores Proveedores => Da<IRepositorioDeProveedores>();

    protected T Da<T>() where T : notnull => ambito.ServiceProvider.GetRequiredService<T>();

    protected void Ejecuta(string p_sql)
    {
        var l_transaccion = Da<IUnidadDeTrabajo>().Transaccion;
        // Runs in the scope's unit-of-work transaction, so rows inserted here are seen by later
        // calls in the same test (see the insert before the second VerificaEmpresa).
        l_transaccion.Connection!.Execute(p_sql, transaction: l_transaccion);
    }

    public void Dispose()
    {
        // Scope first: its services come from the host's provider.
        ambito.Dispose();
        host.Dispose();
    }
}
