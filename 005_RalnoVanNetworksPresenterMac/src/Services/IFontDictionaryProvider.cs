/*
 * Exposes a font's name and size together with an associated NSDictionary.
 */
using AppKit;
using Foundation;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
	public interface IFontDictionaryProvider
	{
		string ItsFontName{get;}
		float ItsFontSize{get;}
		NSDictionary ItsFontDictionary{ get; }
	}
}
