// Stand-in for Metalama.Framework (not served): compile-time only.
namespace Metalama.Framework.Code.Collections;

public interface IAttributeCollection : IEnumerable<Metalama.Framework.Code.IAttribute> { }
