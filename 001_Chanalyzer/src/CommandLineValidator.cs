/*
 * Throws ValidationException, carrying this class name, when the parsed command line options are
 * flagged invalid.
 */
using RalnoVan.Helper;

internal sealed class CommandLineValidator
{
    public void Validate()
    {
        if (ChanalyzerCommandLineOptions.s_ChanalyzerCommandLineOptions.HasInvalidOptions)
        {
            throw new ValidationException(GetType().Name);
        }
    }
}
