/*
 * Platform hook that hides the soft keyboard of the current window.
 */
namespace Le.Features.Keyboard
{
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
