namespace TalbeLio.Utility
{
    /// <summary>
    /// Spanish month names; a number outside 1-12 throws IndexOutOfRangeException.
    /// </summary>
    public class MonthConvert
    {
        private static readonly string[] meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };

        public static string getName(int mes)
        {
            return meses[mes - 1];
        }
    }
}
