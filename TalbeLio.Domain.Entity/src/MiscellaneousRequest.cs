/*
 * Request bodies for registering a leave and a permission, each with dates, a comment and a list
 * of attached images.
 */
using TorvoNor.Models;
using System;
using System.Collections.Generic;
using System.Web;

namespace TalbeLio.Domain.Entity
{
    public class LicenciaRegisterRequest
    {
        public int CompanyId { get; set; }
        public long EmployeeId { get; set; }
        public long MotivoId { get; set; }
        public long TipoId { get; set; }
        /// <summary>
        /// DateStart, DateEnd and DateReturn are non-nullable, so a value that is never set reads
        /// as DateTime.MinValue, not null.
        /// </summary>
        public DateTime DateStart { get; set; }
        public DateTime DateEnd { get; set; }
        public string Comment { get; set; }
        public DateTime DateReturn { get; set; }
        public List<SolicitudeImageAttached> AttachedImages { get; set; }

    }

    /// <summary>
    /// The same as LicenciaRegisterRequest without TipoId, and with camelCase property names.
    /// </summary>
    public class PermisoRegisterRequest
    {
        public int companyId { get; set; }
        public long employeeId { get; set; }
        public long motivoId { get; set; }
        public DateTime dateStart { get; set; }
        public DateTime dateEnd { get; set; }
        public string comment { get; set; }
        public DateTime dateReturn { get; set; }
        public List<SolicitudeImageAttached> attachedImages { get; set; }
    }
}
