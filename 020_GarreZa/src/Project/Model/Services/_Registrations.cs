/*
 * Builds a fixed table of 24 interface-to-implementation pairs for the project model's services
 * and hands it out through the IRegistation contract from Calsavex.AppFactory. The class holds no
 * state, and its one method returns the whole table at once. Whatever calls
 * GetServiceRegistrations decides how and when these pairs are resolved.
 */
using System.Collections.Generic;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Service;

namespace GarreZa.Project.Model.Services;

/// <summary>
/// Has no fields, so every instance returns the same set of pairs, and calling the method more than
/// once is harmless.
/// </summary>
public class _Registrations: IRegistation
{
    /// <summary>
    /// Creates a new List on each call, so callers get separate lists and changing one does not
    /// affect later calls. The pairs appear in the order written, and no interface is listed twice.
    /// To add a service, add one ServiceRegistration.Create entry with its interface type first and
    /// its concrete type second. Use the full name when either type lies outside the imported
    /// namespaces.
    /// </summary>
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
    {
        // Each entry maps one interface to one concrete type. The theme controller and the HMI
        // process value provider are named in full, because their interfaces and implementations
        // live in other namespaces than the ones imported here.
        return new List<ServiceRegistration>
        {
            ServiceRegistration.Create(typeof(IPlantInfoService), typeof(PlantInfoService)),
            ServiceRegistration.Create(typeof(ISequenceInfoService), typeof(SequenceInfoService)),
            ServiceRegistration.Create(typeof(IStepService), typeof(StepService)),
            ServiceRegistration.Create(typeof(IZoneInterlockService), typeof(ZoneInterlockService)),
            ServiceRegistration.Create(typeof(ICmzService), typeof(CmzService)),
            ServiceRegistration.Create(typeof(IParameterService), typeof(ParameterService)),
            ServiceRegistration.Create(typeof(IZoneOperandService), typeof(ZoneOperandService)),
            ServiceRegistration.Create(typeof(IZoneService), typeof(ZoneService)),
            ServiceRegistration.Create(typeof(ILogicDiagramService), typeof(LogicDiagramService)),
            ServiceRegistration.Create(typeof(IHmiInfoService), typeof(HmiInfoService)),
            ServiceRegistration.Create(typeof(INotesService), typeof(NotesService)),
            ServiceRegistration.Create(typeof(ILocalizationService), typeof(LocalizationService)),
            ServiceRegistration.Create(typeof(GarreZa.Hmi.Controls.Wpf.Theme.IUIThemeController), typeof(GarreZa.Features.Hmi.Theme.Controller.HmiThemeUiController)),
            ServiceRegistration.Create(typeof(IHmiBuildService), typeof(HmiBuildService)),
            ServiceRegistration.Create(typeof(GarreZa.Generation.IHmiProcessValueProvider), typeof(GarreZa.Generation.HmiProcessValueProvider)),
            ServiceRegistration.Create(typeof(IImageService), typeof(ImageService)),
            ServiceRegistration.Create(typeof(IParameterListService), typeof(ParameterListService)),
            ServiceRegistration.Create(typeof(IReferenceService), typeof(ReferenceService)),
            ServiceRegistration.Create(typeof(IGroupInfoService), typeof(GroupInfoService)),
            ServiceRegistration.Create(typeof(IProcessValueConnectionService), typeof(ProcessValueConnectionService)),
            ServiceRegistration.Create(typeof(IFunctionTemplateService), typeof(FunctionTemplateService)),
            ServiceRegistration.Create(typeof(IFunctionInterfaceService), typeof(FunctionInterfaceService)),
            ServiceRegistration.Create(typeof(IFunctionStructService), typeof(FunctionStructService)),
            ServiceRegistration.Create(typeof(IFunctionCompositionService), typeof(FunctionCompositionService))
        };
    }
}
