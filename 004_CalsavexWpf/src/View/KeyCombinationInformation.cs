/*
 * Pairs a key combination id with the routed event that carried it; it is built only through
 * Create because the constructor is private.
 */
using Calsavex.Wpf.Services;

using System.Windows;

namespace Calsavex.Wpf.View
{
   internal class KeyCombinationInformation : IKeyCombinationInformation
   {
      public KeyCombinationId Id
      {
         get;
         internal init;
      }

      private RoutedEventArgs EventArgs
      {
         get;
         init;
      }

      /// <summary>
      /// Forwards to the wrapped event's Handled flag, so setting it marks the original routed
      /// event itself as handled.
      /// </summary>
      public bool Handled
      {
         get => EventArgs.Handled;
         set => EventArgs.Handled = value;
      }

      private KeyCombinationInformation(KeyCombinationId id, RoutedEventArgs eventArgs)
      {
         this.Id = id;
         this.EventArgs = eventArgs;
      }

      internal static KeyCombinationInformation Create(KeyCombinationId id, RoutedEventArgs eventArgs)
      {
         return new KeyCombinationInformation(id, eventArgs);
      }
   }
}
