/*
 * Holds the name-to-type table that a replacement pass reads, together with a map that starts
 * empty on construction, so one object can carry both through every TypeReplacement call of that
 * pass.
 */
using Calsavex.Compilers.Implementations.PLCopen.Pous;
using Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using System.Collections.Generic;

namespace Calsavex.Compilers.PLCopen.Builders.Common.TypeOperationHelpers
{
  internal sealed class ReplaceContext
  {
    public ReplaceContext(IReadOnlyDictionary<string, IType> replaceValues)
    {
      // The table is kept by reference, not copied, so later writes to the caller's dictionary
      // show through ReplaceValues.
      ReplaceValues = replaceValues;
      AlreadyReplaced = new Dictionary<string, IType>();
    }
    public IReadOnlyDictionary<string, IType> ReplaceValues { get; }
    public Dictionary<string, IType> AlreadyReplaced { get; }
  }
}
