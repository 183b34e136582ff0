/*
 * Performs single reads and writes of a process value on an OPC UA session, building the node id
 * from the value's address path and the configured namespace index. Write throws a
 * ServiceResultException when the server reports a bad status. Read returns a typed value when the
 * info names a data type and the raw value otherwise. A batch method also queues reads for the
 * fields of an event buffer.
 */
using System.Diagnostics;

using Microsoft.AspNetCore.Mvc.Diagnostics;

using Calsavex.Logging;

using Opc.Ua;
using Opc.Ua.Client;

namespace Calsavex.Connectivity.Plc.Opc;

internal static class OpcUaHelper
{
	internal static void Write(ISession session, OpcUaSettings settings, Common.IProcessValue processValue)
	{
		var writeValue = CreateWriteValue(settings, processValue);
		var valuesToWrite = new WriteValueCollection { writeValue };

		session.Write(
			null,
			valuesToWrite,
			out var results,
			out var diagnosticInfos
		);
		// Throws when the result list does not match the single request, which makes indexing
		// results[0] below valid.
		ClientBase.ValidateResponse(results, valuesToWrite);

		// check if the write operation was successful
		if (StatusCode.IsBad(results[0]))
		{
			throw new ServiceResultException(results[0]);
		}
	}

	/// <summary>
	/// The value is sent with a Good status code, and the address path must not be null.
	/// </summary>
	private static WriteValue CreateWriteValue(OpcUaSettings settings, Common.IProcessValue processValue)
	{
		return new WriteValue
		{
			NodeId = NodeHelper.CreateNodeId(processValue.ValueInfo.Address.FullPath!, settings.BaseNamespaceIndex),
			AttributeId = Attributes.Value,
			Value =
			{
				Value = processValue.Value,
				StatusCode = StatusCodes.Good,
				ServerTimestamp = DateTime.MinValue,
				SourceTimestamp = DateTime.MinValue
			}
		};
	}

	public static object? Read(
		ISession        session,
		OpcUaSettings settings,
		Common.IProcessValueInfo processValueInfo
	)
	{
		var nodeId = NodeHelper.CreateNodeId(
			processValueInfo.Address.FullPath!,
			settings.BaseNamespaceIndex
		);

		// With a data type, the session's typed read converts the value to that type; without one,
		// the untyped Value of the DataValue is returned.
		if (processValueInfo.DataType != null)
		{
			return session.ReadValue(nodeId, processValueInfo.DataType);
		}

		return session.ReadValue(nodeId).Value;
	}

	private static List<EventData> ReadBufferOpcUaBatch(ISession session, int bufferWriteIdx, short index)
	{
		var sw = Stopwatch.StartNew();

		var result = new List<EventData>();

		var valuesToRead = new ReadValueIdCollection();

		// The bound is inclusive and each slot queues seven reads, so a bufferWriteIdx of 2 gives
		// 21 read entries.
		for (var i = 0; i <= bufferWriteIdx; i++)
		{
			// The namespace and node path are written into this string rather than taken from
			// settings.
			var id = $"ns=4;s=DataRecordSequences.aEventBufferToWrite[{index}][{i}]";
			valuesToRead.Add(new ReadValueId
			{
				NodeId = NodeId.Parse(id + ".Info1"),
				AttributeId = Attributes.Value,
			});
			valuesToRead.Add(new ReadValueId
			{
				NodeId = NodeId.Parse(id + ".Info2"),
				AttributeId = Attributes.Value
			});
			valuesToRead.Add(new ReadValueId
			{
				NodeId = NodeId.Parse(id + ".TimeStamp.dtTimeStamp"),
				AttributeId = Attributes.Value
			});
			valuesToRead.Add(new ReadValueId
			{
				NodeId = NodeId.Parse(id + ".TimeStamp.todTimeStamp"),
				AttributeId = Attributes.Value
			});
			valuesToRead.Add(new ReadValueId
			{
				NodeId = NodeId.Parse(id + ".TimeStamp.datTimeStamp"),
				AttributeId = Attributes.Value
			});
			valuesToRead.Add(new ReadValueId
			{
				NodeId = NodeId.Parse(id + ".aId"),
				AttributeId = Attributes.Value
			});
			valuesToRead.Add(new ReadValueId
			{
				NodeId = NodeId.Parse(id + ".iLogEventType"),
				AttributeId = Attributes.Value
			});
		}

		session.Read(
			null,
			0,
			TimestampsToReturn.Both,
			valuesToRead,
			out var resultsValues,
			out var diagnosticInfos
		);

		sw.Stop();
		var elapsedMilliseconds = sw.ElapsedMilliseconds;

		return result;
	}
}
