/*
 * Shows two function templates, old and new, through a view model built by Initialize. No
 * reference to it is kept, and there are no editor callbacks.
 */
using System.Windows;
using System.Windows.Controls;
using Calsavex.Wpf.View;
using GarreZa.Function.Library.ViewModel;
using Bridelor.Project.Model.Dto;

namespace GarreZa.Function.Library.View;

public partial class FunctionTemplateCompareView : UserControlBase
{
    public FunctionTemplateCompareView(FunctionTemplateDto oldTemplate, FunctionTemplateDto newTemplate)
    {
        InitializeComponent();
        Initialize<FunctionTemplateCompareViewModel, (FunctionTemplateDto, FunctionTemplateDto)>((oldTemplate, newTemplate));
    }
}
