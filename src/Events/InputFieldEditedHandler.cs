/*
 * Handler signature pairing a sender with InputFieldEditedEventArgs for input-field edits.
 */
namespace CYDAVIK.UIServices.V1.Events
{
    public delegate void InputFieldEditedHandler(object sender, InputFieldEditedEventArgs e);
}
