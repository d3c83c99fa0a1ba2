/*
 * Exception whose Message is always a fixed invalid-options text, while the constructor argument
 * is kept separately for GetValidationMessage.
 */
using System;

internal sealed class ValidationException : Exception
{
    private string _validationMessage;

    public string GetValidationMessage()
    {
        return _validationMessage;
    }

    private void SetValidationMessage(string message)
    {
        _validationMessage = message;
    }

    public ValidationException(string message) : base("Command line options are not valid.")
    {
        SetValidationMessage(message);
    }
}
