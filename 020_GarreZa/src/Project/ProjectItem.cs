/*
 * Project item entity that records a path, a type id and a version starting at 1.0.0. Items are
 * built through Create, since the constructor is private, and Create fills in the path and a
 * default type id.
 */
using System;
using Calsavex.Shared.Property;

namespace GarreZa.Project
{
    public class ProjectItem : PropertyBasedEntity
    {
        public string Version { get; set; }
        public ProjectItemId Id { get; set; }
        public ProjectItemTypeId TypeId { get; set; }
        public string LastUpdateDateAsString { get; set; }

        public string Path { get; set; }


        private ProjectItem(ProjectItemTypeId id, string path)
        {
            Version = "1.0.0";
            TypeId = id;
            Path = path;
        }

        public static ProjectItem Create(string path)
        {
            return new ProjectItem(new ProjectItemTypeId(), path);
        }
    }
}
