// Stands in for Syncfusion.Maui.ProgressBar's SfStepProgressBar (a paid, licensed control): holds the steps
// (ItemsSource), the active step and the look of not started, in-progress and completed steps; nothing draws it.
using System.Collections;

namespace Syncfusion.Maui.ProgressBar;

public enum StepProgressBarOrientation
{
    Horizontal,
    Vertical
}

public enum StepLabelPosition
{
    Bottom,
    Top,
    Start,
    End
}

public enum StepShapeType
{
    Circle,
    Square
}

public class SfStepProgressBar : View
{
    public static readonly BindableProperty OrientationProperty = Create(nameof(Orientation), typeof(StepProgressBarOrientation));
    public static readonly BindableProperty LabelSpacingProperty = Create(nameof(LabelSpacing), typeof(double));
    public static readonly BindableProperty StepSizeProperty = Create(nameof(StepSize), typeof(double));
    public static readonly BindableProperty StepContentSizeProperty = Create(nameof(StepContentSize), typeof(double));
    public static readonly BindableProperty LabelPositionProperty = Create(nameof(LabelPosition), typeof(StepLabelPosition));
    public static readonly BindableProperty ActiveStepIndexProperty = Create(nameof(ActiveStepIndex), typeof(int));
    public static readonly BindableProperty ActiveStepProgressValueProperty = Create(nameof(ActiveStepProgressValue), typeof(double));
    public static readonly BindableProperty ItemsSourceProperty = Create(nameof(ItemsSource), typeof(IEnumerable));
    public static readonly BindableProperty NotStartedStepSettingsProperty = Create(nameof(NotStartedStepSettings), typeof(StepSettings));
    public static readonly BindableProperty InProgressStepSettingsProperty = Create(nameof(InProgressStepSettings), typeof(StepSettings));
    public static readonly BindableProperty CompletedStepSettingsProperty = Create(nameof(CompletedStepSettings), typeof(StepSettings));

    public StepProgressBarOrientation Orientation { get => (StepProgressBarOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
    public double LabelSpacing { get => (double)GetValue(LabelSpacingProperty); set => SetValue(LabelSpacingProperty, value); }
    public double StepSize { get => (double)GetValue(StepSizeProperty); set => SetValue(StepSizeProperty, value); }
    public double StepContentSize { get => (double)GetValue(StepContentSizeProperty); set => SetValue(StepContentSizeProperty, value); }
    public StepLabelPosition LabelPosition { get => (StepLabelPosition)GetValue(LabelPositionProperty); set => SetValue(LabelPositionProperty, value); }
    public int ActiveStepIndex { get => (int)GetValue(ActiveStepIndexProperty); set => SetValue(ActiveStepIndexProperty, value); }
    public double ActiveStepProgressValue { get => (double)GetValue(ActiveStepProgressValueProperty); set => SetValue(ActiveStepProgressValueProperty, value); }
    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public StepSettings NotStartedStepSettings { get => (StepSettings)GetValue(NotStartedStepSettingsProperty); set => SetValue(NotStartedStepSettingsProperty, value); }
    public StepSettings InProgressStepSettings { get => (StepSettings)GetValue(InProgressStepSettingsProperty); set => SetValue(InProgressStepSettingsProperty, value); }
    public StepSettings CompletedStepSettings { get => (StepSettings)GetValue(CompletedStepSettingsProperty); set => SetValue(CompletedStepSettingsProperty, value); }

    // Settings join the element tree, so their DynamicResource colours resolve from the app's resources.
    static BindableProperty Create(string name, Type type) =>
        BindableProperty.Create(name, type, typeof(SfStepProgressBar), type.IsValueType ? Activator.CreateInstance(type) : null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (newValue is Element element)
                {
                    element.Parent = (Element)bindable;
                }
            });
}

public class StepSettings : Element
{
    public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(StepSettings));
    public static readonly BindableProperty ShapeTypeProperty = BindableProperty.Create(nameof(ShapeType), typeof(StepShapeType), typeof(StepSettings));
    public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(StepSettings));
    public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(StepSettings));
    public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(nameof(TextStyle), typeof(StepTextStyle), typeof(StepSettings),
        propertyChanged: (bindable, oldValue, newValue) => ((Element)newValue).Parent = (Element)bindable);

    public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
    public StepShapeType ShapeType { get => (StepShapeType)GetValue(ShapeTypeProperty); set => SetValue(ShapeTypeProperty, value); }
    public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
    public Color ProgressColor { get => (Color)GetValue(ProgressColorProperty); set => SetValue(ProgressColorProperty, value); }
    public StepTextStyle TextStyle { get => (StepTextStyle)GetValue(TextStyleProperty); set => SetValue(TextStyleProperty, value); }
}

public class StepTextStyle : Element
{
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(StepTextStyle));
    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(StepTextStyle));
    public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(StepTextStyle));

    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
    public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
}

public class StepProgressBarItem
{
    public string PrimaryText { get; set; }

    public ImageSource ImageSource { get; set; }
}
