/*
 * Callback signature taking only the sender, with no event data or return value.
 */
namespace DALSALIN.MAUI.ViewModels
{
    public delegate void FAQAnswerOnWebViewDelegate(object sender);
}
