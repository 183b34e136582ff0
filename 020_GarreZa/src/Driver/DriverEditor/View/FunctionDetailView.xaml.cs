/*
 * Code-behind for a user control that shows details of one driver template table entry. It loads
 * its XAML first and then gets its view model from the base class Initialize, passing the entry.
 */
using System.Windows;
using System.Windows.Controls;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.ViewModel;
using Calsavex.Wpf.View;

namespace GarreZa.Driver.DriverEditor.View
{
    /// <summary>
    /// Interaction logic for FunctionDetailView.xaml
    /// </summary>
    public partial class FunctionDetailView : UserControlBase
    {
        private FunctionDetailViewModel _vm;
        internal FunctionDetailView(DriverTemplateTableEntry driverOverviewInformation)
        {
            InitializeComponent();
            _vm = Initialize<FunctionDetailViewModel, DriverTemplateTableEntry>(driverOverviewInformation);
        }
    }
}
