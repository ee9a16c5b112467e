using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Belbeza.ViewModels.Helpers;

/// <summary>
/// The base class for all bindable classes in ViewModels.
/// It provides support for property change notification.
/// </summary>
public abstract class BindableBase : INotifyPropertyChanged
{

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the calling property's name when none is passed.
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns false and raises nothing when object.Equals finds no change. Otherwise the value is
    /// stored before the notice, so handlers read the new value.
    /// </summary>
    protected bool Set<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
    {
        if (Equals(storage, value))
        {
            return false;
        }

        storage = value;
        OnPropertyChanged(propertyName);
        return true;
    }


}
