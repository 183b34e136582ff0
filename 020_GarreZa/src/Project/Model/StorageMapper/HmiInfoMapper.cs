/*
 * Converts HMI info between its DTO form and its storage entity form in both directions. Each
 * direction walks the same three levels: info, page collections and pages. Each level is a Map
 * overload chosen by parameter type, and the list overloads build new lists by mapping item by
 * item in the source order. Only Id values and the nested lists are set on the new objects.
 */
using GarreZa.Project.Model.Dto;

using Bridelor.Project.Model.Dto;
using Bridelor.Project.Storage.FileHmi;

namespace GarreZa.Project.Model.StorageMapper
{
    internal static class HmiInfoMapper
    {
        internal static HmiInfoEntity Map(HmiInfoDto from)
        {
            return new HmiInfoEntity()
            {
                Id = from.Id,
                PageCollections = Map(from.PageCollections),
            };
        }

        /// <summary>
        /// A null source list makes the foreach throw, so PageCollections and Pages must be set
        /// before mapping. An empty list yields an empty list.
        /// </summary>
        private static List<HmiPageCollectionEntity> Map(IEnumerable<HmiPageCollectionDto> listFrom)
        {
            var listTo = new List<HmiPageCollectionEntity>();

            foreach (var itemFrom in listFrom)
            {
                listTo.Add(Map(itemFrom));
            }

            return listTo;
        }

        private static HmiPageCollectionEntity Map(HmiPageCollectionDto from)
        {
            return new HmiPageCollectionEntity()
            {
                Id = from.Id,
                Pages = Map(from.Pages),
            };
        }

        private static List<HmiPageEntity> Map(IEnumerable<HmiPageDto> listFrom)
        {
            var listTo = new List<HmiPageEntity>();

            foreach (var itemFrom in listFrom)
            {
                listTo.Add(Map(itemFrom));
            }

            return listTo;
        }

        private static HmiPageEntity Map(HmiPageDto from)
        {
            return new HmiPageEntity()
            {
                Id = from.Id,
            };
        }

        internal static HmiInfoDto Map(HmiInfoEntity from)
        {
            return new HmiInfoDto()
            {
                Id = from.Id,
                PageCollections = Map(from.PageCollections),
            };
        }

        /// <summary>
        /// The entity-to-DTO list overloads take List&lt;T&gt;, while the DTO-to-entity ones take
        /// IEnumerable&lt;T&gt; of different element types. Overload resolution therefore picks the
        /// direction from the argument's type.
        /// </summary>
        private static List<HmiPageCollectionDto> Map(List<HmiPageCollectionEntity> listFrom)
        {
            var listTo = new List<HmiPageCollectionDto>();

            foreach (var itemFrom in listFrom)
            {
                listTo.Add(Map(itemFrom));
            }

            return listTo;
        }

        private static HmiPageCollectionDto Map(HmiPageCollectionEntity from)
        {
            return new HmiPageCollectionDto()
            {
                Id = from.Id,
                Pages = Map(from.Pages),
            };
        }

        private static List<HmiPageDto> Map(List<HmiPageEntity> listFrom)
        {
            var listTo = new List<HmiPageDto>();

            foreach (var itemFrom in listFrom)
            {
                listTo.Add(Map(itemFrom));
            }

            return listTo;
        }

        private static HmiPageDto Map(HmiPageEntity from)
        {
            return new HmiPageDto()
            {
                Id = from.Id,
            };
        }
    }
}
