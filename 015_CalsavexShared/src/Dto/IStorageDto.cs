namespace Calsavex.Shared.Dto;

/// <summary>
/// A DTO that a repository stores; its <see cref="IDto.Id"/> keys it in the storage.
/// </summary>
public interface IStorageDto : IDto
{
}
