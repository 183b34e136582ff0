/*
 * A KeyEventArgs subtype with no members of its own; its constructor passes all four arguments
 * unchanged to the base.
 */
using System.Windows;
using System.Windows.Input;

namespace Calsavex.Wpf.View
{
   public class KeyCombinationEventArgs : KeyEventArgs
   {
      public KeyCombinationEventArgs(KeyboardDevice keyboard, PresentationSource inputSource, int timestamp, Key key)
         : base(keyboard, inputSource, timestamp, key)
      {
      }
   }
}
