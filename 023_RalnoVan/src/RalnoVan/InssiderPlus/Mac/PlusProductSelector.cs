/*
 * Extension that turns a User into an AuthenticatedUser and returns null for guests, so callers
 * must check the result.
 */
using RalnoVan.Provisioning.Models;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.InssiderPlus.Mac
{
    public static class PlusProductSelector
    {
        [CanBeNull]
        internal static AuthenticatedUser ToPlusUser(this User @this)
        {
            if (@this.ItsGuestFlag)
                return null;

            return new AuthenticatedUser(@this);
        }
    }
}
