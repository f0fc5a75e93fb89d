/*
 * Extends a map pin with an id, a URL string, a status, a point list, a home-pin flag and an
 * outage type. Of these added properties, only BoundingBox raises a change notification when set.
 */
using Microsoft.Maui.Controls.Maps;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Controls;
public class CustomPin : Pin, INotifyPropertyChanged
{
    private BoundingBox _boundingBox;

    public string Id { get; set; }
    public string Url { get; set; }
    public string Status { get; set; }
    public List<MAUI.Models.Point> Points { get; set; }
    public BoundingBox BoundingBox
    {
        get => _boundingBox;
        set
        {
            _boundingBox = value;
            // Raises the notification on every assignment, even when the same box is assigned
            // again, so bindings refresh each time.
            OnPropertyChanged();
        }
    }

    public bool IsHomePin { get; set; }
    public Constants.OutageTypes OutageType { get; set; }
}
