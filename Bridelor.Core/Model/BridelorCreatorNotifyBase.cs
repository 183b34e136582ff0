using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Bridelor.Core
{
    /// <summary>
    /// Property store of the legacy model items: every value set through <see cref="Set{T}"/> raises
    /// PropertyChanged when it changes, which the studio's editors and the project service listen to.
    /// </summary>
    public abstract class BridelorCreatorNotifyBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>(T defaultValue = default!, [CallerMemberName] string name = "")
            => _values.TryGetValue(name, out var value) ? (T)value! : defaultValue;

        protected void Set<T>(T value, [CallerMemberName] string name = "")
        {
            if (_values.TryGetValue(name, out var old) && Equals(old, value))
            {
                return;
            }

            _values[name] = value;
            RaisePropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        protected void RaisePropertyChanged(object sender, PropertyChangedEventArgs e) => PropertyChanged?.Invoke(sender, e);
    }
}
