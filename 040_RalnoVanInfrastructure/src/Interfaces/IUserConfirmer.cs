using System;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Enums;

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// The interface that provides a method to confirm a response from the user.
    /// It prompts the user based on the title and message given by the view layer.
    /// </summary>
    public interface IUserConfirmer
    {
        /// <summary>
        /// Provides the Yes-No-Cancel user Confirmation
        /// </summary>
        /// <param name="title">The title that will appear in the popup prompt</param>
        /// <param name="message">The message to the user</param>
        /// <param name="auxillaryTitle">If provided, the title along with a 'Do not Ask Again' checkbox</param>
        /// <returns><see cref="Task{result}" /> where result is a UserConfirmationResult</returns>
        Task<UserConfirmationResult> ConfirmAsync(String title, String message, String auxillaryTitle = null);
        
        /// <summary>
        /// Provides the Yes-No user confirmation
        /// </summary>
        /// <param name="title">The title that will appear in the popup prompt</param>
        /// <param name="message">The message to the user</param>
        /// <returns><see cref="Task{bool}" /> where true == yes</returns>
        Task<Boolean> AcceptAsync(String title, String message);

        /// <summary>
        /// Closes the Yes-No prompt opened by AcceptAsync and passes along whether the user
        /// confirmed.
        /// </summary>
        Task HideAcceptAsync(bool userConfirmedFlag);

        /// <summary>
        /// Provides Text input.Will return a string with user's input or null
        /// </summary>
        /// <param name="title">The title that will appear in the popup prompt</param>
        /// <param name="message">The body message to the user</param>
        /// <returns>Task<string> where string result is usrs input or null</returns>
        Task<String> PromptForInput(String title, String message);
    }
}
