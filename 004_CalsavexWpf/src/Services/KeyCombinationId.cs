using Calsavex.Shared.Id;

using System;

namespace Calsavex.Wpf.Services
{
   /// <summary>
   /// Defines the id of a key combination. The default value (empty Guid) stands for "no known
   /// combination".
   /// </summary>
   public readonly record struct KeyCombinationId(Guid Guid) : IGuidBasedId;
}
