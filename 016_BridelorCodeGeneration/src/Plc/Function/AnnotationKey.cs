namespace Bridelor.CodeGeneration.Plc.Function;

/// <summary>
/// The key string of an annotation such as "[KEY(value)]" and the type its value is read as.
/// </summary>
public sealed class AnnotationKey<T>
{
    private AnnotationKey(string key)
    {
        Key = key;
    }

    public string Key { get; }

    public Type DataType => typeof(T);

    public static AnnotationKey<T> Create(string key) => new(key);
}
