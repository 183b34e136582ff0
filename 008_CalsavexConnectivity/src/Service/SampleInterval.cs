/*
 * Sample periods in milliseconds; the second-based values are multiples of Ms200, e.g. Sec5 is
 * 5000.
 */
namespace Calsavex.Connectivity.Service;

public enum SampleInterval : int {
    Ms100 = 100,
    Ms200 = 200,
    Ms400 = 500,
    Sec = 5 * Ms200,
    Sec2 = 10 * Ms200,
    Sec5 = 25 * Ms200,
    Sec10 = 50 * Ms200
}
