using System;

namespace Calsavex.Compilers.PLCopen.Builders.Common;

internal static class BuildException
{
    /// <summary>
    /// returns an new invalid operation exception.
    /// </summary>
    /// <returns>new exception instance</returns>
    public static InvalidOperationException CanNotBuildTwice() =>
        throw new InvalidOperationException("can not build twice, create a new builder instead.");
}
