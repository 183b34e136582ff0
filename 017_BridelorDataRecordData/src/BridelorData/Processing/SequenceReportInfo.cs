/*
 * Holds a sequence's id plus optional name and description, set only at initialization.
 */
using System;

namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class SequenceReportInfo {

    public Guid Id { get; init; } 
    public string? SequenceName { get; init; }
    public string? SequenceDescription { get; init; }

}
