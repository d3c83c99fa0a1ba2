using RalnoVan.Infrastructure.Enums;

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// <b>Validation Interface</b><br/>
    /// Interface that provides an abstraction of text validation as well as a method designed
    /// to be given the result of validation and fed into a textbox.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Key most recently pressed, set by the view so Validate can react to it, such as a
        /// deletion.
        /// </summary>
        Key ItsLastInvokedKey { get; set; }

        /// <summary>
        /// TextBox doesn't maintain cursor position after being altered, so we need to do with ourselves
        /// </summary>
        /// <param name="input">User input</param>
        /// <param name="oldCaretIndex"> index that cursor is at before input</param>
        /// <param name="validatedString">what is to be placed into the text box</param>
        /// <returns>new cursor position</returns>
        int Validate(string input, int oldCaretIndex, out string validatedString);

        /// <summary>
        /// Validates the input string and returns a possibly altered string
        /// </summary>
        /// <param name="input">User input</param>
        /// <returns>Validated input string</returns>
        string Validate(string input);
    }
}
