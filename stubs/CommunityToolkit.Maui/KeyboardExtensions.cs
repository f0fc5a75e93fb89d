// Stands in for CommunityToolkit.Maui's KeyboardExtensions: with no soft keyboard here, hiding it means
// taking the focus from the text input.
namespace CommunityToolkit.Maui.Core.Platform;

public static class KeyboardExtensions
{
    public static Task<bool> HideKeyboardAsync(this ITextInput targetView, CancellationToken token = default)
    {
        token.ThrowIfCancellationRequested();
        (targetView as VisualElement)?.Unfocus();
        return Task.FromResult(true);
    }
}
