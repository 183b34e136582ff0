/*
 * Wraps the project's sequence-info repository: reads pass straight through to it, while Add,
 * Delete and Update write to it and then publish an added, deleted or updated event carrying the
 * same DTO or id. The class carries the Synchronize attribute, and each raise helper carries
 * ExitLockSynchronization. The Find overloads each load every sequence, test one id property
 * against the argument, and return the first match or Nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Storage;

namespace GarreZa.Project.Model.Services;

[Synchronize]
public sealed class SequenceInfoService : ISequenceInfoService
{
	/// <summary>
	/// Sole storage access point; every read and write goes through its SequenceInfoRepository.
	/// </summary>
	private readonly IProjectRepositoryService _projectRepositoryService;

	public Event<SequenceId> ItemDeleted => _eventSourceItemDeleted.Event;

	/// <summary>
	/// Called only after the repository write has been awaited, so handlers run only once the
	/// repository call has finished without throwing.
	/// </summary>
	[ExitLockSynchronization]
	private void RaiseEventItemDeleted(SequenceId arg)
	{
		_eventSourceItemDeleted.Invoke(arg);
	}

	public Event<SequenceInfoDto> ItemAdded => _eventSourceItemAdded.Event;

	[ExitLockSynchronization]
	private void RaiseEventItemAdded(SequenceInfoDto arg)
	{
		_eventSourceItemAdded.Invoke(arg);
	}

	public Event<SequenceInfoDto> ItemUpdated => _eventSourceItemUpdated.Event;

	[ExitLockSynchronization]
	private void RaiseEventItemUpdated(SequenceInfoDto arg)
	{
		_eventSourceItemUpdated.Invoke(arg);
	}

	/// <summary>
	/// Private sources; the public Event properties expose only their Event, so only this class can
	/// raise them.
	/// </summary>
	private readonly EventSource<SequenceId> _eventSourceItemDeleted = new();
	private readonly EventSource<SequenceInfoDto> _eventSourceItemAdded = new();
	private readonly EventSource<SequenceInfoDto> _eventSourceItemUpdated = new();

	public SequenceInfoService(IProjectRepositoryService projectRepositoryService)
	{
		_projectRepositoryService = projectRepositoryService;
	}

	public async Task<bool> Exists(SequenceId id)
	{
		return await _projectRepositoryService.SequenceInfoRepository.Exists(id);
	}

	public async Task<SequenceInfoDto> Get(SequenceId id)
	{
		return await _projectRepositoryService.SequenceInfoRepository.Get(id);
	}

	public async Task<IReadOnlyCollection<SequenceInfoDto>> GetAll()
	{
		return await _projectRepositoryService.SequenceInfoRepository.GetAll();
	}

	public async Task Add(SequenceInfoDto dto, string filePath)
	{
		await _projectRepositoryService.SequenceInfoRepository.Add(dto, filePath);
		// Raised only after the awaited add returns; if the repository throws, no ItemAdded event
		// fires.
		RaiseEventItemAdded(dto);
	}

	public async Task Delete(SequenceId id)
	{
		await _projectRepositoryService.SequenceInfoRepository.Delete(id);
		// Same order as Add: the event fires only after the repository delete returns without
		// throwing.
		RaiseEventItemDeleted(id);
	}

	public async Task<bool> Update(SequenceInfoDto dto)
	{
		await _projectRepositoryService.SequenceInfoRepository.Update(dto);
		RaiseEventItemUpdated(dto);
		// Always true when reached; a failed update surfaces as an exception from the repository,
		// never as false.
		return true;
	}

	/// <summary>
	/// Each Find overload fetches the full collection and scans it linearly, so lookup cost grows
	/// with the number of sequences.
	/// </summary>
	public async Task<Maybe<SequenceInfoDto>> Find(ZoneCollectionId collectionId)
	{
		return await GetFirstSequenceIfExist(seq => seq.ZoneCollectionId.Equals(collectionId));
	}

	public async Task<Maybe<SequenceInfoDto>> Find(ParameterCollectionId collectionId)
	{
		return await GetFirstSequenceIfExist(seq => seq.ParameterCollectionId.Equals(collectionId));
	}

	public async Task<Maybe<SequenceInfoDto>> Find(ParameterListCollectionId collectionId)
	{
		return await GetFirstSequenceIfExist(seq => seq.ParameterListCollectionId.Equals(collectionId));
	}

	public async Task<Maybe<SequenceInfoDto>> Find(CmzCollectionId cmzCollectionId)
	{
		return await GetFirstSequenceIfExist(seq => seq.CmzCollectionId.Equals(cmzCollectionId));
	}

	public async Task<Maybe<SequenceInfoDto>> Find(ZoneOperandCollectionId collectionId)
	{
		return await GetFirstSequenceIfExist(seq => seq.ZoneOperandCollectionId.Equals(collectionId));
	}

	public async Task<Maybe<SequenceInfoDto>> Find(StepCollectionId collectionId)
	{
		return await GetFirstSequenceIfExist(seq => seq.StepCollectionId.Equals(collectionId));
	}

	public async Task<Maybe<SequenceInfoDto>> Find(LogicDiagramId collectionId)
	{
		return await GetFirstSequenceIfExist(seq => seq.LogicDiagramId.Equals(collectionId));
	}

	public async Task<Maybe<SequenceInfoDto>> Find(FunctionInstanceCollectionId collectionId)
	{
		return await GetFirstSequenceIfExist(seq => seq.FunctionInstanceCollectionId.Equals(collectionId));
	}

	public async Task<Maybe<SequenceInfoDto>> Find(FunctionCompositionInstanceCollectionId collectionId)
	{
		return await GetFirstSequenceIfExist(seq => seq.FunctionCompositionInstanceCollectionId.Equals(collectionId));
	}

	public async Task<Maybe<SequenceInfoDto>> Find(ZoneInterlockCollectionId collectionId)
	{
		// ZoneInterlockCollectionId is matched against the property named InterlockCollectionId.
		return await GetFirstSequenceIfExist(seq => seq.InterlockCollectionId.Equals(collectionId));
	}

	public async Task<Maybe<SequenceInfoDto>> Find(SequenceId sequenceId)
	{
		// Unlike Get, yields a Maybe, so an unknown id comes back as Nothing.
		return await GetFirstSequenceIfExist(seq => seq.Id.Equals(sequenceId));
	}

	/// <summary>
	/// Public so callers can supply any predicate; each call reads GetAll afresh rather than
	/// caching.
	/// </summary>
	public async Task<Maybe<SequenceInfoDto>> GetFirstSequenceIfExist(Func<SequenceInfoDto, bool> predicate)
	{
		return GetFirstIfExist<SequenceInfoDto>(await _projectRepositoryService.SequenceInfoRepository.GetAll(),
			predicate);
	}

	private static Maybe<T> GetFirstIfExist<T>(IReadOnlyCollection<T> collection, Func<T, bool> predicate)
	{
		// Where is lazy, so Any and First each enumerate it: with the first match at position 3,
		// the predicate runs on items 1 to 3 twice.
		var items = collection.Where(predicate);
		if (items.Any())
		{
			// The matching item is returned as a Maybe<T> holding a value; an empty collection or
			// no match reaches Nothing below.
			return items.First();
		}

		return Maybe.Nothing<T>();
	}
}
