/*
 * Data types of function connections: concrete types take values below 100, and generic or derived
 * kinds start at 10001.
 */
namespace Bridelor.Project.Model.Types;

public enum FunctionConnectionDataTypes
{
    NONE = 0,
    BYTE = 1,
    INT = 2,
    DINT = 3,
    REAL = 4,
    LREAL = 5,
    SINT = 16,
    USINT = 17,
    UINT = 18,
    UDINT = 19,
    LINT = 20,
    ULINT = 21,
    TIME = 22,
    STRING = 30,
    BOOL = 33,
    WORD = 40,
    DWORD = 41,
    LWORD = 42,
    ANY = 10001,
    ANY_BIT = 10002,
    ANY_DATE = 10003,
    ANY_DERIVED = 10004,
    ANY_ELEMENTARY = 10005,
    ANY_INT = 10006,
    ANY_MAGNITUDE = 10007,
    ANY_NUM = 10008,
    ANY_REAL = 10009,
    ANY_STRING = 10010,
    DT = 10011,
    TOD = 10012,
    array = 10013,
    derived = 10014,
    @enum = 10015,
    pointer = 10016,
    @string = 10017,
    @struct = 10018,
    subrangeSigned = 10019,
    subrangeUnsigned = 10020,
    wstring = 10021
}
