/*
 * Renders outage pins on an Android Google map. Each pin becomes a marker, and its outline points
 * become a filled polygon, with icons and colors chosen by outage type, status, home-pin flag and
 * app theme. ConnectHandler asks the platform view for the map asynchronously.
 * SetCustomMapReference then stores the map, applies the theme and UI settings, and completes
 * MapReadyTcs. Until then, AddPinToMapAndroid puts pins in QueuedPins instead of drawing them.
 * Marker and polygon taps are both turned into CustomMapCustomPinClicked messages carrying the pin
 * label, sent through WeakReferenceMessenger.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Maps;
using Microsoft.Maui.Maps.Handlers;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using static DALSALIN.MAUI.Utilities.Constants;

namespace DALSALIN.MAUI;

public class CustomMapHandler : MapHandler
{
    /// <summary>
    /// Stays null until SetCustomMapReference runs, and every drawing method checks it before use.
    /// </summary>
    public GoogleMap? googleMap;

    public CustomMap customMap = null!;

    public Action? OnMapReadyCompleted;

    /// <summary>
    /// Holds pins that arrived before the map was ready. This class only appends to it.
    /// </summary>
    public readonly List<CustomPin> QueuedPins = new();

    /// <summary>
    /// Tracks the drawn outage polygons. The polygon click listener ignores taps while this list is
    /// empty.
    /// </summary>
    public List<Polygon> OutageRegionsPolygons = new();

    /// <summary>
    /// Completed once the map reference is set. The add methods read IsCompleted as a readiness
    /// flag rather than awaiting it.
    /// </summary>
    public TaskCompletionSource<bool> MapReadyTcs = new();

    public CustomMapHandler() : base()
    {
    }
    
    /// <summary>
    /// Inherits every base map mapping and registers the Pins key against MapPins.
    /// </summary>
    public static readonly IPropertyMapper<IMap, IMapHandler> CustomMapper = new PropertyMapper<IMap, IMapHandler>(MapHandler.Mapper)
    {
        [nameof(IMap.Pins)] = MapPins
    };
    
    protected override void ConnectHandler(MapView platformView)
    {
        base.ConnectHandler(platformView);        
        // The callback runs once the native map is ready, which is later than this call returns.
        platformView.GetMapAsync(new OnMapReadyCallback(this));
    }

    public void ClearPolygonsOnMap()
    {
        // GoogleMap.Clear removes all markers as well as polygons. The list is cleared too so it
        // does not hold polygons that are gone from the map.
        googleMap?.Clear();
        OutageRegionsPolygons?.Clear();
    }

    public void ForceRefresh()
    {
        PlatformView?.Invalidate();
    }

    public void SetCustomMapReference(CustomMap customMap, GoogleMap gMap)
    {
        // Passing the same map again does nothing, so the theme style and UI settings are applied
        // once per map instance.
        if (googleMap != gMap)
        {
            this.customMap = customMap;
            this.googleMap = gMap;
            
            if (Microsoft.Maui.Controls.Application.Current?.RequestedTheme == AppTheme.Dark)
            {
                var nightModeStyle = MapStyleOptions.LoadRawResourceStyle(Microsoft.Maui.ApplicationModel.Platform.AppContext, Resource.Raw.map_style_dark);
                gMap.SetMapStyle(nightModeStyle);
            }
            
            gMap.UiSettings.ZoomControlsEnabled = customMap.IsZoomEnabled;
            gMap.UiSettings.MyLocationButtonEnabled = customMap.CurrentLocationControlEnabled;
            // Scroll gestures follow IsZoomEnabled, not a separate flag, so disabling zoom also
            // locks panning.
            gMap.UiSettings.ScrollGesturesEnabled = customMap.IsZoomEnabled;
            
            // TrySetResult does not throw when a different map is set later and the task is
            // already complete.
            MapReadyTcs.TrySetResult(true);
        }
    }
    
    public void AddPinToMapAndroid(CustomPin pin)
    {
        // Before the map exists, the pin is only queued and no polygon is drawn for it either.
        if (!MapReadyTcs.Task.IsCompleted || googleMap == null)
        {
            QueuedPins.Add(pin);
            return;
        }

        var markerOptions = new MarkerOptions();
        markerOptions.SetPosition(new LatLng(pin.Location.Latitude, pin.Location.Longitude));
        markerOptions.SetTitle(pin.Label);
        // The snippet carries the label because the marker click listener sends marker.Snippet as
        // the message.
        markerOptions.SetSnippet(pin.Label);
                       
        if (BitmapDescriptorFactory.FromResource(GetResourceIdForPinAndroid(pin)) != null)
        {
            var customPin = BitmapDescriptorFactory.FromResource(GetResourceIdForPinAndroid(pin));
            markerOptions.SetIcon(customPin);
        }

        // A map has a single marker click listener, so each call replaces the previous one. This
        // still works for every marker because the listener reads the tapped marker's snippet, not
        // its stored pin.
        googleMap.SetOnMarkerClickListener(new CustomMarkerClickListener(pin));

        googleMap.AddMarker(markerOptions);
            
        // Draws the pin's region too. That call returns early when the pin has no points or no
        // bounding box.
        AddPlygonsToMapAndroid(pin);
    }

    public void AddPlygonsToMapAndroid(CustomPin pin)
    {
        if(!MapReadyTcs.Task.IsCompleted || googleMap == null || pin == null || ExtensionMethods.IsNullOrCountZero(pin.Points) || pin.BoundingBox == null)
        {
            return;
        }
        
        if (googleMap != null)
        {
            var polygonOptions = new PolygonOptions();
            polygonOptions.Points?.Clear();
            
            (Android.Graphics.Color FillColor, Android.Graphics.Color StrokeColor) = GetPolygonColorsByMapTypeStatus(pin);

            polygonOptions.InvokeFillColor((int)FillColor);
            polygonOptions.InvokeStrokeColor((int)StrokeColor);
            polygonOptions.InvokeStrokeWidth(6f);
            polygonOptions.Clickable(true);            

            foreach (var point in pin.Points)
            {
                polygonOptions.Add(new LatLng(point.Latitude, point.Longitude));
            }

            var onOutageRegionPolygonClickListener = new OutageRegionOnPolygonClickListener();
            onOutageRegionPolygonClickListener.CustomMapHandler = this;
            // As with markers, the map keeps one polygon listener, and the latest one wins. Each
            // listener points back to this handler.
            googleMap.SetOnPolygonClickListener(onOutageRegionPolygonClickListener);

            Polygon polygon = googleMap.AddPolygon(polygonOptions);
            // The tag holds the label so a polygon tap can report the same label a marker tap
            // does.
            polygon.Tag = pin.Label;
            OutageRegionsPolygons.Add(polygon);
        }
    }

    /// <summary>
    /// Any theme other than Dark, including Unspecified, uses the light icon set.
    /// </summary>
    private int GetResourceIdForPinAndroid(CustomPin pin)
    {
        return Microsoft.Maui.Controls.Application.Current?.RequestedTheme == AppTheme.Dark
            ? OutageImages_Dark(pin) : OutageImages_Light(pin);
    }

    /// <summary>
    /// PSPS pins map their four known statuses to icons, and any other PSPS status gets the warning
    /// icon. For other pins, home pins get the "marker" variant, an empty status has its own icon,
    /// and unknown statuses get the unknown-pin icon.
    /// </summary>
    private int OutageImages_Light(CustomPin pin)
    {
        if (pin is not null && pin.OutageType == OutageTypes.PSPS)
        {
            return pin?.Status switch
            {
                "Warning" => Resource.Drawable.outageplatform_psp_icon_warning_light,
                "Imminent" => Resource.Drawable.outageplatform_psp_icon_imminent_light,
                "Initiated" => pin.IsHomePin ? Resource.Drawable.outageplatform_psp_icon_initiated_marker_light : Resource.Drawable.outageplatform_psp_icon_initiated_light,
                "Restoring" => pin.IsHomePin ? Resource.Drawable.outageplatform_psp_icon_restoring_marker_light : Resource.Drawable.outageplatform_psp_icon_restoring_light,
                _ => Resource.Drawable.outageplatform_psp_icon_warning_light,
            };
        }

        return pin?.Status switch
        {
            "Waiting for repairs" => pin.IsHomePin ? Resource.Drawable.outageplatform_outage_waiting_light : Resource.Drawable.outageplatform_outage_light,
            "Outage reported" => pin.IsHomePin ? Resource.Drawable.outageplatform_outage_map_pin_unknown_marker_light : Resource.Drawable.outageplatform_outage_map_pin_unknown_light,
            "" => Resource.Drawable._10703_48_light,
            "Repair crew onsite" => pin.IsHomePin ? Resource.Drawable.outageplatform_outage_personnel_working_marker_light : Resource.Drawable.outageplatform_outage_personnel_working_light,
            "Crew assigned" => pin.IsHomePin ? Resource.Drawable.outageplatform_outage_personnel_assigned_marker_light : Resource.Drawable.outageplatform_outage_personnel_assigned_light,
            _ => pin is not null ? (pin.IsHomePin ? Resource.Drawable.outageplatform_outage_map_pin_unknown_marker_light : Resource.Drawable.outageplatform_outage_map_pin_unknown_light) : Resource.Drawable.outageplatform_outage_map_pin_unknown_light
        };
    }

    /// <summary>
    /// This differs from the light set in two ways. "Waiting for repairs" uses one icon whether or
    /// not the pin is a home pin, and a null pin falls back to the marker variant.
    /// </summary>
    private int OutageImages_Dark(CustomPin pin)
    {
        if (pin is not null && pin.OutageType == OutageTypes.PSPS)
        {
            return pin.Status switch
            {
                "Warning" => Resource.Drawable.outageplatform_psp_icon_warning_dark,
                "Imminent" => Resource.Drawable.outageplatform_psp_icon_imminent_dark,
                "Initiated" => pin.IsHomePin ? Resource.Drawable.outageplatform_psp_icon_initiated_marker_dark : Resource.Drawable.outageplatform_psp_icon_initiated_dark,
                "Restoring" => pin.IsHomePin ? Resource.Drawable.outageplatform_psp_icon_restoring_marker_dark : Resource.Drawable.outageplatform_psp_icon_restoring_dark,
                _ => Resource.Drawable.outageplatform_psp_icon_warning_dark,
            };
        }

        return pin?.Status switch
        {
            "Waiting for repairs" => Resource.Drawable.outageplatform_outage_dark,
            "Outage reported" => pin.IsHomePin ? Resource.Drawable.outageplatform_outage_map_pin_unknown_marker_dark : Resource.Drawable.outageplatform_outage_map_pin_unknown_dark,
            "" => Resource.Drawable._10703_48,
            "Repair crew onsite" => pin.IsHomePin ? Resource.Drawable.outageplatform_outage_personnel_working_marker_dark : Resource.Drawable.outageplatform_outage_personnel_working_dark,
            "Crew assigned" => pin.IsHomePin ? Resource.Drawable.outageplatform_outage_personnel_assigned_marker_dark : Resource.Drawable.outageplatform_outage_personnel_assigned_dark,
            _ => pin is not null ? (pin.IsHomePin ? Resource.Drawable.outageplatform_outage_map_pin_unknown_marker_dark : Resource.Drawable.outageplatform_outage_map_pin_unknown_dark) : Resource.Drawable.outageplatform_outage_map_pin_unknown_marker_dark
        };
    }

    /// <summary>
    /// Non-PSPS regions always get a translucent red fill (alpha 175 of 255) with a dark red
    /// border, whatever the theme. PSPS regions use a fill with alpha 77, about 30% opacity, in the
    /// same RGB as the solid border, picked by status and theme. Unknown statuses reuse the Warning
    /// colors.
    /// </summary>
    private (Android.Graphics.Color FillColor, Android.Graphics.Color StrokeColor) GetPolygonColorsByMapTypeStatus(CustomPin? pin)
    {
        if (pin is null || pin.OutageType != OutageTypes.PSPS)
        {
            return (
                Android.Graphics.Color.Argb(175, 246, 157, 157),
                Android.Graphics.Color.Rgb(196, 31, 61)
            );
        }

        // Dark and Unspecified both count as not light here.
        bool isLightMode = Microsoft.Maui.Controls.Application.Current.RequestedTheme == Microsoft.Maui.ApplicationModel.AppTheme.Light;

        return pin.Status switch
        {
            "Warning" => isLightMode
                ? (Android.Graphics.Color.Argb(77, 30, 136, 229), Android.Graphics.Color.Rgb(30, 136, 229))
                : (Android.Graphics.Color.Argb(77, 1, 101, 252), Android.Graphics.Color.Rgb(1, 101, 252)),
            "Imminent" => isLightMode
                ? (Android.Graphics.Color.Argb(77, 213, 125, 43), Android.Graphics.Color.Rgb(213, 125, 43))
                : (Android.Graphics.Color.Argb(77, 255, 214, 0), Android.Graphics.Color.Rgb(255, 214, 0)),
            "Initiated" => isLightMode
                ? (Android.Graphics.Color.Argb(77, 216, 27, 96), Android.Graphics.Color.Rgb(216, 27, 96))
                : (Android.Graphics.Color.Argb(77, 240, 3, 90), Android.Graphics.Color.Rgb(240, 3, 90)),
            "Restoring" => isLightMode
                ? (Android.Graphics.Color.Argb(77, 0, 77, 64), Android.Graphics.Color.Rgb(0, 77, 64))
                : (Android.Graphics.Color.Argb(77, 129, 190, 74), Android.Graphics.Color.Rgb(129, 190, 74)),
            _ => isLightMode
                ? (Android.Graphics.Color.Argb(77, 30, 136, 229), Android.Graphics.Color.Rgb(30, 136, 229))
                : (Android.Graphics.Color.Argb(77, 1, 101, 252), Android.Graphics.Color.Rgb(1, 101, 252))
        };
    }

    /// <summary>
    /// Plain Euclidean distance in screen pixels. For example, (0,0) to (3,4) gives sqrt(9+16) = 5.
    /// </summary>
    private double DistanceTo(Android.Graphics.Point point1, Android.Graphics.Point point2)
    {
        double dx = point2.X - point1.X;
        double dy = point2.Y - point1.Y;
        return Math.Sqrt((dx * dx) + (dy * dy));
    }
}

public class CustomMarkerClickListener : Java.Lang.Object, GoogleMap.IOnMarkerClickListener
{
    private readonly CustomPin bitmap;

    public CustomMarkerClickListener(CustomPin customPin)
    {
        bitmap = customPin;
    }

    public bool OnMarkerClick(Marker marker)
    {
        // The snippet was set to the pin label when the marker was created.
        WeakReferenceMessenger.Default.Send(new CustomMapCustomPinClicked(marker.Snippet));
        // Returning true also suppresses the map's default reaction of centering the camera and
        // opening the info window.
        return true; // Return true to indicate that the event is handled
    }
}

public class OutageRegionOnPolygonClickListener : Java.Lang.Object, GoogleMap.IOnPolygonClickListener
{
    public CustomMapHandler CustomMapHandler = null!;

    public void OnPolygonClick(Polygon polygon)
    {
        if(CustomMapHandler is null || ExtensionMethods.IsNullOrCountZero(CustomMapHandler.OutageRegionsPolygons))
        {
            return;
        }
        
        // The tag was set to the pin label in AddPlygonsToMapAndroid.
        WeakReferenceMessenger.Default.Send(new CustomMapCustomPinClicked(polygon.Tag.ToString()));
    }
}
