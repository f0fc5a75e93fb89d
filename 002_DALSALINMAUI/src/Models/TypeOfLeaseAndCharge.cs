/*
 * Holds a lease type, its charge and whether terms and conditions were accepted, and raises
 * PropertyChanged on every property set so bound views refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DALSALIN.MAUI.Models;

public class TypeOfLeaseAndCharge : INotifyPropertyChanged
{
    private string _typeOfLease;
    private string _charge;
    private bool _isTermsAndConditionsAccepted;

    public string TypeOfLease
    {
        get => _typeOfLease;
        // Notifies even when the new value equals the old one.
        set { _typeOfLease = value; NotifyPropertyChanged(); }
    }

    public string Charge
    {
        get => _charge;
        set { _charge = value; NotifyPropertyChanged(); }
    }

    public bool IsTermsAndConditionsAccepted
    {
        get => _isTermsAndConditionsAccepted;
        set { _isTermsAndConditionsAccepted = value; NotifyPropertyChanged(); }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName fills in the calling property's name, so setters pass nothing.
    /// </summary>
    private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public TypeOfLeaseAndCharge(string leaseType, string chargeOfLease, bool isTermsAndConditionsAccepted)
    {
        // A null argument skips the setter, leaving the field null without raising a notification.
        if (leaseType != null)
            TypeOfLease = leaseType;

        if (chargeOfLease != null)
            Charge = chargeOfLease;

        IsTermsAndConditionsAccepted = isTermsAndConditionsAccepted;
    }

    /// <summary>
    /// Leaves both strings null and the flag false.
    /// </summary>
    public TypeOfLeaseAndCharge()
    {
    }
}
