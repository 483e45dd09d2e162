using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;


namespace TalbeLio.Repository.use_case.certificado.Carta
{
    /// <summary>
    /// Generador de cartas con soporte para placeholders y condicionales dinámicos
    /// Patrones: {Campo}, [Sexo == 'M']? {él} : {ella}
    /// </summary>
    public class CartasContenidoGenerador
    {
        /// <summary>
        /// Matches the shortest run between braces, so "{a}{b}" yields two matches; a closing brace
        /// can never appear inside a field name.
        /// </summary>
        private static readonly Regex _regexPlaceholder = new Regex(@"\{([^}]+)\}", RegexOptions.Compiled);
        /// <summary>
        /// The field name must be word characters and the compared value must be single-quoted; any
        /// other spacing or quoting leaves the text untouched for the placeholder pass.
        /// </summary>
        private static readonly Regex _regexCondicional = new Regex(@"\[(\w+)\s*==\s*'([^']+)'\]\?\s*\{([^}]+)\}\s*:\s*\{([^}]+)\}", RegexOptions.Compiled);

        /// <summary>
        /// Genera una carta reemplazando placeholders y procesando condicionales con datos del objeto
        /// </summary>
        /// <typeparam name="T">Tipo del objeto con los datos del empleado</typeparam>
        /// <param name="datosEmpleado">Objeto con los datos del empleado</param>
        /// <param name="plantilla">Plantilla con placeholders {Campo} y condicionales [Campo=='Valor']?{true}:{false}</param>
        /// <returns>Carta generada con placeholders y condicionales reemplazados</returns>
        public static string GenerarCarta<T>(T datosEmpleado, string plantilla) where T : class
        {
            // Only the data object is required; a missing template yields an empty letter rather
            // than an error.
            if (datosEmpleado == null)
                throw new ArgumentNullException(nameof(datosEmpleado));

            if (string.IsNullOrEmpty(plantilla))
                return string.Empty;

            // Obtener las propiedades públicas del tipo
            var propiedades = ObtenerPropiedadesCacheadas<T>();

            // Procesar condicionales primero: [Campo == 'Valor']? {trueText} : {falseText}
            var resultado = ProcesarCondicionales(plantilla, datosEmpleado, propiedades);

            // Reemplazar placeholders simples: {Campo}
            resultado = ReemplazarPlaceholders(resultado, datosEmpleado, propiedades);

            // Conditionals must run first: their branches are wrapped in braces, so the
            // placeholder pass would otherwise consume them and leave the brackets behind.
            return resultado;
        }

        /// <summary>
        /// Procesa condicionales en el formato [Campo == 'Valor']? {trueText} : {falseText}
        /// </summary>
        private static string ProcesarCondicionales<T>(string texto, T datosEmpleado, Dictionary<string, PropertyInfo> propiedades) where T : class
        {
            return _regexCondicional.Replace(texto, match =>
            {
                // Group 1 is the field, group 2 the literal to compare, and groups 3 and 4 the
                // branch taken when it matches or differs.
                var nombreCampo = match.Groups[1].Value.Trim();
                var valorComparar = match.Groups[2].Value.Trim();
                var textoVerdadero = match.Groups[3].Value.Trim();
                var textoFalso = match.Groups[4].Value.Trim();

                // An unknown field or a null value reads as "-", so the comparison then takes the
                // false branch unless the literal is "-".
                var valorActual = ObtenerValorCampo(nombreCampo, datosEmpleado, propiedades);

                // Comparar valores (ignorando mayúsculas/minúsculas)
                bool esVerdadero = valorActual.Equals(valorComparar, StringComparison.OrdinalIgnoreCase);

                // Devolver el texto apropiado
                return esVerdadero ? textoVerdadero : textoFalso;
            });
        }

        /// <summary>
        /// Reemplaza placeholders simples en el formato {Campo}
        /// </summary>
        private static string ReemplazarPlaceholders<T>(string texto, T datosEmpleado, Dictionary<string, PropertyInfo> propiedades) where T : class
        {
            return _regexPlaceholder.Replace(texto, match =>
            {
                var nombreCampo = match.Groups[1].Value.Trim();
                // Every brace pair in the text is replaced, so a literal brace pair in the
                // template also becomes "-" when it names no property.
                return ObtenerValorCampo(nombreCampo, datosEmpleado, propiedades);
            });
        }

        /// <summary>
        /// Obtiene las PropertyInfo públicas de un tipo indexadas por nombre
        /// </summary>
        private static Dictionary<string, PropertyInfo> ObtenerPropiedadesCacheadas<T>() where T : class
        {
            // The lookup ignores case, so {nombre} and {Nombre} resolve to the same property.
            // Despite the name, the map is rebuilt on every call.
            return typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .ToDictionary(p => p.Name, p => p, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Obtiene el valor de un campo desde las propiedades obtenidas
        /// </summary>
        private static string ObtenerValorCampo<T>(string nombreCampo, T datosEmpleado, Dictionary<string, PropertyInfo> propiedades) where T : class
        {
            // Búsqueda rápida en diccionario (O(1) vs O(n) en GetProperties)
            if (propiedades.TryGetValue(nombreCampo, out var prop))
            {
                var valor = prop.GetValue(datosEmpleado);
                // Values use ToString with the current culture, so dates and decimals follow the
                // thread culture.
                return valor?.ToString() ?? "-";
            }

            return "-";
        }
    }
}
