/*
 * Wraps FN_NominaPagos_Result rows with an isValid flag and errorMessage, the same shape as
 * BirthdayResponse.
 */
using System.Collections.Generic;

namespace TalbeLio.Domain.Entity
{
    public class HistoryResponse
    {
        public List<FN_NominaPagos_Result> histories { get; set; }
        public bool isValid { get; set; }
        public string errorMessage { get; set; }
    }
}
