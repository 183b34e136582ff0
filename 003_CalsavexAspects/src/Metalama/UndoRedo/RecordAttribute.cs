/*
 * Internal attribute carrying a record behaviour (default AfterEachChange) and a group number
 * (default zero).
 */
using System;

namespace Calsavex.Aspects.Metalama.UndoRedo;

public enum RecordBehavior
{
	AfterEachChange,
	AfterSwitchToOtherProperty
}

internal class RecordAttribute : Attribute
{
	public RecordBehavior Behavior { get; set; } = RecordBehavior.AfterEachChange;
	public int Group { get; set; } = 0;
}
