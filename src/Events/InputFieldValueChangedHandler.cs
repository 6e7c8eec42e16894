/*
 * Handler signature pairing a sender with InputFieldValueChangedEventArgs for input value changes.
 */
namespace CYDAVIK.UIServices.V1.Events
{
    public delegate void InputFieldValueChangedHandler(object sender, InputFieldValueChangedEventArgs e);
}
