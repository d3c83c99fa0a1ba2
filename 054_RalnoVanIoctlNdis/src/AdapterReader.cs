/*
 * Lists the network adapters registered under the NetworkCards key in HKLM, producing one
 * AdapterInformation per subkey with its Title, Description and ServiceName values. GetAdapters
 * returns an empty list when the key is absent or has no subkeys.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace RalnoVan.IoctlNdis
{
    public class AdapterReader
    {
        private readonly String REGSTR_PATH_NETCARDS = @"Software\Microsoft\Windows NT\CurrentVersion\NetworkCards";

  	  public AdapterReader() 
      {
      }

      public List< AdapterInformation > GetAdapters() 
      {
         List< AdapterInformation > allAdapters = new List< AdapterInformation >();

          RegistryKey hklm = Registry.LocalMachine;
          // OpenSubKey returns null when the path does not exist, so the check below covers that
          // case.
          RegistryKey networkCards = hklm.OpenSubKey(REGSTR_PATH_NETCARDS);

         if (networkCards != null && networkCards.SubKeyCount > 0) 
         {
             String[] subKey = networkCards.GetSubKeyNames();

             foreach(String key in subKey)
             {
                RegistryKey adapterKey = networkCards.OpenSubKey( key );
                // A subkey that cannot be opened is skipped rather than added half-filled.
                if (null != adapterKey) 
                {
                    AdapterInformation ai = new AdapterInformation();
                    // A missing value comes back as null and stays null after the cast, while a
                    // non-string value throws InvalidCastException.
                    ai.Title = (String)adapterKey.GetValue( "Title" );
                    ai.Description = (String)adapterKey.GetValue( "Description" );
			        ai.ServiceName = (String)adapterKey.GetValue( "ServiceName" );
			        allAdapters.Add( ai );              
                }
             }
         }

	      return allAdapters;
      }
    }
}
