namespace Calsavex.Wpf.Services
{
   /// <summary>
   /// A detected key combination; setting Handled marks the key event itself as handled.
   /// </summary>
   public interface IKeyCombinationInformation
   {
      KeyCombinationId Id { get; }

      bool Handled { get; set; }
   }
}
