/*
 * Shows terms-and-conditions text in a web view with a title and two buttons. Each bindable
 * property's change callback copies the new value into a child control; the content callback
 * styles the HTML before rendering it. Button clicks call whichever handler delegate is assigned,
 * passing the TCType current at click time. Links beginning with http open outside the web view,
 * and a flag records that this happened.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Controls;

public partial class TermsAndConditionsOverlay : ContentView
{
	#region Bindable Properties

	public static readonly BindableProperty TitleProperty =
		BindableProperty.Create(nameof(Title), typeof(string), typeof(TermsAndConditionsOverlay), propertyChanged: OnTitlePropertyChanged);

	public static readonly BindableProperty TCContentProperty =
		BindableProperty.Create(nameof(TCContent), typeof(string), typeof(TermsAndConditionsOverlay), propertyChanged: (bindable, oldVal, newVal) =>
		{
			var control = (TermsAndConditionsOverlay)bindable;
			control.OnContnetPropertyChanged((string)newVal);
		});

	public static readonly BindableProperty TCTypeProperty =
		BindableProperty.Create(nameof(TCType), typeof(TermsAndConditionsType), typeof(TermsAndConditionsOverlay), TermsAndConditionsType.Default);

	public static readonly BindableProperty PostiveButtonTitleProperty =
		BindableProperty.Create(nameof(PostiveButtonTitle), typeof(string), typeof(TermsAndConditionsOverlay), Resx.AppResources.TermsAndConditionsPopupPostiveButtonTitle, propertyChanged: OnPostiveButtonTitleChanged);

	public static readonly BindableProperty NegativeButtonTitleProperty =
		BindableProperty.Create(nameof(NegativeButtonTitle), typeof(string), typeof(TermsAndConditionsOverlay), Resx.AppResources.TermsAndConditionsPopupNegativeButtonTitle, propertyChanged: OnNegativeButtonTitleChanged);

	#endregion

	public TermsAndConditionsOverlay()
    {
        InitializeComponent();
		// TCType is read when the click happens, not when the handler is attached; if no handler
		// is assigned, the click does nothing.
		btnOk.Clicked += (sender, args) => PostiveButtonEventHandler?.Invoke(sender, new TermsAndConditionsEventArgs() { TCType = this.TCType });
		btnCancel.Clicked += (sender, args) => NegativeButtonEventHandler?.Invoke(sender, new TermsAndConditionsEventArgs() { TCType = this.TCType });
    }


    #region Public Properties

    public string Title
	{
		get => (string)GetValue(TitleProperty);
		set => SetValue(TitleProperty, value);
	}

	public string TCContent
	{
		get => (string)GetValue(TCContentProperty);
		set => SetValue(TCContentProperty, value);
	}
	/// <summary>
	/// Set to true in WebOnNavigating; nothing in this class resets it.
	/// </summary>
	public bool IsHyperLinkClicked { get; set; } = false;


	#endregion


	public TermsAndConditionsType TCType
	{
		get => (TermsAndConditionsType)GetValue(TCTypeProperty);
		set => SetValue(TCTypeProperty, value);
	}

	public string PostiveButtonTitle
	{
		get => (string)GetValue(PostiveButtonTitleProperty);
		set => SetValue(PostiveButtonTitleProperty, value);
	}

	public string NegativeButtonTitle
	{
		get => (string)GetValue(NegativeButtonTitleProperty);
		set => SetValue(NegativeButtonTitleProperty, value);
	}

	public EventHandler<TermsAndConditionsEventArgs> PostiveButtonEventHandler {get;set;}

   public EventHandler<TermsAndConditionsEventArgs> NegativeButtonEventHandler {get;set;}

    #region Private Methods

    static void OnTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var obj = (TermsAndConditionsOverlay)bindable;
		// Convert.ToString turns a null value into an empty string, so the label is cleared rather
		// than throwing.
		obj.lblTitle.Text = Convert.ToString(newValue);
	}

	void OnContnetPropertyChanged(string newValue)
	{
		// If newValue is null, the concatenation yields only the resource prefix.
		string content = Resx.AppResources.IosMetaText + newValue;
		string styleColor = string.Empty;
		// The theme is read only when content is set, so a later theme change leaves the existing
		// colours unchanged.
		if (Application.Current!.RequestedTheme == AppTheme.Dark)
		{
			styleColor = "<p style =\"font-family:sans-serif;color:white\">";
		}
		else
		{
			styleColor = "<p style =\"font-family:sans-serif;color:black\">";
		}
		// For example, "<h4>Terms</h4>" becomes styleColor + "<b>Terms" + styleColor +
		// "</b></h4>", so headings are rendered as bold paragraphs in the theme colour.
		content = content.Replace("<h4>", $"{styleColor + "<b>"}");
		content = content.Replace("</h4>", $"{styleColor + "</b></h4>"}");
		content = content.Replace("<p>", $"{styleColor}");

		webViewHtml.Html = Convert.ToString(content);
	}

	static void OnPostiveButtonTitleChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var obj = (TermsAndConditionsOverlay)bindable;
		obj.btnOk.Text = Convert.ToString(newValue);
	}

	static void OnNegativeButtonTitleChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var obj = (TermsAndConditionsOverlay)bindable;
		obj.btnCancel.Text = Convert.ToString(newValue);
	}

	private void WebOnNavigating(object sender, WebNavigatingEventArgs e)
	{
		// This also matches https. The web view's navigation is cancelled and the URL goes to the
		// system launcher without awaiting it; other schemes navigate normally.
		if (e.Url.StartsWith("http"))
		{
			e.Cancel = true;
			Launcher.OpenAsync(e.Url);
			IsHyperLinkClicked = true;
		}
	}

	#endregion
}
