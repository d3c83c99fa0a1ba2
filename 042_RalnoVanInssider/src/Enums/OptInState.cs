/*
 * Opt-in states; three aliases reuse the values 1 to 3, while OptedInAggregateData is a separate
 * 4.
 */
namespace RalnoVan.Inssider.Enums
{
    public enum OptInState
    {
        ForceOptIn = 0,
        ChoseOptIn = 1,
        ChoseOptOut = 2,
        NeverAsked = 3,
        OptedInData = ChoseOptIn,
        OptedInAggregateData = 4,
        OptedOut = ChoseOptOut,
        NotSetOptInState = NeverAsked
    }
}
