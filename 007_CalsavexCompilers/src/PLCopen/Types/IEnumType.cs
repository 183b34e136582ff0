/*
 * Describes enumeration types with a base type, members and an optional initial member. The
 * generic form narrows these to a numeric type T and forwards the non-generic views to the typed
 * members, so implementers only supply the typed ones.
 */
using Calsavex.Compilers.PLCopen.Pous.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calsavex.Compilers.PLCopen.Types
{
    public interface IEnumType : IAccessable, IType
    {
        IType BaseType { get; }
        IEnumerable<IEnumMember> Members { get; }
        bool IsInitialized { get; }
        bool IsExplicitlyTyped { get; }
        /// <summary>
        /// set if is initialized
        /// </summary>
        IEnumMember? InitialMember { get; }
        /// <summary>
        /// Each enum member is exposed as a public Member typed with the enum's base type; Select
        /// is lazy, so every enumeration builds new Member objects.
        /// </summary>
        IEnumerable<Pous.OOP.IMember> IAccessable.Members => Members.Select(m => new Implementations.PLCopen.Types.Minor.Member(m.Name, BaseType, Pous.OOP.Accessability.Public, true));
    }

    public interface IEnumType<out T> : INumericType<T>, IEnumType
        where T : IComparable<T>
    {
        new INumericType<T> BaseType { get; }

        new IEnumerable<IEnumMember<T>> Members { get; }

        /// <summary>
        /// set if is initialized
        /// </summary>
        new IEnumMember<T>? InitialMember { get; }

        /// <summary>
        /// Forwards the non-generic view to the typed member; the covariant out T lets typed
        /// members convert to the plain interfaces.
        /// </summary>
        IType IEnumType.BaseType => this.BaseType;
        IEnumerable<IEnumMember> IEnumType.Members => Members;
        IEnumMember? IEnumType.InitialMember => this.InitialMember;
    }
}
