/*
 * Request bodies for identity changes: password, username, security question updates and address
 * verification. Newtonsoft attributes decide which fields are left out of the JSON when null.
 */
using Newtonsoft.Json;
using DALSALIN.MAUI.Models;
namespace DALSALIN.MAUI.Services;

public class UpdatePasswordRequest
{
    public string NewPassword { get; set; }
    public string OldPassword { get; set; }
}

public class UpdateSecurityModel
{
    /// <summary>
    /// An int is never null, so sequence is always written even with this setting. Question and
    /// answer are left out when null.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int sequence { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string question { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string answer { get; set; }
}

/// <summary>
/// The update flag travels with the list of question entries and sets whether they change existing
/// answers.
/// </summary>
public class UpdateSelectedSecurityRequest
{
    public List<UpdateSecurityModel> request { get; set; }
    public bool update { get; set; }
}

public class UpdateUsernameRequest
{
    public string NewUsername { get; set; }
    public string Password { get; set; }
}

public class VerifyAddressRequest
{
    /// <summary>
    /// The session and transaction ids are left out of the body when null. The address is always
    /// written, as null if unset.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string SessionId { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string TransactionId { get; set; }
    public LegacyAddressInfo Address { get; set; }
}
