/*
 * Text input abstraction: the text, the component that displays it, interactability, focus through
 * activate and deactivate, and events for value changes, edits, submission and cancellation.
 */
using CYDAVIK.UIServices.V1.Events;

namespace CYDAVIK.UIServices.V1.Interfaces
{
    public interface IInputField
    {
        event InputFieldValueChangedHandler ValueChanged;
        event InputFieldEditedHandler Edited;
        event InputFieldValueSubmittedHandler Submitted;
        event InputFieldValueCancelledHandler Cancelled;

        string Text { get; set; }
        IText TextComponent { get; set; }
        bool Interactable { get; set; }
        void ActivateInputField();
        void DeactivateInputField();
    }
}
