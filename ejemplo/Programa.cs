/*
 * Builds a host with the module's own application and service configuration, registers every
 * repository the module's assembly declares by attribute, and adds a scoped unit of work and
 * request language. It then runs one repository method chosen from the command line. Main finds
 * the interface and method by name, converts each text argument with Convierte, and invokes the
 * method inside one scope. It then commits that scope's transaction and prints any result as JSON.
 */
using System.Globalization;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;
using Dalrazo.Bd.Servicios;
using Dalrazo.CasosDeUso.Atributos;
using Dalrazo.GesDoc.Api.Repositorios.ProcesosDalrazo;
using Dalrazo.Idiomas.Modelos;
using Dalrazo.Inyecciones.Configuraciones;
using Dalrazo.Inyecciones.Modelos;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Dalrazo.GesDoc.Ejemplo;

/// <summary>
/// Arranque de ejemplo: hace la parte del host de la API GesDoc que carga el módulo, y llama a un método de un
/// repositorio: <c>&lt;interfaz&gt; &lt;método&gt; [argumento ...]</c>.
/// </summary>
public static class Programa
{
    /// <summary>
    /// Compone el host como la API GesDoc: el módulo, sus repositorios, la unidad de trabajo y el idioma de la petición.
    /// </summary>
    public static HostApplicationBuilder Compone()
    {
        var l_constructor = Host.CreateApplicationBuilder();
        IModulo l_modulo = new Modulo();
        // Application configuration runs before service configuration, and both run before the
        // repository types are added to the same service collection.
        l_modulo.ConfiguraAplicacion(new ProveedorDeOpcionesDeConfiguracion(), l_constructor.Environment);
        l_modulo.ConfiguraServicios(new ProveedorDeOpcionesDeInyeccion(), l_constructor.Configuration, l_constructor.Environment.EnvironmentName);
        // Each RepositorioAttribute on any type in the module's assembly adds one descriptor from
        // its Interfaz to that type with its Duracion lifetime, so a type carrying two attributes
        // is registered under both interfaces.
        foreach (var l_tipo in typeof(Modulo).Assembly.GetTypes())
            foreach (var l_repositorio in l_tipo.GetCustomAttributes<RepositorioAttribute>())
                l_constructor.Services.Add(new ServiceDescriptor(l_repositorio.Interfaz, l_tipo, l_repositorio.Duracion));
        // Scoped, so every repository resolved from one scope shares the unit of work whose
        // transaction Main commits; without a "Dalrazo" connection string the literal data source
        // is used.
        l_constructor.Services.AddScoped<IUnidadDeTrabajo>(p => new UnidadDeTrabajo(
            p.GetRequiredService<IConfiguration>().GetConnectionString("Dalrazo") ?? "Data Source=dalrazo.db"));
        l_constructor.Services.AddScoped(p => new IdiomaDePeticion(CultureInfo.CurrentCulture));
        return l_constructor;
    }

    public static int Main(string[] p_argumentos)
    {
        // Both the interface name and the method name are required; anything shorter prints usage
        // and exits with 1.
        if (p_argumentos.Length < 2)
        {
            Console.Error.WriteLine("Uso: <interfaz> <método> [argumento ...]");
            return 1;
        }
        using var l_host = Compone().Build();
        using var l_ambito = l_host.Services.CreateScope();
        try
        {
            // Single throws when no interface, or more than one, in the module's assembly has that
            // name, and the catch turns that into exit code 1.
            var l_interfaz = typeof(Modulo).Assembly.GetTypes().Single(t => t.IsInterface && t.Name == p_argumentos[0]);
            // Methods are told apart only by name and parameter count: "IRepositorioDeProveedores
            // FacturaBorra G E F 7" has six arguments and picks the four-parameter FacturaBorra.
            var l_metodo = l_interfaz.GetMethods().Single(m => m.Name == p_argumentos[1] && m.GetParameters().Length == p_argumentos.Length - 2);
            var l_valores = l_metodo.GetParameters().Select((p, i) => Convierte(p_argumentos[i + 2], p.ParameterType)).ToArray();
            // Resolving from the scope gives the repository the same unit of work that is fetched
            // for the commit.
            var l_resultado = l_metodo.Invoke(l_ambito.ServiceProvider.GetRequiredService(l_interfaz), l_valores);
            // Commit runs only after the call returns; an exception skips it and goes to the
            // catch.
            l_ambito.ServiceProvider.GetRequiredService<IUnidadDeTrabajo>().Transaccion.Commit();
            // Void methods print nothing; enums print as names, and non-ASCII letters stay
            // unescaped.
            if (l_metodo.ReturnType != typeof(void))
                Console.WriteLine(JsonSerializer.Serialize(l_resultado, new JsonSerializerOptions
                {
                    WriteIndented = true,
                    Encoder = JavaScriptEncoder.Create(UnicodeRanges.All),
                    Converters = { new JsonStringEnumConverter() }
                }));
            return 0;
        }
        catch (Exception l_error)
        {
            // Invoke wraps the method's own exception in TargetInvocationException, so the inner
            // message is printed when there is one.
            Console.Error.WriteLine((l_error as TargetInvocationException)?.InnerException?.Message ?? l_error.Message);
            return 1;
        }
    }

    /// <summary>
    /// Convierte un argumento al tipo del parámetro: "" es nulo, condiciones y ordenaciones con su Crea, el resto en JSON.
    /// </summary>
    private static object? Convierte(string p_valor, Type p_tipo)
    {
        // An empty argument gives null, which is how an optional condition, ordering, page or
        // amount is left out.
        if (p_valor == "")
            return null;
        if (p_tipo == typeof(string))
            return p_valor;
        // A type with a public static Crea(string) is built by it instead of by JSON.
        if (p_tipo.GetMethod("Crea", [typeof(string)]) is { IsStatic: true } l_crea)
            return l_crea.Invoke(null, [p_valor]);
        // DateOnly, nullable or not, is quoted so a bare date becomes a JSON string; every other
        // value, such as 12.5 for a decimal, must already be valid JSON.
        var l_fecha = (Nullable.GetUnderlyingType(p_tipo) ?? p_tipo) == typeof(DateOnly);
        return JsonSerializer.Deserialize(l_fecha ? $"\"{p_valor}\"" : p_valor, p_tipo);
    }
}
