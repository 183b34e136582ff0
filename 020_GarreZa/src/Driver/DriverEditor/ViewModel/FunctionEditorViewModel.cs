/*
 * Backs the editor for one driver template function, taking the template from the init data. It
 * shows the template's connection points one type at a time in CurrentConnectionPoints. It also
 * adds new points and writes edited points back by Id into both the filtered list and the
 * template. Code is checked by building a function block interface text from the template's
 * connection points, then parsing that interface and the statement body with a structured text
 * parser. InitializeAsync must run before the connection and compile methods, because they all
 * read Template, which stays null until then.
 */
using Calsavex.Wpf.ViewModel;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.Dto;
using GarreZa.Pages.Properties.Model;
using System.Collections.Generic;
using GarreZa.Driver.DriverEditor.Model;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;
using Calsavex.Compilers;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace GarreZa.Driver.DriverEditor.ViewModel;

/// <summary>
/// InitData, supplied through the generic base, is the DriverTemplateTableEntry being edited.
/// </summary>
internal class FunctionEditorViewModel : ViewModelInitDataBase<DriverTemplateTableEntry>
{
  /// <summary>
  /// Choices offered for a connection point's data type; NONE comes first.
  /// </summary>
  private ObservableCollection<FunctionConnectionDataTypes> _dataTypes = new()
  {
    FunctionConnectionDataTypes.NONE,
    FunctionConnectionDataTypes.BOOL,
    FunctionConnectionDataTypes.BYTE,
    FunctionConnectionDataTypes.REAL,
    FunctionConnectionDataTypes.DINT,
    FunctionConnectionDataTypes.INT,
    FunctionConnectionDataTypes.TOD,
    FunctionConnectionDataTypes.DT,
    FunctionConnectionDataTypes.TIME,
    FunctionConnectionDataTypes.@enum,
    FunctionConnectionDataTypes.STRING,
    FunctionConnectionDataTypes.wstring,
    FunctionConnectionDataTypes.@struct,
    FunctionConnectionDataTypes.derived
  };

  /// <summary>
  /// Pairs each connection point type id with its display label; the first entry (In Out) becomes
  /// the initial selection in InitializeAsync.
  /// </summary>
  private ObservableCollection<KeyValuePair<FunctionConnectionPointTypeId, string>> _connectionPointTypes = new()
  {
    new KeyValuePair<FunctionConnectionPointTypeId, string>(WellKnownFunctionConnectionPointTypeId.InOut, @"In Out"),
    new KeyValuePair<FunctionConnectionPointTypeId, string>(WellKnownFunctionConnectionPointTypeId.In, @"In"),
    new KeyValuePair<FunctionConnectionPointTypeId, string>(WellKnownFunctionConnectionPointTypeId.Out, @"Out"),
    new KeyValuePair<FunctionConnectionPointTypeId, string>(WellKnownFunctionConnectionPointTypeId.Cmz, @"Cmz"),
    new KeyValuePair<FunctionConnectionPointTypeId, string>(WellKnownFunctionConnectionPointTypeId.Parameter, @"Parameter"),
    new KeyValuePair<FunctionConnectionPointTypeId, string>(WellKnownFunctionConnectionPointTypeId.ExternalIo, @"External IOs"),
    new KeyValuePair<FunctionConnectionPointTypeId, string>(WellKnownFunctionConnectionPointTypeId.Local, @"Local Connection"),
  };

  /// <summary>
  /// Null until InitializeAsync copies InitData into it.
  /// </summary>
  private DriverTemplateTableEntry? _template;
  private string _name;
  private string _description;
  private KeyValuePair<FunctionConnectionPointTypeId, string> _selectedConnectionPointType;
  private FunctionConnectionPointDefinitionDto _selectedConnectionPoint;
  private FunctionConnectionPointDefinitionDto _lastConnectionPoint;
  /// <summary>
  /// Replaced by a new filtered collection on each refresh rather than edited in place, except when
  /// UpdateConnectionPoint writes an edited point back.
  /// </summary>
  private ObservableCollection<FunctionConnectionPointDefinitionDto> _currentConnectionPoints;
  
  public DriverTemplateTableEntry? Template
  {
    get => _template;
    set
    {
      // The static object.Equals also handles null on either side, so clearing Template to null is
      // accepted.
      if (Equals(_template, value))
        return;
      _template = value;
      OnPropertyChanged(nameof(Template));
    }
  }

  public override void Dispose()
  {
  }

  public override void Initialize()
  {
  }

  public override async Task InitializeAsync()
  {
    // Template has to be assigned before RefreshConnections, which filters
    // Template.ConnectionPoints. Setting the selected type does not refresh by itself, so the
    // refresh is called explicitly.
    this.Template = this.InitData;
    this.SelectedConnectionPointType = this.ConnectionPointTypes[0];
    RefreshConnections();
  }

  #region GarreZa Template Handling
  [Calsavex.Aspects.Metalama.Notification.Notify]
  public string Name
  {
    get => _name;
    set
    {
      if (value == _name)
        return;
      _name = value;
      OnPropertyChanged(nameof(Name));
    }
  }

  [Calsavex.Aspects.Metalama.Notification.Notify]
  public string Description
  {
    get => _description;
    set
    {
      if (value == _description)
        return;
      _description = value;
      OnPropertyChanged(nameof(Description));
    }
  }

  [Calsavex.Aspects.Metalama.Notification.Notify]
  public ObservableCollection<FunctionConnectionDataTypes> DataTypes
  {
    get => _dataTypes;
    set
    {
      if (value == _dataTypes)
        return;
      _dataTypes = value;
      OnPropertyChanged(nameof(DataTypes));
    }
  }

  public KeyValuePair<FunctionConnectionPointTypeId, string> SelectedConnectionPointType
  {
    get => _selectedConnectionPointType;
    set
    {
      // The default comparer for KeyValuePair compares both the type id and the label.
      if (EqualityComparer<KeyValuePair<FunctionConnectionPointTypeId, string>>.Default.Equals(_selectedConnectionPointType, value))
        return;
      _selectedConnectionPointType = value;
      OnPropertyChanged(nameof(SelectedConnectionPointType));
    }
  }

  [Calsavex.Aspects.Metalama.Notification.Notify]
  public ObservableCollection<KeyValuePair<FunctionConnectionPointTypeId, string>> ConnectionPointTypes
  {
    get => _connectionPointTypes;
    set
    {
      if (value == _connectionPointTypes)
        return;
      _connectionPointTypes = value;
      OnPropertyChanged(nameof(ConnectionPointTypes));
    }
  }

  [Calsavex.Aspects.Metalama.Notification.Notify]
  public FunctionConnectionPointDefinitionDto? SelectedConnectionPoint
  {
    get => _selectedConnectionPoint;
    set
    {
      if (value == _selectedConnectionPoint)
        return;
      _selectedConnectionPoint = value;
      OnPropertyChanged(nameof(SelectedConnectionPoint));
    }
  }

  [Calsavex.Aspects.Metalama.Notification.Notify]
  public FunctionConnectionPointDefinitionDto? LastConnectionPoint
  {
    get => _lastConnectionPoint;
    set
    {
      if (value == _lastConnectionPoint)
        return;
      _lastConnectionPoint = value;
      OnPropertyChanged(nameof(LastConnectionPoint));
    }
  }

  [Calsavex.Aspects.Metalama.Notification.Notify]
  public ObservableCollection<FunctionConnectionPointDefinitionDto> CurrentConnectionPoints
  {
    get => _currentConnectionPoints;
    set
    {
      if (value == _currentConnectionPoints)
        return;
      _currentConnectionPoints = value;
      OnPropertyChanged(nameof(CurrentConnectionPoints));
    }
  }
  #endregion

  #region Adding and removing Connections
  /// <summary>
  /// The SelectedConnectionPointType setter does not rebuild the list itself, so the view calls
  /// this after the selection changes.
  /// </summary>
  internal void OnConnectionVariableTypeChange()
  {
    this.RefreshConnections();
  }

  private void RefreshConnections()
  {
    KeyValuePair<FunctionConnectionPointTypeId, string> typeUiPair = this.SelectedConnectionPointType;
    FunctionConnectionPointTypeId typeId = typeUiPair.Key;
    // A default type id means no type is chosen; CurrentConnectionPoints and
    // SelectedConnectionPoint are then left as they were.
    if (!typeId.Equals(default(FunctionConnectionPointTypeId)))
    {
      // The result is a snapshot. Points added to Template later only show up after the next
      // refresh.
      CurrentConnectionPoints = GetCollectionPerType(this.SelectedConnectionPointType.Key);

      // If the chosen type has no points, SelectedConnectionPoint keeps its earlier value, which
      // may belong to another type.
      if (CurrentConnectionPoints.Count > 0)
      {
        SelectedConnectionPoint = CurrentConnectionPoints[0];
      }
    }
  }

  private ObservableCollection<FunctionConnectionPointDefinitionDto> GetCollectionPerType(FunctionConnectionPointTypeId typeId)
  {
    // Matches on each point's Type and keeps the template's order.
    var onlyCurrentTypeConnections = Template.ConnectionPoints.Where(cp => cp.Type.Equals(typeId));
    return new ObservableCollection<FunctionConnectionPointDefinitionDto>(onlyCurrentTypeConnections);
  }

  /// <summary>
  /// Both lists are updated because CurrentConnectionPoints is a separate collection from
  /// Template.ConnectionPoints; replacing in only one would let them disagree. If no point has the
  /// same Id, neither list changes.
  /// </summary>
  internal void UpdateConnectionPoint(FunctionConnectionPointDefinitionDto lastConnectionPointDefinition)
  {
    UpdateChangesInSelectedTypeConnectionPoints(lastConnectionPointDefinition);
    UpdateChangesInAllConnectionPoints(lastConnectionPointDefinition);
  }

  private void UpdateChangesInSelectedTypeConnectionPoints(FunctionConnectionPointDefinitionDto lastConnectionPointDefinition)
  {
    ReplaceItem(CurrentConnectionPoints, item => item.Id.Equals(lastConnectionPointDefinition.Id), lastConnectionPointDefinition);
  }

  private void UpdateChangesInAllConnectionPoints(FunctionConnectionPointDefinitionDto lastConnectionPointDefinition)
  {
    ReplaceItem(Template.ConnectionPoints, item => item.Id.Equals(lastConnectionPointDefinition.Id), lastConnectionPointDefinition);
  }

  /// <summary>
  /// Only the first item matching the predicate is replaced, through the indexer;
  /// ObservableCollection reports that as a replace. Later matches and a missing match leave the
  /// list untouched.
  /// </summary>
  public static void ReplaceItem<T>(IList<T> items, Func<T, bool> predicate, T newItem)
  {
    for (int i = 0; i < items.Count; i++)
    {
      if (predicate(items[i]))
      {
        items[i] = newItem;
        return;
      }
    }
  }

  internal void AddNewConnection()
  {
    // Every new point gets this same name; points are told apart by their fresh Guid-based Id, not
    // by name.
    var newConnectionName = "new Connection";
    // The new point takes the currently selected type, so it appears in the list that is showing.
    AddNewConnection(this.SelectedConnectionPointType.Key, newConnectionName);
  }

  private void AddNewConnection(FunctionConnectionPointTypeId selectedConnectionType, string nameConnection)
  {
    var uid = Guid.NewGuid();
    var connectionId = new FunctionConnectionPointId(uid);
    var created = CreateConnectionPointDefinition(connectionId, selectedConnectionType, nameConnection);
    AddConnectionPointToListOfConnections(created);
  }

  private void AddConnectionPointToListOfConnections(FunctionConnectionPointDefinitionDto connectionPoint)
  {
    // After the refresh, the selection moves to the first point of the type, not to the point just
    // added.
    this.Template.ConnectionPoints.Add(connectionPoint);
    RefreshConnections();
  }

  private static FunctionConnectionPointDefinitionDto CreateConnectionPointDefinition(FunctionConnectionPointId id, FunctionConnectionPointTypeId connType, string name)
  {
    // Defaults for a new point: for example, the name "new Connection" gives the description
    // "Description for new Connection", and the data type starts as DINT.
    return new FunctionConnectionPointDefinitionDto(name)
    {
      Description = $"Description for {name}",
      Id = id,
      Type = connType,
      DataType = FunctionConnectionDataTypes.DINT
    };
  }
  #endregion

  internal void SetLastConnectionPointProperties(PropertySetDefinition _properties)
  {
    // The helper's result replaces LastConnectionPoint, so the property change is raised whenever
    // a different instance comes back.
    LastConnectionPoint = DriverConnectionPointHelper.MergePropertiesToConnectionPoint(LastConnectionPoint, _properties);
  }

  #region Code Compilance
  internal void CompileCode(string code)
  {
    // The interface text comes from the template name and all of its connection points, regardless
    // of the selected type.
    string functionInterface = DriverParseHelper.GetFunctionBlockInterfaceFromConnections(this.Template.Name, this.Template.ConnectionPoints, false);
    Parse(functionInterface, code);
  }

  private string _errorMessage = string.Empty;
  [Calsavex.Aspects.Metalama.Notification.Notify]
  public string ErrorMessage
  {
    get => _errorMessage;
    set
    {
      if (value == _errorMessage) return;
      _errorMessage = value;
      OnPropertyChanged(nameof(ErrorMessage));
    }
  }

  /// <summary>
  /// The iterator builds a new struct, function block and enum on each call, so each parse
  /// registers fresh instances. This lets the code under test refer to my_struct, my_fb and
  /// my_Enum.
  /// </summary>
  IEnumerable<IType> Types()
  {
    yield return PLCopenTypeSystem.CreateStruct("my_struct")
           .AddMember("member1", PLCopenTypeSystem.String(80))
           .AddMember("member2", PLCopenTypeSystem.Time)
           .Build();

    yield return CreateTestFunctionBlock();

    yield return PLCopenTypeSystem.CreateEnum("my_Enum")
           .AddMember("member1")
           .AddMember("member2")
           .AddMember("member3")
           .Build();
  }

  public void Parse(string definitionAsText, string codeBody)
  {
    string blockCode = codeBody;

    // A new parser is taken for each parse, so types and variables registered in an earlier parse
    // do not carry over.
    IStructureTextParser structureTextParser = CompilerFactory.GetStructureTextParser();

    foreach (IType item in Types())
    {
      structureTextParser.Add(item);
    }

    IParseResult<IFunctionBlockDefinition> functionBlockInterfaceParseResult = structureTextParser.ParseFunctionBlockInterface(definitionAsText);

    // The concatenation is lazy and is only enumerated by Any and OrderBy below.
    IEnumerable<IParseError> parseErrors = functionBlockInterfaceParseResult.Errors.Concat(functionBlockInterfaceParseResult.Warnings).Concat(functionBlockInterfaceParseResult.Messages);

    // Variables declared in the interface are registered so the statement list can refer to them.
    // If the interface failed to parse and Value is null, the body is parsed without them.
    if (functionBlockInterfaceParseResult.Value != null)
    {
      foreach (IVariableDefinition item in functionBlockInterfaceParseResult.Value.VariableDefinitions.SelectMany(varDef => varDef.Definitions))
      {
        structureTextParser.Add(item);
      }
    }

    IParseResult<Calsavex.Shared.Types.Nothing.Nothing> result = structureTextParser.ParseStatementList(blockCode);

    parseErrors = parseErrors.Concat(result.Errors.Concat(result.Warnings).Concat(result.Messages));

    // ErrorMessage is cleared only when there are no errors, warnings or messages at all; a lone
    // warning or message is still shown.
    if (!parseErrors.Any())
    {
        this.ErrorMessage = String.Empty;
    }
    else
      this.ErrorMessage = parseErrors.OrderBy(e => e.Severity).ThenBy(e => e.Start).Select(e => $"{e.Start} {e.Message}").First() ?? "";
  }

  /// <summary>
  /// Builds the fixed sample function block "my_fb", with two inputs, two in-outs, a Bool method
  /// taking a String(80) argument, and a public Bool property.
  /// </summary>
  IType CreateTestFunctionBlock()
  {
    IFunctionBlockType fbType = PLCopenTypeSystem.CreateFunctionBlock("my_fb")
           .AddInputVariable("input1", PLCopenTypeSystem.Int)
           .AddInputVariable("input2", PLCopenTypeSystem.Bool)
           .AddInOutVariable("inout1", PLCopenTypeSystem.Int)
           .AddInOutVariable("inout2", PLCopenTypeSystem.Bool)
           .AddMethod(PLCopenTypeSystem.CreateMethod("method1")
                                       .Returns(PLCopenTypeSystem.Bool)
                                       .AddInputVariable("arg1", PLCopenTypeSystem.String(80))
                                       .Build())
           .AddProperty(PLCopenTypeSystem.CreateProperty("property1", PLCopenTypeSystem.Bool)
                                         .HasAccessability(Calsavex.Compilers.PLCopen.Pous.OOP.Accessability.Public)
                                         .Build())
           .Build();

    return fbType;
  }
  #endregion
}
