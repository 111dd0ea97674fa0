// Sustituto de la capa de datos del marco de Dalrazo sobre SQLite: unidad de trabajo, opciones de listado y lector de filas.
using System.Data;
using System.Text;
using System.Text.Json;
using Dapper;
using Microsoft.Data.Sqlite;

namespace Dalrazo.Bd.Servicios
{
    /// <summary>
    /// Unidad de trabajo: la transacción sobre la que trabajan los repositorios.
    /// </summary>
    public interface IUnidadDeTrabajo
    {
        IDbTransaction Transaccion { get; }
    }

    /// <summary>
    /// Abre la base de datos, crea las tablas del ERP que falten (erp.sql) y empieza la transacción.
    /// Quien la usa confirma la transacción; al liberarla sin confirmar se deshace.
    /// </summary>
    public sealed class UnidadDeTrabajo : IUnidadDeTrabajo, IDisposable
    {
        private readonly SqliteConnection conexion;

        public UnidadDeTrabajo(string p_cadena_conexion)
        {
            conexion = new SqliteConnection(p_cadena_conexion);
            conexion.Open();
            using var l_esquema = new StreamReader(typeof(UnidadDeTrabajo).Assembly.GetManifestResourceStream("erp.sql")!);
            conexion.Execute(l_esquema.ReadToEnd());
            Transaccion = conexion.BeginTransaction();
        }

        public IDbTransaction Transaccion { get; }

        public void Dispose()
        {
            Transaccion.Dispose();
            conexion.Dispose();
        }
    }
}

namespace Dalrazo.Bd.Comun
{
    /// <summary>
    /// Opciones de un listado tal como las escribe <c>LlamadasDalrazo.OpcionesListado</c>.
    /// </summary>
    public record OpcionesDeListado(Dictionary<string, string>? Condicion, Dictionary<string, string>? Orden, int? Pagina, int? Elementos)
    {
        /// <summary>
        /// Envuelve la consulta de un listado con el filtro, el orden y la página de las opciones.
        /// </summary>
        public static string Aplica(string p_consulta, string? p_opciones, DynamicParameters p_parametros)
        {
            var l_opciones = p_opciones is null ? null : JsonSerializer.Deserialize<OpcionesDeListado>(p_opciones);
            var l_sql = new StringBuilder($"SELECT * FROM ({p_consulta}) AS l");
            var l_n = 0;
            foreach (var (campo, valor) in l_opciones?.Condicion ?? [])
            {
                l_sql.Append(l_n == 0 ? " WHERE " : " AND ").Append($"CAST(l.[{campo}] AS TEXT) = @f{l_n}");
                p_parametros.Add($"f{l_n++}", valor);
            }
            if (l_opciones?.Orden is { Count: > 0 } l_orden)
                l_sql.Append(" ORDER BY ").AppendJoin(", ", l_orden.Select(o => $"l.[{o.Key}] {(o.Value == "desc" ? "DESC" : "ASC")}"));
            if (l_opciones is { Pagina: int l_pagina, Elementos: int l_elementos })
                l_sql.Append($" LIMIT {l_elementos} OFFSET {(l_pagina - 1) * l_elementos}");
            return l_sql.ToString();
        }
    }
}

namespace Dalrazo.Bd.Llamadas
{
    using Dalrazo.Bd.Comun;

    /// <summary>
    /// Llamadas a la base de datos en la transacción: listados en filas, valores sueltos y órdenes.
    /// </summary>
    public static class LectorDeFilas
    {
        public static T[] LeeFilas<T>(this IDbTransaction p_transaccion, string p_consulta, object p_parametros, string? p_opciones)
        {
            var l_parametros = new DynamicParameters(p_parametros);
            var l_sql = OpcionesDeListado.Aplica(p_consulta, p_opciones, l_parametros);
            return p_transaccion.Connection!.Query<T>(l_sql, l_parametros, p_transaccion).ToArray();
        }

        public static T? Valor<T>(this IDbTransaction p_transaccion, string p_consulta, object? p_parametros)
        {
            return p_transaccion.Connection!.ExecuteScalar<T>(p_consulta, p_parametros, p_transaccion);
        }

        public static void Ejecuta(this IDbTransaction p_transaccion, string p_consulta, object? p_parametros)
        {
            p_transaccion.Connection!.Execute(p_consulta, p_parametros, p_transaccion);
        }
    }
}
