using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// Stores a string member encrypted: AES-256 with a key hashed (SHA-256) from the key text given to
/// the attribute, a fresh IV on every write, and the IV followed by the cipher text as Base64.
/// </summary>
public sealed class EncryptingJsonConverter(string encryptionKey) : JsonConverter<string>
{
    private readonly byte[] _key = SHA256.HashData(Encoding.UTF8.GetBytes(encryptionKey));

    public override void WriteJson(JsonWriter writer, string? value, JsonSerializer serializer)
    {
        if (value is null)
        {
            writer.WriteNull();
            return;
        }

        using var aes = Aes.Create();
        aes.Key = _key;
        aes.GenerateIV();
        var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
        writer.WriteValue(Convert.ToBase64String([.. aes.IV, .. cipher]));
    }

    public override string? ReadJson(JsonReader reader, Type objectType, string? existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        if (reader.Value is not string text)
        {
            return null;
        }

        var data = Convert.FromBase64String(text);
        using var aes = Aes.Create();
        aes.Key = _key;
        var iv = data[..16];
        return Encoding.UTF8.GetString(aes.DecryptCbc(data[16..], iv));
    }
}
