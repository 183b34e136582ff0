namespace Calsavex.Modularization;

/// <summary>
/// Marks a view model that views create through UserControlBase.Initialize; the marker itself
/// carries no behaviour.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
internal sealed class RegisterViewModelAttribute : Attribute
{
}
