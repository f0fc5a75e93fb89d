/*
 * Result of changing a move-in: a success flag and a status message.
 */
namespace DALSALIN.MAUI.Services;

public class ChangeMoveInResponse
{
    public bool success { get; set; }

    public string statusMessage { get; set; } 
}
