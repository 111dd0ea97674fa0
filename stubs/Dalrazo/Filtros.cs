// Sustituto del marco de Dalrazo: condiciones, ordenaciones y opciones de listado.
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Dalrazo.Filtros
{
    /// <summary>
    /// Condición de un listado: igualdades campo-valor que se han de cumplir todas.
    /// </summary>
    public class Condicion
    {
        public Dictionary<string, string> Campos { get; } = [];

        /// <summary>
        /// Crea la condición de un texto como <c>(campo:'valor',campo2:'valor2')</c>.
        /// </summary>
        public static Condicion Crea(string p_texto)
        {
            var l_condicion = new Condicion();
            foreach (var (campo, valor) in Lee(p_texto, @"(\w+):'([^']*)'"))
                l_condicion.Campos[campo] = valor;
            return l_condicion;
        }

        /// <summary>
        /// Lee los pares de un texto entre paréntesis separados por comas; el texto ha de ser entero así.
        /// </summary>
        internal static IEnumerable<(string, string)> Lee(string p_texto, string p_par)
        {
            if (!Regex.IsMatch(p_texto, $@"^\(({p_par}(,{p_par})*)?\)$"))
                throw new FormatException($"Texto de filtro no válido: {p_texto}");
            return Regex.Matches(p_texto, p_par).Select(m => (m.Groups[1].Value, m.Groups[2].Value)).ToArray();
        }
    }

    /// <summary>
    /// Ordenación de un listado: campos con su sentido, en orden de prioridad.
    /// </summary>
    public class Ordenacion
    {
        public Dictionary<string, string> Campos { get; } = [];

        /// <summary>
        /// Crea la ordenación de un texto como <c>(campo:asc,campo2:desc)</c>.
        /// </summary>
        public static Ordenacion Crea(string p_texto)
        {
            var l_ordenacion = new Ordenacion();
            foreach (var (campo, sentido) in Condicion.Lee(p_texto, @"(\w+):(asc|desc)"))
                l_ordenacion.Campos[campo] = sentido;
            return l_ordenacion;
        }
    }

    public static class LlamadasDalrazo
    {
        /// <summary>
        /// Texto de opciones que leen los procedimientos de listado: filtro, orden y página (desde 1).
        /// </summary>
        public static string OpcionesListado(Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
        {
            return JsonSerializer.Serialize(new Bd.Comun.OpcionesDeListado(p_condicion?.Campos, p_orden?.Campos, p_pagina, p_elementos));
        }
    }
}
