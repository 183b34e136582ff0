/*
 * Declares the async contract for sequence info dtos keyed by SequenceId, plus Find overloads that
 * locate the sequence info from one of several related collection ids.
 */
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service
{
    public interface ISequenceInfoService : ISharedService, IDtoService<SequenceInfoDto, SequenceId>
    {
        /// <summary>
        /// Each Find returns a Maybe wrapper rather than a bare dto, so the signature allows a
        /// lookup to yield no sequence info.
        /// </summary>
        Task<Maybe<SequenceInfoDto>> Find(ZoneCollectionId collectionId);
        Task<Maybe<SequenceInfoDto>> Find(ParameterCollectionId collectionId);
        Task<Maybe<SequenceInfoDto>> Find(ParameterListCollectionId collectionId);
        Task<Maybe<SequenceInfoDto>> Find(CmzCollectionId cmzCollectionId);
        Task<Maybe<SequenceInfoDto>> Find(ZoneOperandCollectionId collectionId);
        Task<Maybe<SequenceInfoDto>> Find(StepCollectionId collectionId);
        Task<Maybe<SequenceInfoDto>> Find(LogicDiagramId collectionId);
        Task<Maybe<SequenceInfoDto>> Find(FunctionInstanceCollectionId collectionId);
        Task<Maybe<SequenceInfoDto>> Find(FunctionCompositionInstanceCollectionId collectionId);
        Task<Maybe<SequenceInfoDto>> Find(ZoneInterlockCollectionId collectionId);
        /// <summary>
        /// This overlaps the inherited Get(SequenceId) but yields a Maybe instead of a plain
        /// SequenceInfoDto.
        /// </summary>
        Task<Maybe<SequenceInfoDto>> Find(SequenceId sequenceId);
    }
}
