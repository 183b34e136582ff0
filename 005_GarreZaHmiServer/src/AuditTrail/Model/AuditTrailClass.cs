using System;
using System.Collections.Generic;

namespace GarreZa.Hmi.Server.AuditTrail.Model
{
    /// <summary>
    /// Represents grouped auditTrail.
    /// </summary>
    public class AuditTrailClass
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string? Name { get; set; }
        /// <summary>
        /// Not initialized, so it stays null until assigned.
        /// </summary>
        public List<AuditTrailEntry> Entries { get; set; }
    }
}
