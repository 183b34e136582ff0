/*
 * Defines the short operand codes for the system layer table, a map from keyboard keys to those
 * codes, and a pair of dictionaries that convert between codes and signed integers. Each inverted
 * code is its plain code with a trailing "-" and maps to the negative of the plain number. A key
 * press becomes a code through KeyOperandValues, while a stored number and its display string
 * convert through the two numeric tables.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace GarreZa.Features.SystemLayer.View
{
    internal static class OperandConstants
    {
        public const string Ignore = "0";
        public const string Interlock = "I";
        public const string Set = "S";
        public const string Memory = "M";
        public const string DecisionPath1 = "D1";
        public const string DecisionPath2 = "D2";
        public const string Jump = "J";
        public const string Cancel = "C";

        public const string InterlockInv = "I-";
        public const string SetInv = "S-";
        public const string MemoryInv = "M-";
        public const string DecisionPath1Inv = "D1-";
        public const string DecisionPath2Inv = "D2-";
        public const string JumpInv = "J-";
        public const string CancelInv = "C-";

        /// <summary>
        /// Digit-row keys, numpad keys and a letter key can all give the same code, e.g. Key.D3,
        /// Key.NumPad3 and Key.M all give "M". No key gives a decision path or an inverted code. A
        /// key not listed here is missing from the map, so an indexer lookup throws
        /// KeyNotFoundException.
        /// </summary>
        internal static readonly Dictionary<Key, string> KeyOperandValues = new()
        {
            {Key.NumPad0, Ignore},
            {Key.D0, Ignore},

            {Key.NumPad1, Interlock},
            {Key.D1, Interlock},

            {Key.NumPad2, Set},
            {Key.D2, Set},

            {Key.NumPad3, Memory},
            {Key.D3, Memory},
            {Key.M, Memory},

            {Key.D6, Jump},
            {Key.NumPad6, Jump},
            {Key.J, Jump},

            {Key.I, Interlock},
            {Key.S, Set},

            {Key.D7, Cancel},
            {Key.NumPad7, Cancel},
            {Key.C, Cancel},
        };

        /// <summary>
        /// Each inverted code is the negation of its plain one, e.g. "M-" is -3 and "J-" is -13.
        /// Ignore has no inverted form. Numbers 4 to 10 are left unassigned.
        /// </summary>
        internal static readonly Dictionary<string, int> KeyOperandValueNumber = new()
        {
            {Ignore, 0},
            {Interlock, 1},
            {Set, 2},
            {Memory, 3},
            { DecisionPath1, 11 },
            { DecisionPath2, 12 },
            { Jump, 13 },
            { Cancel, 14 },
            { InterlockInv, -1 },
            { SetInv, -2 },
            { MemoryInv, -3},
            { DecisionPath1Inv, -11 },
            { DecisionPath2Inv, -12 },
            { JumpInv, -13 },
            { CancelInv, -14 },
        };

        /// <summary>
        /// This table is the exact inverse of KeyOperandValueNumber, so both must be edited
        /// together to keep round trips such as 13 → "J" → 13 intact.
        /// </summary>
        internal static readonly Dictionary<int, string> KeyOperandNumberValue = new()
        {
            { 0, Ignore },
            { 1, Interlock },
            { 2, Set },
            { 3, Memory },
            { 11, DecisionPath1 },
            { 12, DecisionPath2 },
            { 13, Jump },
            { 14, Cancel},
            { -1, InterlockInv },
            { -2, SetInv },
            { -3, MemoryInv },
            { -11, DecisionPath1Inv },
            { -12, DecisionPath2Inv },
            { -13, JumpInv },
            { -14, CancelInv }
        };
    }
}
