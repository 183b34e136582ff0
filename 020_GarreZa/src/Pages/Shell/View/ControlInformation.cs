/*
 * Bundles a control's type id, its context type id and an optional data-instance id into one value
 * whose properties can only be set during initialization. Both constructors are private, so
 * instances come only from the two Create factories: the three-argument one stores the given
 * instance id, the two-argument one stores Maybe.Nothing.
 */
using Calsavex.Shared.Id;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Pages.Shell.View
{
    internal class ControlInformation
    {
        public ControlTypeId TypeId { get; init; }
        public ControlContextTypeId ContextId { get; init; }
      
        /// <summary>
        /// Holds Nothing for instances made by the two-argument Create, so readers must check for a
        /// value first.
        /// </summary>
        public Maybe<ControlDataInstanceId> ControlDataInstanceId { get; init; }

        private ControlInformation(ControlTypeId controlTypeId, ControlContextTypeId contentTypeId, ControlDataInstanceId controlDataInstanceId)
        {
            this.TypeId = controlTypeId;
            this.ContextId = contentTypeId;
            // The plain id is converted into a Maybe holding it by this assignment.
            this.ControlDataInstanceId = controlDataInstanceId;
        }

        private ControlInformation(ControlTypeId controlTypeId, ControlContextTypeId contentTypeId)
        {
            this.TypeId = controlTypeId;
            this.ContextId = contentTypeId;
            this.ControlDataInstanceId = Maybe.Nothing<ControlDataInstanceId>();
        }

        public static ControlInformation Create(ControlTypeId controlTypeId, ControlContextTypeId contentTypeId, ControlDataInstanceId controlInstanceId)
        {
            return new ControlInformation(controlTypeId, contentTypeId, controlInstanceId);
        }
        public static ControlInformation Create(ControlTypeId controlTypeId, ControlContextTypeId contentTypeId)
        {
            return new ControlInformation(controlTypeId, contentTypeId);
        }
    }
}
