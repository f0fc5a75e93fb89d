using System.Net;
using System.Text;
using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.Controls;


/// <summary>
/// Builds the page the usage web view loads: a form that posts the signed-in user's token and
/// contract account to Model.destination as soon as it loads.
/// </summary>
public class oPowerPageTemplate
{
    public WebViewAuthRequest Model { get; set; }

    public string GenerateString()
    {
        var html = new StringBuilder();
        html.Append("<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"/></head>");
        html.Append("<body onload=\"document.forms[0].submit()\">");
        html.Append($"<form method=\"post\" action=\"{WebUtility.HtmlEncode(Model.destination)}\">");
        html.Append($"<input type=\"hidden\" name=\"jwtToken\" value=\"{WebUtility.HtmlEncode(Model.jwtToken)}\"/>");
        html.Append($"<input type=\"hidden\" name=\"ContractAccountId\" value=\"{WebUtility.HtmlEncode(Model.ContractAccountId)}\"/>");
        html.Append("</form></body></html>");
        return html.ToString();
    }
}
