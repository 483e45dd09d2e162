/*
 * Stores one attached file as raw bytes in Foto, while SolicitudeImageAttached carries base64
 * text. Codigo_Solicitud_Varia is non-nullable, so each document row names a request.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace TalbeLio.Domain.Entity
{
    /// <summary>
    /// Document attached to a miscellaneous request.
    /// </summary>
    public class Solicitudes_Varias_Web_Docs : EntityBase
    {
        [Key]
        public int Codigo_Documento { get; set; }
        public int Codigo_Solicitud_Varia { get; set; }
        public string Nombre { get; set; }
        public DateTime Fecha { get; set; }
        public byte[] Foto { get; set; }
    }
}
