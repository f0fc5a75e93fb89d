/*
 * Premise form data: account number, address as text and as a ServiceAddress, picker choice, a
 * string move-in date, and DateTime move-out and change-window dates; JsonIgnore keeps PremiseID
 * out of Newtonsoft.Json reads and writes.
 */
using Newtonsoft.Json;
using System;

namespace DALSALIN.MAUI.Models;


public class ManagePremises
{

    public string ServiceAddress { get; set; }

    public string AccountNumber { get; set; }

    public string SelectedPickerItem { get; set; }

    public string MoveInDate { get; set; }

    public DateTime MoveOutDate { get; set; }

    public ServiceAddress ServiceAddressValue { get; set; }

    public DateTime ChangeStartDateFrom { get; set; }

    public DateTime ChangeStartDateTo { get; set; }

    [JsonIgnore]
    public Int64 PremiseID { get; set; }
}
