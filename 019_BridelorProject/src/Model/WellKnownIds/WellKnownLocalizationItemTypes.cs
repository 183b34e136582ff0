/*
 * Fixed identifiers for the kinds of localization item, each wrapping one GUID literal in a
 * LocalizationItemTypeId so callers can name a kind without repeating its GUID. Each property is
 * built once when the class is first used, and every read returns that same instance.
 */
using System;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.WellKnownIds;

/// <summary>
/// Every property has only a getter with an initializer, so none can be reassigned; Guid.Parse
/// throws FormatException on a malformed literal, which would make the static initializer fail and
/// every later access to the class throw TypeInitializationException.
/// </summary>
public static class WellKnownLocalizationItemTypes
{
    public static LocalizationItemTypeId PlantInfo { get; }= new LocalizationItemTypeId(Guid.Parse("779b0fea-ccbb-4244-a9b9-b053689906bc"));
    /// <summary>
    /// Inside this class the name System binds to this property, so writing System.Guid here would
    /// not reach the framework type; Guid is left unqualified and resolves through the using
    /// directive.
    /// </summary>
    public static LocalizationItemTypeId System { get; } = new LocalizationItemTypeId(Guid.Parse("2aad635a-81ae-47ee-b0d9-6ae50d1dd103"));
    public static LocalizationItemTypeId LicenseInformation { get; }= new LocalizationItemTypeId(Guid.Parse("de59ced7-a979-43a5-8c67-ec4cff743390"));
    public static LocalizationItemTypeId HmiInfo { get;}= new LocalizationItemTypeId(Guid.Parse("abb8e2dd-45db-4edf-9a66-f91eeecf93fd"));
    public static LocalizationItemTypeId TargetSystemInfo { get;}= new LocalizationItemTypeId(Guid.Parse("a3860558-4768-4ffd-8d7f-f721e2e086b0"));
    public static LocalizationItemTypeId Notes { get; } =new LocalizationItemTypeId(Guid.Parse("76cd7e70-9834-405a-aea6-65683de22e54")); 
    /// <summary>
    /// Collection and member kinds come in pairs (CmzCollection and Cmz, ParameterCollection and
    /// Parameter, StepCollection and Step, ZoneCollection and Zone), yet each has its own separate
    /// GUID, so a member kind cannot be derived from its collection kind.
    /// </summary>
    public static LocalizationItemTypeId CmzCollection { get; } = new LocalizationItemTypeId(Guid.Parse("80fe321d-0ec6-4cff-bc70-bc7a839df1e8")); 
    public static LocalizationItemTypeId Cmz { get; }= new LocalizationItemTypeId(Guid.Parse("9de9bfe4-d243-4090-a1d3-c3966cf22d4b")); 
    public static LocalizationItemTypeId ParameterCollection { get; } = new LocalizationItemTypeId(Guid.Parse("d16462c8-013a-4c90-a075-89430f79a662")); 
    public static LocalizationItemTypeId Parameter { get; } = new LocalizationItemTypeId(Guid.Parse("d7995ff1-8ad0-4606-9736-27ec95532aeb")); 
    public static LocalizationItemTypeId HwZoneInfo { get; } = new LocalizationItemTypeId(Guid.Parse("ac6de935-d805-4f92-86c1-1b090e77c707")); 
    public static LocalizationItemTypeId SequenceInfo { get; } = new LocalizationItemTypeId(Guid.Parse("2e6a3e5e-fde5-4e98-b206-52e5736c9be1")); 
    public static LocalizationItemTypeId LogicDiagram { get; } = new LocalizationItemTypeId(Guid.Parse("9dcdce04-1f0c-454d-9565-06346f6e7c0f")); 
    public static LocalizationItemTypeId DriverInstanceCollection { get; } = new LocalizationItemTypeId(Guid.Parse("9ecd7137-bfdb-405c-8881-0b898baf426d"));
    public static LocalizationItemTypeId DriverTemplate { get; } =   new LocalizationItemTypeId(Guid.Parse("700199bc-ee3c-482f-983b-12cda12dda65"));
    public static LocalizationItemTypeId ZoneOperands { get; }= new LocalizationItemTypeId(Guid.Parse("670ae5d0-6325-4a4e-8d23-919d355a677d"));
    public static LocalizationItemTypeId Interlocks { get; } =  new LocalizationItemTypeId( Guid.Parse("22801f09-36eb-4745-9456-4acff3d637c5"));
    public static LocalizationItemTypeId ZoneCollection { get; }= new LocalizationItemTypeId(Guid.Parse("20564035-6da3-44a8-8c96-c0f91efc56ab"));
    public static LocalizationItemTypeId StepCollection { get; } =new LocalizationItemTypeId(Guid.Parse("4eade5f9-4f06-4dd8-8329-9a5bcdb419bd"));
    public static LocalizationItemTypeId Step { get; } =new LocalizationItemTypeId(Guid.Parse("140cd579-06d2-4247-8bdc-8a1597fb92b4"));
    public static LocalizationItemTypeId Zone { get;}= new LocalizationItemTypeId(Guid.Parse("210a116b-14d1-42c4-b13d-2cd0610112fc"));


}
