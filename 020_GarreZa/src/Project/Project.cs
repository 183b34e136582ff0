/*
 * Project entity holding an id, descriptive text, a version that starts at 1.0.0, and its items
 * keyed by Guid. Instances are built through Create, since the constructor is private.
 */
using System;
using System.Collections.Generic;
using Calsavex.Shared.Property;

namespace GarreZa.Project
{
    public class Project : PropertyBasedEntity
    {
        public ProjectId Id { get; set; }
        public string LastUpdateDateAsString { get; set; }
        internal string Name { get; set; }
        internal string Description { get; set; }
        internal string Version { get; set; }
        /// <summary>
        /// Get-only and initialized empty, so callers add and remove entries instead of replacing
        /// the dictionary.
        /// </summary>
        internal Dictionary<Guid, ProjectItem> Items { get; } = new();

        private Project(ProjectId id, string name, string description)
        {
            Version = "1.0.0";
            Id = id;
            Name = name;
            Description = description;
        }

        public static Project Create(string name, string description)
        {
            return new Project(new ProjectId(), name, description);
        }
    }
}
