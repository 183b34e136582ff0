using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Calsavex.Wpf.Services
{
   /// <summary>
   /// The combinations a view registers on top of the well-known ones, and whether a held key
   /// (auto-repeat) fires its combination again.
   /// </summary>
   public sealed class KeyHandlerConfig
   {
      private KeyHandlerConfig(IEnumerable<KeyCombinationConfig> keys, bool fireOnRepeat)
      {
         this.Keys = keys.ToArray();
         this.FireOnRepeat = fireOnRepeat;
      }

      internal IReadOnlyList<KeyCombinationConfig> Keys { get; }

      internal bool FireOnRepeat { get; }

      public static KeyHandlerConfig Create(IEnumerable<KeyCombinationConfig> keys, bool fireOnRepeat)
      {
         return new KeyHandlerConfig(keys, fireOnRepeat);
      }

      public static KeyHandlerConfig Empty()
      {
         return new KeyHandlerConfig([], false);
      }
   }

   /// <summary>
   /// Maps a pressed key and the held modifiers to a combination id; registered combinations win
   /// over the well-known ones.
   /// </summary>
   internal sealed class KeyHandler
   {
      private readonly KeyHandlerConfig _config;

      public KeyHandler(KeyHandlerConfig config)
      {
         _config = config;
      }

      /// <summary>
      /// Returns the default id when the key with the held modifiers is no known combination.
      /// </summary>
      public KeyCombinationId ProcessKey(Key key, IInputDevice inputDevice)
      {
         var modifiers = (ControlKeyPressedCombination)inputDevice.Modifiers & (ControlKeyPressedCombination.Alt | ControlKeyPressedCombination.Control | ControlKeyPressedCombination.Shift);

         var match = _config.Keys.Concat(WellKnownKeyCombinationIds.All)
                            .FirstOrDefault(k => k.Key == key && k.Modifiers == modifiers);

         return match?.Id ?? default;
      }

      public bool IsAllowedToFire(KeyCombinationId id, RoutedKeyEventArgs args)
      {
         return id != default && (!args.IsRepeat || _config.FireOnRepeat);
      }
   }

   /// <summary>
   /// The source of the modifier state that <see cref="KeyHandler"/> reads.
   /// </summary>
   internal interface IInputDevice
   {
      ModifierKeys Modifiers { get; }
   }

   /// <summary>
   /// Reads the modifiers from the WPF keyboard.
   /// </summary>
   internal sealed class ConcreteKeyInputDevice : IInputDevice
   {
      public ModifierKeys Modifiers => Keyboard.Modifiers;
   }

   /// <summary>
   /// The parts of a key event that decide whether a combination fires.
   /// </summary>
   internal sealed class RoutedKeyEventArgs
   {
      public RoutedKeyEventArgs(KeyEventArgs keyEventArgs)
      {
         this.IsRepeat = keyEventArgs.IsRepeat;
      }

      public bool IsRepeat { get; }
   }
}
