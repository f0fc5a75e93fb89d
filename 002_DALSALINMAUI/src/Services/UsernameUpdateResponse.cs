/*
 * Result of a username change: a success flag and a message.
 */
namespace DALSALIN.MAUI.Services;

public class UsernameUpdateResponse
{
    public string message { get; set; }
    public bool success { get; set; }
}
