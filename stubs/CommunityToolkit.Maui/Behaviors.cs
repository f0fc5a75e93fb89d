// Stands in for CommunityToolkit.Maui's behaviours and its XAML namespace: IconTintColorBehavior holds the
// tint colour, EventToCommandBehavior runs its command when the named event fires, TouchBehavior holds its
// animation durations, MaskedBehavior formats the entry's text to its mask ('X' takes the next character).
using System.Reflection;
using System.Windows.Input;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui.Behaviors;

/// <summary>
/// Only holds the colour; the toolkit's behaviour also recolours the attached icon, which this stub
/// never does.
/// </summary>
public class IconTintColorBehavior : Behavior<View>
{
    public static readonly BindableProperty TintColorProperty =
        BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(IconTintColorBehavior));

    public Color TintColor
    {
        get => (Color)GetValue(TintColorProperty);
        set => SetValue(TintColorProperty, value);
    }
}

public class EventToCommandBehavior : Behavior<VisualElement>
{
    public static readonly BindableProperty EventNameProperty =
        BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

    EventInfo eventInfo;
    Delegate handler;

    public string EventName
    {
        get => (string)GetValue(EventNameProperty);
        set => SetValue(EventNameProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    protected override void OnAttachedTo(VisualElement bindable)
    {
        base.OnAttachedTo(bindable);
        eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
            ?? throw new ArgumentException($"{nameof(EventToCommandBehavior)}: Couldn't resolve the event.", nameof(EventName));
        handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnTriggerHandled)).CreateDelegate(eventInfo.EventHandlerType, this);
        eventInfo.AddEventHandler(bindable, handler);
    }

    protected override void OnDetachingFrom(VisualElement bindable)
    {
        eventInfo?.RemoveEventHandler(bindable, handler);
        base.OnDetachingFrom(bindable);
    }

    void OnTriggerHandled(object sender, EventArgs eventArgs)
    {
        // Passes the raw event args; the toolkit's version passes CommandParameter or the
        // EventArgsConverter's result when set.
        if (Command?.CanExecute(eventArgs) == true)
        {
            Command.Execute(eventArgs);
        }
    }
}

/// <summary>
/// Only holds the durations; the toolkit's behaviour also animates presses and runs commands, which
/// never happen here.
/// </summary>
public class TouchBehavior : Behavior<VisualElement>
{
    public static readonly BindableProperty PressedAnimationDurationProperty =
        BindableProperty.Create(nameof(PressedAnimationDuration), typeof(int), typeof(TouchBehavior));

    public static readonly BindableProperty DefaultAnimationDurationProperty =
        BindableProperty.Create(nameof(DefaultAnimationDuration), typeof(int), typeof(TouchBehavior));

    public int PressedAnimationDuration
    {
        get => (int)GetValue(PressedAnimationDurationProperty);
        set => SetValue(PressedAnimationDurationProperty, value);
    }

    public int DefaultAnimationDuration
    {
        get => (int)GetValue(DefaultAnimationDurationProperty);
        set => SetValue(DefaultAnimationDurationProperty, value);
    }
}

public class MaskedBehavior : Behavior<InputView>
{
    public static readonly BindableProperty MaskProperty =
        BindableProperty.Create(nameof(Mask), typeof(string), typeof(MaskedBehavior));

    public string Mask
    {
        get => (string)GetValue(MaskProperty);
        set => SetValue(MaskProperty, value);
    }

    protected override void OnAttachedTo(InputView bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.TextChanged += OnTextChanged;
    }

    protected override void OnDetachingFrom(InputView bindable)
    {
        bindable.TextChanged -= OnTextChanged;
        base.OnDetachingFrom(bindable);
    }

    void OnTextChanged(object sender, TextChangedEventArgs e)
    {
        if (string.IsNullOrEmpty(Mask) || string.IsNullOrEmpty(e.NewTextValue))
        {
            return;
        }

        // 'X' is fixed here; the toolkit reads it from UnmaskedCharacter, 'X' by default.
        var literals = Mask.Where(c => c != 'X').ToHashSet();
        var chars = new Queue<char>(e.NewTextValue.Where(c => !literals.Contains(c)));
        var text = new System.Text.StringBuilder();
        foreach (var m in Mask)
        {
            if (chars.Count == 0)
            {
                break;
            }

            text.Append(m == 'X' ? chars.Dequeue() : m);
        }

        if (text.ToString() != e.NewTextValue)
        {
            ((InputView)sender).Text = text.ToString();
        }
    }
}
