/*
 * Fire-and-forget await helpers for Task and Task<T>. Each async void method awaits the task and
 * passes any exception the task ends with to the callback instead of letting it escape. The result
 * of a Task<T> is dropped.
 */
using System;
using System.Threading.Tasks;

namespace Calsavex.Wpf
{
   internal static class TaskExtension
   {
      public static async void Await<T>(this Task<T> task, Action<Exception> exceptionCallback)
      {
         try
         {
            await task;
         }
         catch (Exception ex)
         {
            exceptionCallback(ex);
         }
      }

      public static async void Await(this Task task, Action<Exception> exceptionCallback)
      {
         try
         {
            await task;
         }
         catch (Exception ex)
         {
            exceptionCallback(ex);
         }
      }
   }
}
