/*
 * A named library project that creates its own item collection on construction; both the name and
 * the collection can be replaced later.
 */
namespace Bridelor.Project.Model.ProjectItems
{
    public class LibraryProject : IBridelorProject
    {
        public LibraryProject(string name)
        {
            Name = name;
            Library = new ProjectItemCollectionLibrary();
        }

        public string Name { get; set; }

        public ProjectItemCollectionLibrary Library { get; set; }
    }
}
