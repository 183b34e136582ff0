namespace GarreZa.Pages.Helper;

/// <summary>
/// The outcome of a check on an entered value: valid, or invalid with the message to show.
/// </summary>
public sealed class ValidationResult
{
    private ValidationResult(bool isValid, string errorMessage)
    {
        IsValid = isValid;
        ErrorMessage = errorMessage;
    }

    public bool IsValid { get; set; }

    public string ErrorMessage { get; set; }

    public static ValidationResult Valid() => new(true, string.Empty);

    public static ValidationResult From(bool isValid, string errorMessage) => new(isValid, errorMessage);
}
