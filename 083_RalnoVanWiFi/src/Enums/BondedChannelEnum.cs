/*
 * Channel bonding states: three unbonded phy kinds, then bonded down or up.
 */
namespace RalnoVan.WiFi.Enums
{
	public enum BondedChannelEnum
	{
        NotBondedTypeB = 0,
        NotBondedTypeAG = 1,
        NotBondedTypeN = 2,
        BondedDown = 3,
        BondedUp = 4
    }
}
