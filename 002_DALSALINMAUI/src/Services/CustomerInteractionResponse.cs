/*
 * Result of logging a customer interaction, with explicit JSON names for its two fields.
 */
using Newtonsoft.Json;
namespace DALSALIN.MAUI.Services;

public class CustomerInteractionResponse
{
    /// <summary>
    /// A null "success" in the payload is skipped rather than assigned, so the property stays false
    /// instead of failing deserialization.
    /// </summary>
    [JsonProperty("success", NullValueHandling = NullValueHandling.Ignore)]
    public bool Success { get; set; }
        
    [JsonProperty("interactionRecordID", NullValueHandling = NullValueHandling.Ignore)]
    public string InteractionRecordID { get; set; }
}
