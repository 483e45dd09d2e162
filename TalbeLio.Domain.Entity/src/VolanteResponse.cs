using System.Collections.Generic;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Wraps pay stubs with a validity flag and an error message.
    /// </summary>
    public class VolanteResponse
    {
        public List<Volante_Pago> volantes { get; set; }
        public bool isValid { get; set; }
        public string errorMessage { get; set; }
    }
}
