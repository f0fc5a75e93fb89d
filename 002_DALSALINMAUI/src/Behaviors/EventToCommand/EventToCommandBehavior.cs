/*
 * Turns a named event of a view into a command call, found by reflection. Attaching looks up the
 * event on the view's runtime type, builds a delegate of that event's handler type over OnEvent
 * and subscribes it. Detaching removes the delegate and clears the stored state. The view's
 * BindingContext is copied on attach and on each change.
 */
using System.Reflection;
using System.Windows.Input;

namespace DALSALIN.MAUI.Behaviors.EventToCommand;


/// <summary>
/// Runs Command whenever the attached view raises the event named EventName. The behaviour takes
/// the view's BindingContext, so Command can be bound to the page's view model.
/// </summary>
public class EventToCommandBehavior : Behavior<View>
{
    public static readonly BindableProperty EventNameProperty =
        BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

    private View associatedObject;
    private EventInfo eventInfo;
    private Delegate eventHandler;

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

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);
        associatedObject = bindable;
        // Behaviours don't inherit the view's BindingContext, so without this copy a bound Command
        // stays null.
        BindingContext = bindable.BindingContext;
        bindable.BindingContextChanged += OnBindingContextChanged;

        // EventName must be set before the behaviour is attached, and must name a public event of
        // the view's runtime type.
        eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
        eventHandler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
        eventInfo.AddEventHandler(bindable, eventHandler);
    }

    protected override void OnDetachingFrom(View bindable)
    {
        eventInfo?.RemoveEventHandler(bindable, eventHandler);
        bindable.BindingContextChanged -= OnBindingContextChanged;
        eventInfo = null;
        eventHandler = null;
        associatedObject = null;
        base.OnDetachingFrom(bindable);
    }

    private void OnBindingContextChanged(object sender, EventArgs e) => BindingContext = associatedObject.BindingContext;

    private void OnEvent(object sender, object eventArgs)
    {
        // The event's argument object is the parameter for both CanExecute and Execute, and a null
        // Command ignores the event.
        if (Command != null && Command.CanExecute(eventArgs))
        {
            Command.Execute(eventArgs);
        }
    }
}
