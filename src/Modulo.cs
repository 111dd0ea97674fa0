namespace Dalrazo.GesDoc.Api.Repositorios.ProcesosDalrazo;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

using System.Data.Common;

/// <summary>
/// Módulo de inversión de control de los repositorios de procesos Dalrazo.
/// </summary>
public class Modulo : Dalrazo.Inyecciones.Modelos.IModulo {
	/// <summary>
	/// Configura la aplicación antes de que se inicialice el host.
	/// </summary>
	/// <param name="p_opciones">Proveedor de opciones de configuración.</param>
	/// <param name="p_entorno">Entorno en el que se ejecuta la aplicación.</param>
	public void ConfiguraAplicacion(Dalrazo.Inyecciones.Configuraciones.ProveedorDeOpcionesDeConfiguracion p_opciones, IHostEnvironment p_entorno) {}
	
	/// <summary>
	/// Configura los servicios y dependencias en el contenedor de inyección.
	/// </summary>
	/// <param name="p_opciones">Proveedor de opciones de inyección de dependencias.</param>
	/// <param name="p_configuracion">La configuración de la aplicación.</param>
	/// <param name="p_entorno">El entorno de hospedaje.</param>
	public void ConfiguraServicios(Dalrazo.Inyecciones.Configuraciones.ProveedorDeOpcionesDeInyeccion p_opciones, IConfiguration p_configuracion, string p_entorno) {}
}
