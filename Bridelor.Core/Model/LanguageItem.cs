using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Bridelor.Core
{
    /// <summary>An item with HMI texts in several languages.</summary>
    public interface ILanguageItems
    {
        ObservableCollection<LanguageItem> LanguageItems { get; }
    }

    /// <summary>One HMI text of an item in one language; InternalSystemName is its key.</summary>
    public class LanguageItem : BridelorCreatorNotifyBase
    {
        public LanguageId ID { get => Get(LanguageId.English); set => Set(value); }
        public string InternalSystemName { get => Get<string>(); set => Set(value); }
        public string PrettyName { get => Get<string>(); set => Set(value); }
        public string Text { get => Get<string>(); set => Set(value); }

        /// <summary>The step, zone, CMZ or parameter the text belongs to.</summary>
        [JsonIgnore]
        public object Tag { get; set; }
    }

    /// <summary>A comment box of the logic layer diagram.</summary>
    public class TextShapeContent : BridelorCreatorNotifyBase
    {
        public string ShapeID { get => Get<string>(); set => Set(value); }
        public string Text { get => Get<string>(); set => Set(value); }
    }
}
