namespace GarreZa.Pages.Parameters.View;

/// <summary>
///     Interaction logic for CreateParameterView.xaml
/// </summary>
public partial class CreateParameterView { }
