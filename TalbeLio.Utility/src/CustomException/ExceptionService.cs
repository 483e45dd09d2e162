/*
 * Holds an error message and a provider string; the static PROVIDER_ID and PROVIDER_CEDULA fields
 * are mutable and shared process-wide.
 */
namespace TalbeLio.Utility.CustomException
{
    public class ExceptionService
    {

        public static string PROVIDER_ID = "ID_EMPRESA";
        public static string PROVIDER_CEDULA = "CEDULA";

        public string message { get; set; }
        public string provider { get; set; }

        public ExceptionService()
        {
            this.message = "";
            this.provider = "";
        }

        /// <summary>
        /// Leaves provider null, whereas the parameterless constructor sets both fields to empty
        /// strings.
        /// </summary>
        public ExceptionService (string message)
        {
            this.message = message;
        }

        public ExceptionService(string message, string provider)
        {
            this.message = message;
            this.provider = provider;
        }
    }
}
