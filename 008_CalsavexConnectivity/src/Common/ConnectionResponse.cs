/*
 * Connection outcome codes with fixed integer values: Ok is 100, Error is 500.
 */
namespace Calsavex.Connectivity.Common {

    public enum ConnectionResponse : int {
        Ok = 100,

        Error = 500
    }
}
