/*
 * Languages the application settings can hold, with None as the zero value.
 */
using Calsavex.Serializing.Json;

namespace GarreZa.Features.ApplicationSettings.Model.Storage;


[SerializeAsJsonValue]
internal enum ApplicationLanguage
{
    None = 0,
    English = 9,
    German = 1031,
    Japanese = 1041
}
