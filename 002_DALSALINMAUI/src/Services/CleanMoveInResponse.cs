/*
 * Shapes the reply to a move-in request: the new contract account id, notification numbers, and
 * deposits keyed by contract id. The response reads deposits into a string dictionary, so any
 * contract ids the service sends become keys. Newtonsoft is used only to keep the display message
 * out of JSON.
 */
using Newtonsoft.Json;
namespace DALSALIN.MAUI.Services;

public class DepositsByContractId
{
    public string additionalProp1 { get; set; }
    public string additionalProp2 { get; set; }
    public string additionalProp3 { get; set; }
}

public class NotificationNumberByContractId
{
    public string additionalProp1 { get; set; }
    public string additionalProp2 { get; set; }
    public string additionalProp3 { get; set; }
}

public class CleanMoveInResponse
{
    public string? contractAccountId { get; set; }

    public NotificationNumberByContractId? notificationNumberByContractId { get; set; }

    public Dictionary<string, string>? depositsByContractId { get; set; }

    /// <summary>
    /// The JSON ignore attribute keeps this field out of both reading and writing, so it is only
    /// ever filled by app code after deserialization.
    /// </summary>
    [JsonIgnore]
    public string? formattedMsg { get; set; }
}
