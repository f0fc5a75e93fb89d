/*
 * Receives the Google Maps ready callback and passes the native map to the custom handler, so pins
 * queued before the map existed can then be drawn.
 */
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI;

public class OnMapReadyCallback(CustomMapHandler handler) : Java.Lang.Object, IOnMapReadyCallback
{
    public void OnMapReady(GoogleMap map)
    {
        // Nothing happens if the handler's virtual view is not a CustomMap.
        if (((Microsoft.Maui.Handlers.ViewHandler<Microsoft.Maui.Maps.IMap, Android.Gms.Maps.MapView>)handler).VirtualView is CustomMap virtualMap)
        {
            handler.SetCustomMapReference(virtualMap, map);
            // Process any queued pins:
            handler.OnMapReadyCompleted?.Invoke();
            if (handler.QueuedPins.Count > 0)
            {
                foreach (var pin in handler.QueuedPins)
                {
                    handler.AddPinToMapAndroid(pin);
                }
                // Emptying the queue after the loop stops these pins from being added again if the
                // queue is processed later.
                handler.QueuedPins.Clear();
            }
        }
    }
}
