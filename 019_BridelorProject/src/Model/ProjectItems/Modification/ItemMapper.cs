/*
 * Maps old identifiers to new ones, with one dictionary for parameter IDs and one for CMZ IDs.
 * GetId returns the mapped ID, or the input unchanged when the dictionary has no entry for it.
 */
using System.Collections.Generic;

using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.ProjectItems.Modification
{
    internal abstract class ItemMapper
    {
        /// <summary>
        /// Both dictionaries are init-only and not created by the class, so they must be set in an
        /// object initializer before GetId is called.
        /// </summary>
        internal Dictionary<ParameterId, ParameterId> OldNewParameter { get; init; }

        internal Dictionary<CmzId, CmzId> OldNewCmz { get; init; }

        /// <summary>
        /// Lookup is single-level. If A maps to B and B maps to C, GetId(A) returns B, and an
        /// unmapped D returns D.
        /// </summary>
        internal ParameterId GetId(ParameterId id)
        {
            if(OldNewParameter.ContainsKey(id))
            {
                return OldNewParameter[id];
            }

            return id;
        }

        internal CmzId GetId(CmzId id)
        {
            if (OldNewCmz.ContainsKey(id))
            {
                return OldNewCmz[id];
            }

            return id;
        }
    }

    internal class HwzIdMappingOldNew : ItemMapper
    {
        public HwzIdMappingOldNew()
        {
        }
    }
}
