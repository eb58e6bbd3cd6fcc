/*
 * Platform dialog contract: Show reports the pressed button, the typed text or the ticked items as
 * a MyDialogResult.
 */
using System.Threading.Tasks;

namespace Le.Features.Dialogs
{
    public interface IMyDialog
    {
        /// <summary>
        /// The tests use args as the initial input text or as the multi-choice items.
        /// </summary>
        Task<MyDialogResult> Show(DialogType type, string title, string message, string accept, string cancel = null, params string[] args);

        Task<int> ForceDismiss();
    }

    public enum DialogType
    {
        Alert,
        Confirm,
        Input,
        Checkbox,
        MultiChoice,
        RationaleForLocation_Others,
    }

    public class MyDialogResult
    {
        public bool PositiveButtonSelected { get; set; }
        public string InputText { get; set; }
        public bool[] CheckedState { get; set; }
    }
}
