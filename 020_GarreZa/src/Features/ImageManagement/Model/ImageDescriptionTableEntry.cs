using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using System.ComponentModel.DataAnnotations;

namespace GarreZa.Features.ImageManagement.Model
{
    /// <summary>
    /// Editable row for one image description. Only Name carries Display metadata: order 500, with
    /// its label and description both taken from the same ImageDescriptionTableEntry_Name resource
    /// key. SizeInByte is an int, so sizes above int.MaxValue bytes cannot be held.
    /// </summary>
    public class ImageDescriptionTableEntry
    {
        /// <summary>
        /// Gets or sets the id of the ImageDescription.
        /// </summary>
        public ImageDescriptionId Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the ImageDescription.
        /// </summary>
        [Display(
            Order = 500,
            ResourceType = typeof(ImageManagementResource),
            Name = nameof(ImageManagementResource.ImageDescriptionTableEntry_Name),
            Description = nameof(ImageManagementResource.ImageDescriptionTableEntry_Name))]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the ImageDescription.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the FileName of the ImageDescription.
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// Gets the size of the image in byte.
        /// </summary>
        public int SizeInByte { get; set; }

        /// <summary>
        /// Gets the OriginalFilePath.
        /// </summary>
        public string OriginalFilePath { get; set; }

        /// <summary>
        /// Gets the inner self descriptive type of the image.
        /// </summary>
        public ImageType ImageType { get; set; }
    }
}
