/*
 * Passes a component event's process values to the polling service one write at a time, wrapping
 * each value in a demo test value object. A one-slot semaphore makes concurrent HandleEvent calls
 * run one after another, so their writes never interleave.
 */
using Calsavex.Connectivity.Plc;
using Microsoft.AspNetCore.SignalR;
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.VelreNia.Shared;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;
using GarreZa.Hmi.Server.VelreNia.Shared.TestImpl.TestValuesForDemo;


namespace GarreZa.Hmi.Server.Shared.Service;

public class VelreNiaValueHandler
{

    IProcessValuePollingService _valuePollingService;
    private SemaphoreSlim _lock;
    public VelreNiaValueHandler(IProcessValuePollingService valuePollingService)
	{
		_lock = new SemaphoreSlim(1);
		_valuePollingService = valuePollingService;
	}

	internal async Task HandleEvent(ComponentEventArgs e)
	{
		try
		{

            await _lock.WaitAsync();
            foreach (var pvhandleInfo in e.ProcessInfo.ProcessValueHandleInfos)
			{
				IProcessValueInfo info = pvhandleInfo.ProcessValueInfo;
				ProcessValueHandle handle = pvhandleInfo.ProcessValueHandle;

                await _valuePollingService.WriteValue(CreateProcessValue(pvhandleInfo));
            }
        }
		catch (Exception)
		{
			throw;
		}
		finally
		{
			// Releasing in finally frees the slot even when a write throws, so later events are
			// not left waiting.
			_lock.Release();
		}
	}

	/// <summary>
	/// Copies only the value and its info; the handle is not carried into the written value.
	/// </summary>
	private IProcessValue CreateProcessValue(ProcessValueHandleInfo pvhandleInfo)
	{
        return new TestProcessValue
        {
			Value = pvhandleInfo.Value,
			ValueInfo = pvhandleInfo.ProcessValueInfo
        };
    }
}
