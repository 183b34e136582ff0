/*
 * Declares the async contract for image descriptions grouped in collections, with a size limit and
 * file checks beside the entry operations.
 */
using Amarok.Events;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service
{
    public interface IImageService : ISharedService, IDtoService<ImageDescriptionCollectionDto, ImageDescriptionCollectionId>
    {
        /// <summary>
        /// The limit is a plain long byte count read without a Task, while the checks that take a
        /// path or dto are asynchronous.
        /// </summary>
        public long UpperLimitImageSizeInBytes { get; }
        Task<bool> IsImageSizeUnderLimit(string imagePath);
        Task<bool> ImageFileExists(ImageDescriptionDto dto);
        Task<ImageDescriptionDto> Get(ImageDescriptionCollectionId collectionId, ImageDescriptionId id);
        Task<IReadOnlyCollection<ImageDescriptionDto>> GetAllEntries(ImageDescriptionCollectionId collectionId);
        Task Add(ImageDescriptionCollectionId collectionId, ImageDescriptionDto dto);
        /// <summary>
        /// Delete takes the whole dto rather than an id.
        /// </summary>
        Task Delete(ImageDescriptionCollectionId collectionId, ImageDescriptionDto dto);
        /// <summary>
        /// Takes a whole collection dto, because there is no per-entry Update overload here.
        /// </summary>
        Task<bool> UpdateCollection(ImageDescriptionCollectionDto collection);
    }
}
