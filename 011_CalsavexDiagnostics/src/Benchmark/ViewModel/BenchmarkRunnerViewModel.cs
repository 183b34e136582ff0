/*
 * Drives the selection and running of a benchmark for a WPF view and writes progress and results
 * as colored lines to a TextConsole. Init wraps each parameter with a fresh Guid and selects the
 * first one. RunBenchmark runs the selected type through BenchmarkDotNet on a worker thread and
 * returns its Summary. WriteResultsToOutputConsole prints that Summary as validation errors,
 * runtimes and a fixed-width table built from the ColumnHeaders and ColumnSpaces arrays.
 * RunBenchmark needs a selected test, so Init or a bound selection must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using BenchmarkDotNet.Reports;
using BenchmarkDotNet.Running;
using Calsavex.Controls;
using Calsavex.Wpf.ViewModel;
using Calsavex.Diagnostics.Benchmark.Model;
using Calsavex.Shared.Format;
using  System.Text;

namespace Calsavex.Diagnostics.Benchmark.ViewModel;

internal class BenchmarkRunnerViewModel : ViewModelBase
{
    /// <summary>
    /// Column titles of the results table, eleven in all. Column i of the header and of each report
    /// line takes its width from ColumnSpaces[i], so this order must match the value order in
    /// CreateReportLine.
    /// </summary>
    private static string[] ColumnHeaders = new string[]
    {
        "Method Name",
        "Job", "Cnt Meas.",
        "Mean[ns]",
        "Min[ns]",
        "Max[ns]",
        "Std Dev",
        "GC Gen0",
        "GC Gen1",
        "GC Gen2",
        "Alloc.[byte]"
    };

    /// <summary>
    /// Blank strings whose lengths set each table column's width; the table builders read only the
    /// first ColumnHeaders.Length entries.
    /// </summary>
    private static string[] ColumnSpaces = new string[]
    {"                                   ",
     "                  ",
     "          ",
     "               ",
     "               ",
     "               ",
     "               ",
     "          ",
     "          ",
     "          ",
     "               ",
     "               ",
     "               ",
     "               ",
    };

    private TextConsole                                      _outputConsole;
    private List<KeyValuePair<Guid, BenchmarkRunningParameter>> _benchmarkTests;
    private KeyValuePair<Guid, BenchmarkRunningParameter>     _selectedBenchmarkTest;
    /// <summary>
    /// Plain public field with no change notification. It is true while RunBenchmark runs and is
    /// reset in its finally block even when the run throws.
    /// </summary>
    public bool             BenchmarkTestRunning = false;

    private const string ColumnSpaceXLarge = "                                   ";
    private const string ColumnSpaceMedium = "                  ";
    private const string ColumnSpaceSmall  = "               ";
    private const string ColumnSpaceXSmall = "          ";

    public BenchmarkRunnerViewModel()
    {
        // The console is created here, so output has a target from construction on; the later ?.
        // guards only matter if OutputConsole is replaced with null.
        OutputConsole = new TextConsole();
        OutputConsole.AddMessage("Ready for executing performance tests", Brushes.LightGreen);
    }

    /// <summary>
    /// Gives each parameter a new Guid key, so two entries for the same parameter still differ,
    /// then selects the first entry. With an empty list the previous selection is kept.
    /// </summary>
    internal void Init(List<BenchmarkRunningParameter> benchmarkTests)
    {
        var kvList = new List<KeyValuePair<Guid, BenchmarkRunningParameter>>();
        foreach (var test in benchmarkTests)
        {
            var kv = new KeyValuePair<Guid, BenchmarkRunningParameter>(Guid.NewGuid(), test);
            kvList.Add(kv);
        }

        // Assigned as one new list, so the setter raises a single change notification for
        // bindings.
        BenchmarkTests = kvList;

        if (BenchmarkTests.Count > 0)
        {
            SelectedBenchmarkTest = BenchmarkTests[0];
        }
    }

    /// <summary>
    /// The setters here and below raise OnPropertyChanged, so bound views refresh when a value is
    /// replaced.
    /// </summary>
    public TextConsole OutputConsole
    {
        get => _outputConsole;
        set
        {
            _outputConsole = value;
            OnPropertyChanged(nameof(OutputConsole));
        }
    }

    public List<KeyValuePair<Guid, BenchmarkRunningParameter>> BenchmarkTests
    {
        get => _benchmarkTests;
        set
        {
            _benchmarkTests = value;
            OnPropertyChanged(nameof(BenchmarkTests));
        }
    }

    public KeyValuePair<Guid, BenchmarkRunningParameter> SelectedBenchmarkTest
    {
        get => _selectedBenchmarkTest;
        set
        {
            _selectedBenchmarkTest = value;
            OnPropertyChanged(nameof(SelectedBenchmarkTest));
        }
    }

    /// <summary>
    /// Returns BenchmarkDotNet's Summary for the selected type. If nothing is selected, the pair's
    /// Value is null and reading BenchmarkType throws; the finally block still clears
    /// BenchmarkTestRunning.
    /// </summary>
    internal async Task<Summary> RunBenchmark()
    {
        try
        {
            BenchmarkTestRunning = true;
            
            OutputConsole?.AddMessage("");
            OutputConsole?.AddMessage("Start Benchmark testing", Brushes.LightGreen);
            OutputConsole?.AddMessage("");

            // The selection is read once, so a selection change during the await does not alter
            // which type this run reports.
            var infoPair = SelectedBenchmarkTest;
            var bm       = infoPair.Value;

            var outputMessage =
                $"Executing Benchmark test for {bm.BenchmarkType.FullName} " +
                $"Start = {DateTime.Now.ToString("yy-MM-dd hh:mm:ss")}" + Environment.NewLine;

            OutputConsole?.AddMessage(outputMessage, Brushes.LightBlue);
            OutputConsole?.AddMessage("Benchmark Test Running.....", Brushes.Orange);
            OutputConsole?.AddMessage("");

            // run parallel,  sequentially messaged will not show in UI Thread 
            var summary =
                await Task.Run<Summary>(() => BenchmarkRunner.Run(bm.BenchmarkType));

            outputMessage =
                $"Benchmark test {bm.BenchmarkType.FullName} executed. " +
                $"End = {DateTime.Now.ToString("yy-MM-dd hh:mm:ss")}" + Environment.NewLine;
            OutputConsole?.AddMessage(outputMessage, Brushes.LightBlue);

            return summary;
        }
        finally
        {
            BenchmarkTestRunning = false;
        }
    }


    /// <summary>
    /// Prints the result sections in a fixed order: validation errors (only if there are any), then
    /// runtimes, then the detail table.
    /// </summary>
    internal void WriteResultsToOutputConsole(Summary result)
    {
        OutputConsole?.AddMessage("# Results: ", Brushes.LightGreen);
            
        WriteErrorInfoToOutput(result);

        WriteRuntimeInfoToOutput(result);

        WriteDetailReportInfoToOutput(result);
    }

    private void WriteErrorInfoToOutput(Summary result)
    {
        // Each error gets its own Error: line and message after a shared Error: heading.
        if (result.ValidationErrors.Count() > 0)
        {
            OutputConsole?.AddMessage("");
            OutputConsole?.AddMessage("Error:", Brushes.Red);

            foreach (var error in result.ValidationErrors)
            {
                OutputConsole?.AddMessage("Error:", Brushes.Red);
                OutputConsole?.AddMessage(error.Message, Brushes.Red);
            }
        }
    }

    private  void WriteRuntimeInfoToOutput(Summary result)
    {
        OutputConsole?.AddMessage("");
        OutputConsole?.AddMessage("## Runtimes",Brushes.Orange);
        OutputConsole?.AddMessage("");
        OutputConsole?.AddMessage(result.AllRuntimes, Brushes.LightBlue);
    }

    /// <summary>
    /// Header and separator are written only when at least one report exists, so an empty Summary
    /// leaves just the section title.
    /// </summary>
    private void WriteDetailReportInfoToOutput(Summary result)
    {
        OutputConsole?.AddMessage("");
        OutputConsole?.AddMessage("**Detail  Report**", Brushes.Orange);
        OutputConsole?.AddMessage("");
        // Any exception while building lines stops the table at that row and is printed in red
        // instead of propagating; rows written before it remain.
        try
        {
            if (result.Reports.Length > 0)
            {
                OutputConsole?.AddMessage(CreateHeader(), Brushes.LightGreen);
                OutputConsole?.AddMessage(CreateHeaderSeparator(), Brushes.LightGreen);
            }

            foreach (BenchmarkReport report in result.Reports)
            {

                OutputConsole?.AddMessage(CreateReportLine(report),Brushes.White);
                
            }
        }
        catch (Exception e)
        {
            OutputConsole?.AddMessage("Error while creating report table.",Brushes.Red);
            OutputConsole?.AddMessage($"Exception = {e}",Brushes.Red);
        }


    }

    /// <summary>
    /// Builds a line of the form |title|title|...| by placing each title into its column's blank
    /// string with InsertAtCenter. A title at least as long as the column is cut to the width minus
    /// one, so a 16-character title in a 15-wide column keeps its first 14 characters.
    /// </summary>
    private static string CreateHeader()
    {
        StringBuilder lineBuilder = new StringBuilder();
        lineBuilder.Append("|");
        for (int i = 0; i < ColumnHeaders.Length; i++)
        {
            var header = ColumnHeaders[i];
            var length = ColumnSpaces[i].Length;
            if (ColumnHeaders[i].Length >= ColumnSpaces[i].Length)
            {
                header = ColumnHeaders[i].Substring(0, length - 1);
            }
            lineBuilder.Append(ColumnSpaces[i].InsertAtCenter(header));
            lineBuilder.Append("|");
        }

        return lineBuilder.ToString();
    }

    /// <summary>
    /// Uses the same column layout as CreateHeader but puts -- in every column to mark the line
    /// under the header.
    /// </summary>
    private static string CreateHeaderSeparator()
    {
        StringBuilder lineBuilder = new StringBuilder();
        lineBuilder.Append("|");
        for (int i = 0; i < ColumnHeaders.Length; i++)
        {
            lineBuilder.Append(ColumnSpaces[i].InsertAtCenter("--"));
            lineBuilder.Append("|");
        }

        return lineBuilder.ToString();
    }

    /// <summary>
    /// Formats one report into eleven cells in ColumnHeaders order: method display info, job,
    /// measurement count, then mean, min, max and standard deviation with three decimals, then the
    /// three GC generation counts and the total allocated bytes. ResultStatistics values are in
    /// nanoseconds, which matches the [ns] headers.
    /// </summary>
    private static string CreateReportLine(BenchmarkReport report)
    {

        string[] array = new string[11]
        {
            report?.BenchmarkCase.Descriptor.WorkloadMethodDisplayInfo,
            report?.BenchmarkCase.Job.ToString(),
            report?.AllMeasurements.Count.ToString(),
            $"{report?.ResultStatistics?.Mean:F3}",
            $"{report?.ResultStatistics?.Min :F3}",
            $"{report?.ResultStatistics?.Max :F3}",
            $"{report?.ResultStatistics?.StandardDeviation :F3}",
            $"{report?.GcStats.Gen0Collections}",
            $"{report?.GcStats.Gen1Collections}",
            $"{report?.GcStats.Gen2Collections}",
            $"{report?.GcStats.GetTotalAllocatedBytes(false)}",
        };
      

        StringBuilder lineBuilder = new StringBuilder();
        lineBuilder.Append("|");
        for (int i = 0; i < array.Length; i++)
        {
            var name = array[i];
            var length = ColumnSpaces[i].Length;
            // Uses the same truncation rule as the header: a 20-character value in an 18-wide
            // column keeps its first 17 characters.
            if (array[i].Length >= ColumnSpaces[i].Length)
            {
                name = array[i].Substring(0, length - 1);
            }

            lineBuilder.Append(ColumnSpaces[i].InsertAtCenter(name));
            lineBuilder.Append("|");
        }

        return lineBuilder.ToString();
    }

    /// <summary>
    /// Centers "&gt;&gt; text &lt;&lt;" in a 100-character line of dashes placed between two
    /// newlines. For "Runtimes", the framed text is 14 characters long, so (100 - 14) / 2 = 43
    /// dashes go before it, headerLength reaches 57, and the second loop adds 43 more to reach 100.
    /// With an odd remainder, the extra dash falls on the right. Framed text of 100 or more
    /// characters gets no dashes.
    /// </summary>
    private static string CreateHeaderConsoleFormat(string headerText)
    {
        StringBuilder returnValue = new StringBuilder();
        int           headerLength = 0;
        char          dash         = '-';

        // Trimming first keeps surrounding whitespace in the input from shifting the centering.
        headerText = ">> " + headerText.Trim() + " <<";


        returnValue.AppendLine();

        //for middle string 
        int middle = (100 - headerText.Length) / 2;
        for (int i = 0; i < middle; i++)
        {
            headerLength++;
            returnValue.Append(dash);
        }

        //append text 
        returnValue.Append(headerText);
        headerLength = headerLength + headerText.Length;

        // append remaining dash 
        for (int i = headerLength; i < 100; i++)
        {
            headerLength++;
            returnValue.Append(dash);
        }

        returnValue.AppendLine();

        return returnValue.ToString();
    }
}
