/*
 * Result of cancelling a move-in: a success flag and a status message.
 */
namespace DALSALIN.MAUI.Services;

public class CancelMoveInResponse
{
    public bool success { get; set; }

    public string statusMessage { get; set; } 
}
