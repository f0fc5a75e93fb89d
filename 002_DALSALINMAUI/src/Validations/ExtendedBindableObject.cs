using System.Runtime.CompilerServices;

namespace DALSALIN.MAUI.Validations;

/// <summary>
/// A bindable object whose properties raise PropertyChanged through SetProperty.
/// </summary>
public abstract class ExtendedBindableObject : BindableObject
{
    /// <summary>
    /// Stores the value and raises the change; an equal value changes nothing and returns false.
    /// </summary>
    protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
    {
        if (EqualityComparer<T>.Default.Equals(backingStore, value))
        {
            return false;
        }

        backingStore = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
