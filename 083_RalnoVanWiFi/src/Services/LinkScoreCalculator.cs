/*
 * Link score calculator exported as ILinkScoreCalculator; it holds the access point store it draws
 * on.
 */
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
	[Export(typeof (ILinkScoreCalculator))]
	public partial class LinkScoreCalculator : ILinkScoreCalculator
	{
		private readonly IAccessPointStore ItsAccessPointStore;
	}
}
