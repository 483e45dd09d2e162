using System;
using TalbeLio.Utility.Log;

namespace TalbeLio.Utility.CustomException
{
    /// <summary>
    /// Every constructor writes to the log table except the createLog = false form, so constructing
    /// one has a side effect.
    /// </summary>
    public class DomainException : Exception
    {
        public DomainException(string mensaje) : base(mensaje)
        {
            // Guardar en la tabla de logs.
            Log.Log.Create(this.Message);
        }

        public DomainException(string mensaje, bool createLog) : base(mensaje)
        {
            // Guardar en la tabla de logs.
            if (createLog == true)
                Log.Log.Create(this.Message);
        }

        public DomainException(string mensaje, Exception ex) : base(mensaje, ex)
        {
            Log.Log.Create(ex, this.Message);
        }

        /// <summary>
        /// The message comes from MessageException.Obtener, which turns SQL errors into readable
        /// text.
        /// </summary>
        public DomainException(Exception ex) : base(MessageException.Obtener(ex), ex)
        {
            // Guardar en la tabla de logs.
            Log.Log.Create(ex, this.Message);
        }
    }
}
