/*
 * Describes one dashboard component: its id, name, CLR type, named parameters and grid placement
 * by row, column and column span.
 */
using System;
using System.Collections.Generic;

namespace GarreZa.Hmi.Dashboard.Model;

public interface IDashboardComponentInfoEntity
{
    DashboardComponentInfoId Id { get; }
    string Name { get; }
    Type Type { get; }
    Dictionary<string, object> Parameters { get; }
    int Row { get; }
    int Column { get; }
    int ColumnSpan { get; }
}
