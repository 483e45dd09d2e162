using System;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Policy for the app. Archivo (the PDF) is filled only when one policy is asked for.
    /// </summary>
    public class PoliticasResponse
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public DateTime? Fecha { get; set; }
        public byte[] Archivo { get; set; }
    }
}
