/*
 * Wraps a list of FN_EmpleadoCumpleanos_Result rows with an isValid flag and errorMessage text.
 */
using TorvoNor.Models;
using System.Collections.Generic;

namespace TalbeLio.Domain.Entity
{
    public class BirthdayResponse
    {
        public List<FN_EmpleadoCumpleanos_Result> birthdays { get; set; }
        public bool isValid { get; set; }
        public string errorMessage { get; set; }
    }
}
