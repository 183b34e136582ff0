/*
 * Supplies fixed chart data for tests. One method returns two series, titled 2023 and 2024, each
 * with four quarterly values; the other returns a single four-quarter revenue series for a pie
 * chart. Both build new objects on every call, so a caller can change a result without affecting
 * later calls.
 */
using GarreZa.Hmi.Server.VelreNia.Charts.Model;

namespace GarreZa.Hmi.Server.TestSetup;

public class TestChartDataProvider
{
    /// <summary>
    /// Both series use the category names Q1 to Q4 in the same order, so values at one position
    /// compare across years; for example, Q4 rises from 294000 in 2023 to 394000 in 2024.
    /// </summary>
    internal static IList<IChartItem> GenerateComplexChartBasedTestData()
    {
        return new List<IChartItem>
               {
                   new ChartItem()
                   {
                       // The four 2023 values sum to 1086000 (234000 + 284000 + 274000 + 294000).
                       Title = "2023",
                       Values = new List<IChartItemValue>()
                                {
                                    new ChartItemValue()
                                    {
                                        Category = "Q1",
                                        Value = 234000
                                    },
                                    new ChartItemValue()
                                    {
                                        Category = "Q2",
                                        Value = 284000
                                    },
                                    new ChartItemValue()
                                    {
                                        Category = "Q3",
                                        Value = 274000
                                    },
                                    new ChartItemValue()
                                    {
                                        Category = "Q4",
                                        Value = 294000
                                    }
                                }
                   },
                   new ChartItem()
                   {
                       Title = "2024",
                       Values = new List<IChartItemValue>()
                                {
                                    new ChartItemValue()
                                    {
                                        // The four 2024 values sum to 1326000, which is 240000
                                        // more than the 2023 total.
                                        Category = "Q1",
                                        Value = 254000
                                    },
                                    new ChartItemValue()
                                    {
                                        Category = "Q2",
                                        Value = 324000
                                    },
                                    new ChartItemValue()
                                    {
                                        Category = "Q3",
                                        Value = 354000
                                    },
                                    new ChartItemValue()
                                    {
                                        Category = "Q4",
                                        Value = 394000
                                    }
                                }
                   }
               };
    }

    /// <summary>
    /// Returns one series rather than a list; its four values sum to 210000, so the Q4 slice of
    /// 80000 is about 38 percent and the Q1 slice of 30000 about 14 percent.
    /// </summary>
    internal static IChartItem GeneratePieChartTestData()
    {
        return new ChartItem()
               {
                   Title = "Revenue",
                   Values = new List<IChartItemValue>()
                            {
                                new ChartItemValue()
                                {
                                    // The values rise each quarter, so the slices grow from Q1 to
                                    // Q4.
                                    Category = "Q1",
                                    Value = 30000
                                },
                                new ChartItemValue()
                                {
                                    Category = "Q2",
                                    Value = 40000
                                },
                                new ChartItemValue()
                                {
                                    Category = "Q3",
                                    Value = 60000
                                },
                                new ChartItemValue()
                                {
                                    Category = "Q4",
                                    Value = 80000
                                }
                            }
               };
    }
}
