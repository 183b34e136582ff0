/*
 * Copies a sequence's descriptive data, flags, monitoring settings and the ids of its related
 * collections (parameters, steps, zones, interlocks, groups and others) between the DTO and the
 * file storage entity. The two methods mirror each other field for field, so a property added to
 * only one of them is lost on a save and load round trip. Only the ids are carried, and the
 * referenced collections themselves are not touched here.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper
{
    internal static class SequenceInfoMapper
    {
        /// <summary>
        /// Notes is copied with ToList, so the entity gets its own list and later changes to the
        /// DTO's note collection do not reach it. The last update date stays a string, and no
        /// parsing happens here.
        /// </summary>
        internal static SequenceInfoEntity Map(SequenceInfoDto from)
        {
            return new SequenceInfoEntity
            {
                Id = from.Id,
                LastUpdateDateAsString = from.LastUpdateDateAsString,
                Name = from.Name,
                NoteIds = from.Notes.ToList(),
                Description = from.Description,
                CmzCollectionId = from.CmzCollectionId,
                ParameterCollectionId = from.ParameterCollectionId,
                ParameterListCollectionId = from.ParameterListCollectionId,
                ZoneOperandCollectionId = from.ZoneOperandCollectionId,
                StepCollectionId = from.StepCollectionId,
                LogicDiagramId = from.LogicDiagramId,
                FunctionInstanceCollectionId = from.FunctionInstanceCollectionId,
                FunctionCompositionInstanceCollectionId = from.FunctionCompositionInstanceCollectionId,
                InterlockCollectionId = from.InterlockCollectionId,
                ZoneCollectionId = from.ZoneCollectionId,
                GroupCollectionId = from.GroupCollectionId,
                InterlockStored = from.InterlockStored,
                StepTimeMonitoringPersistent = from.StepTimeMonitoringPersistent,
                IsExcluded = from.IsExcluded,
                MonitoringBufferLength = from.MonitoringBufferLength,
                SaveInterlockMessages = from.SaveInterlockMessages,
                StepTimeMonitoringDigits = from.StepTimeMonitoringDigits
            };
        }
        
        /// <summary>
        /// Unlike the other direction, NoteIds is assigned as is without ToList. The name is passed
        /// through the DTO constructor instead of the initializer.
        /// </summary>
        internal static SequenceInfoDto Map(SequenceInfoEntity from)
        {
            return new SequenceInfoDto(from.Name)
            {
                Id = from.Id,
                LastUpdateDateAsString = from.LastUpdateDateAsString,
                Notes = from.NoteIds,
                Description = from.Description,
                CmzCollectionId = from.CmzCollectionId,
                ParameterCollectionId = from.ParameterCollectionId,
                ParameterListCollectionId = from.ParameterListCollectionId,
                ZoneOperandCollectionId = from.ZoneOperandCollectionId,
                StepCollectionId = from.StepCollectionId,
                LogicDiagramId = from.LogicDiagramId,
                FunctionInstanceCollectionId = from.FunctionInstanceCollectionId,
                FunctionCompositionInstanceCollectionId = from.FunctionCompositionInstanceCollectionId,
                InterlockCollectionId = from.InterlockCollectionId,
                ZoneCollectionId = from.ZoneCollectionId,
                GroupCollectionId = from.GroupCollectionId,
                InterlockStored = from.InterlockStored,
                StepTimeMonitoringPersistent = from.StepTimeMonitoringPersistent,
                IsExcluded = from.IsExcluded,
                MonitoringBufferLength = from.MonitoringBufferLength,
                SaveInterlockMessages = from.SaveInterlockMessages,
                StepTimeMonitoringDigits = from.StepTimeMonitoringDigits
            };
        }
    }
}
