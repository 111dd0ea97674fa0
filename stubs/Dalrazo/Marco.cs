// Sustituto del marco de Dalrazo: solo los miembros que usan el módulo y su arranque.
using System.Globalization;
using Microsoft.Extensions.DependencyInjection;

namespace Dalrazo.CasosDeUso.Atributos
{
    /// <summary>
    /// Marca un repositorio con la interfaz y la duración con que se registra en el contenedor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RepositorioAttribute(Type p_interfaz, ServiceLifetime p_duracion) : Attribute
    {
        public Type Interfaz { get; } = p_interfaz;
        public ServiceLifetime Duracion { get; } = p_duracion;
    }
}

namespace Dalrazo.Idiomas.Modelos
{
    /// <summary>
    /// Idioma en que llega la petición.
    /// </summary>
    public class IdiomaDePeticion(CultureInfo p_cultura)
    {
        public CultureInfo CultureInfo { get; } = p_cultura;
    }
}

namespace Dalrazo.Utilidades
{
    public static class Enumeraciones
    {
        /// <summary>
        /// Devuelve el miembro de la enumeración que se llama como el texto.
        /// </summary>
        public static T MapeaEnum<T>(this string p_valor) where T : struct, Enum
        {
            return Enum.Parse<T>(p_valor);
        }
    }
}

namespace Dalrazo.Inyecciones.Configuraciones
{
    public class ProveedorDeOpcionesDeConfiguracion { }

    public class ProveedorDeOpcionesDeInyeccion { }
}

namespace Dalrazo.Inyecciones.Modelos
{
    using Dalrazo.Inyecciones.Configuraciones;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Hosting;

    /// <summary>
    /// Módulo que el host carga: configura la aplicación y sus servicios.
    /// </summary>
    public interface IModulo
    {
        void ConfiguraAplicacion(ProveedorDeOpcionesDeConfiguracion p_opciones, IHostEnvironment p_entorno);

        void ConfiguraServicios(ProveedorDeOpcionesDeInyeccion p_opciones, IConfiguration p_configuracion, string p_entorno);
    }
}
