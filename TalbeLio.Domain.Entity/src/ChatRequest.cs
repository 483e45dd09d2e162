/*
 * Filter for one employee's chat: a status code plus an optional date range with a filterDate
 * flag.
 */
using TalbeLio.Utility.UnitWork.Entity;
using System;

namespace TalbeLio.Domain.Entity
{
    public class ChatRequest
    {
        public int employeeId { get; set; }
        public int status { get; set; }
        public bool filterDate { get; set; }
        public DateTime? dateStart { get; set; }
        public DateTime? dateEnd { get; set; }
    }
}
