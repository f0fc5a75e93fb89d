// Stands in for Microsoft.Maui.Controls.Maps' Map: holds the pins, map elements and the region last moved
// to (VisibleRegion), with no native map to draw them.
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui/maps", "Microsoft.Maui.Controls.Maps")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2021/maui/maps", "Microsoft.Maui.Maps")]

namespace Microsoft.Maui.Controls.Maps;

using System.Collections.ObjectModel;
using Microsoft.Maui.Maps;

public class Map : View
{
    /// <summary>
    /// This stub has only these two bindable properties; MAUI's Map also has MapType,
    /// IsScrollEnabled, IsTrafficEnabled and ItemsSource, among others.
    /// </summary>
    public static readonly BindableProperty IsShowingUserProperty =
        BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

    public static readonly BindableProperty IsZoomEnabledProperty =
        BindableProperty.Create(nameof(IsZoomEnabled), typeof(bool), typeof(Map), true);

    MapSpan visibleRegion;

    public event EventHandler<MapClickedEventArgs> MapClicked;

    public bool IsShowingUser
    {
        get => (bool)GetValue(IsShowingUserProperty);
        set => SetValue(IsShowingUserProperty, value);
    }

    public bool IsZoomEnabled
    {
        get => (bool)GetValue(IsZoomEnabledProperty);
        set => SetValue(IsZoomEnabledProperty, value);
    }

    public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

    public IList<MapElement> MapElements { get; } = new ObservableCollection<MapElement>();

    public MapSpan VisibleRegion
    {
        get => visibleRegion;
        private set
        {
            visibleRegion = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Sets VisibleRegion at once and raises its change; in MAUI, MoveToRegion only asks the native
    /// map to move, and VisibleRegion follows from the region that map reports back.
    /// </summary>
    public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));

    /// <summary>What the platform map calls when the user taps it.</summary>
    public void SendMapClicked(Location location) => MapClicked?.Invoke(this, new MapClickedEventArgs(location));
}

public class MapClickedEventArgs : EventArgs
{
    public MapClickedEventArgs(Location location) => Location = location;

    public Location Location { get; }
}

public enum PinType
{
    Generic,
    Place,
    SavedPin,
    SearchResult
}

/// <summary>
/// MAUI's Pin also has Address and the MarkerClicked and InfoWindowClicked events, which this stub
/// lacks.
/// </summary>
public class Pin : Element
{
    public static readonly BindableProperty TypeProperty =
        BindableProperty.Create(nameof(Type), typeof(PinType), typeof(Pin), default(PinType));

    public static readonly BindableProperty LocationProperty =
        BindableProperty.Create(nameof(Location), typeof(Location), typeof(Pin));

    public static readonly BindableProperty LabelProperty =
        BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin));

    public PinType Type
    {
        get => (PinType)GetValue(TypeProperty);
        set => SetValue(TypeProperty, value);
    }

    public Location Location
    {
        get => (Location)GetValue(LocationProperty);
        set => SetValue(LocationProperty, value);
    }

    public string Label
    {
        get => (string)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }
}

public abstract class MapElement : Element
{
    public static readonly BindableProperty StrokeColorProperty =
        BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(MapElement), Colors.Black);

    public static readonly BindableProperty StrokeWidthProperty =
        BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(MapElement), 5f);

    public Color StrokeColor
    {
        get => (Color)GetValue(StrokeColorProperty);
        set => SetValue(StrokeColorProperty, value);
    }

    public float StrokeWidth
    {
        get => (float)GetValue(StrokeWidthProperty);
        set => SetValue(StrokeWidthProperty, value);
    }
}

public class Polygon : MapElement
{
    public static readonly BindableProperty FillColorProperty =
        BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(Polygon), null);

    public Color FillColor
    {
        get => (Color)GetValue(FillColorProperty);
        set => SetValue(FillColorProperty, value);
    }

    public IList<Location> Geopath { get; } = new ObservableCollection<Location>();
}
