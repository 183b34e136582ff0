/*
 * Bundles a control's type identifier, its context type identifier and an optional data-instance
 * identifier into one immutable object. Callers go through the two Create overloads, each of which
 * picks the private constructor that either stores the instance identifier or marks it absent.
 */
using System.Diagnostics.CodeAnalysis;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Shell.View;

[ExcludeFromCodeCoverage]
internal class ControlInformation {
    public ControlTypeId TypeId { get; init; }
    
    public ControlContextTypeId ContextId { get; init; }

    public Maybe<ControlDataInstanceId> ControlDataInstanceId { get; init; }


    private ControlInformation(ControlTypeId controlTypeId, ControlContextTypeId contentTypeId, ControlDataInstanceId controlDataInstanceId) {
        TypeId = controlTypeId;
        ContextId = contentTypeId;
        ControlDataInstanceId = controlDataInstanceId;
    }

    private ControlInformation(ControlTypeId controlTypeId, ControlContextTypeId contentTypeId) {
        TypeId = controlTypeId;
        ContextId = contentTypeId;
        // Without an instance identifier the property holds Nothing rather than some default
        // identifier, so readers can tell the two cases apart.
        ControlDataInstanceId = Maybe.Nothing<ControlDataInstanceId>();
    }

    public static ControlInformation Create(ControlTypeId controlTypeId, ControlContextTypeId contentTypeId, ControlDataInstanceId controlInstanceId) {
        return new(controlTypeId, contentTypeId, controlInstanceId);
    }

    public static ControlInformation Create(ControlTypeId controlTypeId, ControlContextTypeId contentTypeId) {
        return new(controlTypeId, contentTypeId);
    }

}
