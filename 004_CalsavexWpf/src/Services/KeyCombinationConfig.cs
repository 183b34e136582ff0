/*
 * Describes a keyboard shortcut as an id plus an exact set of held modifiers and a key, and holds
 * the table of built-in shortcuts. KeyHandler searches a view's registered combinations first and
 * this table after. It takes the first entry whose key and modifiers both match exactly, so a view
 * takes over a built-in shortcut by registering the same key and modifiers under its own id.
 */
using System;
using System.Windows.Input;

namespace Calsavex.Wpf.Services
{
   /// <summary>
   /// Modifier keys that must be held for a key combination; the values match
   /// <see cref="ModifierKeys"/>.
   /// </summary>
   [Flags]
   public enum ControlKeyPressedCombination
   {
      /// <summary>
      /// Because KeyHandler tests the modifiers for equality, None means no modifier may be held:
      /// Delete with Shift down matches nothing.
      /// </summary>
      None = 0,
      /// <summary>
      /// Powers of two, so held modifiers combine bitwise: Control and Shift together give 6.
      /// KeyHandler casts ModifierKeys straight to this type, so these values must stay equal to
      /// it.
      /// </summary>
      Alt = 1,
      Control = 2,
      Shift = 4
   }

   /// <summary>
   /// One key combination: the modifiers held and the key pressed, and the id it is reported with.
   /// </summary>
   public sealed record KeyCombinationConfig(KeyCombinationId Id, ControlKeyPressedCombination Modifiers, Key Key)
   {
      public static KeyCombinationConfig Create(KeyCombinationId id, ControlKeyPressedCombination modifiers, Key key)
      {
         return new KeyCombinationConfig(id, modifiers, key);
      }
   }

   /// <summary>
   /// The combinations every view recognizes without registering them.
   /// </summary>
   public static class WellKnownKeyCombinationIds
   {
      /// <summary>
      /// Fixed, non-empty Guids, so each id differs from the default that KeyHandler reports when
      /// nothing matches.
      /// </summary>
      public static KeyCombinationId Save { get; } = new KeyCombinationId(Guid.Parse("5b0e0d3c-6a51-4f0e-9a53-0a2d8c1f4e01"));
      public static KeyCombinationId Undo { get; } = new KeyCombinationId(Guid.Parse("5b0e0d3c-6a51-4f0e-9a53-0a2d8c1f4e02"));
      public static KeyCombinationId Redo { get; } = new KeyCombinationId(Guid.Parse("5b0e0d3c-6a51-4f0e-9a53-0a2d8c1f4e03"));
      public static KeyCombinationId Delete { get; } = new KeyCombinationId(Guid.Parse("5b0e0d3c-6a51-4f0e-9a53-0a2d8c1f4e04"));
      public static KeyCombinationId Copy { get; } = new KeyCombinationId(Guid.Parse("5b0e0d3c-6a51-4f0e-9a53-0a2d8c1f4e05"));
      public static KeyCombinationId Paste { get; } = new KeyCombinationId(Guid.Parse("5b0e0d3c-6a51-4f0e-9a53-0a2d8c1f4e06"));
      public static KeyCombinationId Enter { get; } = new KeyCombinationId(Guid.Parse("5b0e0d3c-6a51-4f0e-9a53-0a2d8c1f4e07"));

      internal static KeyCombinationConfig[] All { get; } =
      {
         KeyCombinationConfig.Create(Save, ControlKeyPressedCombination.Control, Key.S),
         KeyCombinationConfig.Create(Undo, ControlKeyPressedCombination.Control, Key.Z),
         KeyCombinationConfig.Create(Redo, ControlKeyPressedCombination.Control, Key.Y),
         KeyCombinationConfig.Create(Delete, ControlKeyPressedCombination.None, Key.Delete),
         KeyCombinationConfig.Create(Copy, ControlKeyPressedCombination.Control, Key.C),
         KeyCombinationConfig.Create(Paste, ControlKeyPressedCombination.Control, Key.V),
         KeyCombinationConfig.Create(Enter, ControlKeyPressedCombination.None, Key.Enter),
      };
   }
}
