using Calsavex.AppFactory;
using Calsavex.Shared.Id;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.IO;

namespace Calsavex.Wpf.Services
{
   /// <summary>
   /// Key of one value that a view model keeps between sessions.
   /// </summary>
   public readonly record struct UIStorageItemId(Guid Guid) : IGuidBasedId;

   /// <summary>
   /// Values a view model keeps between sessions, one storage per view model type.
   /// </summary>
   public interface IUIValueStorage
   {
      /// <summary>
      /// Returns <paramref name="defaultValue"/> when nothing is stored under the id.
      /// </summary>
      T Get<T>(UIStorageItemId id, T defaultValue = default);

      void Set<T>(UIStorageItemId id, T value);
   }

   /// <summary>
   /// Where the UI value storages keep their files.
   /// </summary>
   public interface IUIValueStorageConfig
   {
      string FolderPath { get; }
   }

   /// <summary>
   /// Optional UI controller that chooses the storage folder; without one the internal default is
   /// used.
   /// </summary>
   public interface IUIValueProvider : IUIController
   {
      IUIValueStorageConfig GetStorageConfig();
   }

   /// <summary>
   /// Default folder: %AppData%\&lt;entry assembly&gt;\UIStorage.
   /// </summary>
   internal class InternaUIValueStorageConfig : IUIValueStorageConfig
   {
      public string FolderPath { get; } = Path.Combine(
         Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
         System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "Calsavex",
         "UIStorage");
   }

   /// <summary>
   /// Keeps the values as JSON in one file per storage name, written on every Set.
   /// </summary>
   internal class DefaultUIValueStorage : IUIValueStorage
   {
      private readonly string _filePath;
      private readonly Dictionary<Guid, JToken> _values;

      private DefaultUIValueStorage(string filePath)
      {
         _filePath = filePath;
         _values = File.Exists(filePath)
            ? JsonConvert.DeserializeObject<Dictionary<Guid, JToken>>(File.ReadAllText(filePath)) ?? new()
            : new();
      }

      public static IUIValueStorage Create(IUIValueStorageConfig config, string name)
      {
         return new DefaultUIValueStorage(Path.Combine(config.FolderPath, name + ".json"));
      }

      public T Get<T>(UIStorageItemId id, T defaultValue = default)
      {
         return _values.TryGetValue(id.Guid, out var token) ? token.ToObject<T>() : defaultValue;
      }

      public void Set<T>(UIStorageItemId id, T value)
      {
         _values[id.Guid] = value is null ? JValue.CreateNull() : JToken.FromObject(value);

         Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
         File.WriteAllText(_filePath, JsonConvert.SerializeObject(_values, Formatting.Indented));
      }
   }
}
