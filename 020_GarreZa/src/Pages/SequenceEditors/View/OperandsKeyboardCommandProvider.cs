using System.Windows.Input;
using Telerik.Windows.Controls.GridView;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Keyboard commands of the operands grid. Delete gets none: the view's key handler removes the
    /// selected zones with it, and the grid's rows (the steps) are never deleted by the key.
    /// </summary>
    internal class OperandsKeyboardCommandProvider(GridViewDataControl grid) : DefaultKeyboardCommandProvider(grid)
    {
        public override IEnumerable<ICommand> ProvideCommandsForKey(Key key) =>
            key == Key.Delete ? [] : base.ProvideCommandsForKey(key);
    }
}
