/*
 * Enum of three save-prompt answers, marked obsolete in favour of UserConfirmationResult.
 */
using System;

namespace RalnoVan.Infrastructure.Enums
{
    [Obsolete("Use UserConfirmationResult")]
    public enum SavePromptResult
    {
        /// <summary>
        /// First member, value zero, so an unset field reads as Yes.
        /// </summary>
        Yes,
        No,
        Cancel
    }
}
