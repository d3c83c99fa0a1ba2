/*
 * Exported through MEF as IRalnoVanAppUIStringsProvider, this service looks up UI text by key in
 * the StringResources resource embedded in the assembly that contains this class.
 */
using RalnoVan.Tonic.Common.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Resources;
using System.Reflection;

namespace RalnoVan.Tonic.Common.Services
{
    [Export(typeof(IRalnoVanAppUIStringsProvider))]
    public class RalnoVanAppUIStringsProvider : IRalnoVanAppUIStringsProvider
    {
        #region fields

        private readonly ResourceManager _resourceManager;

        #endregion

        #region constructors

        public RalnoVanAppUIStringsProvider()
        {
            _resourceManager = new ResourceManager("RalnoVan.Tonic.Common.Properties.StringResources", Assembly.GetExecutingAssembly());
        }

        #endregion

        #region methods

        /// <summary>
        /// ResourceManager.GetString returns null for a key it cannot find, so callers can get null
        /// for an unknown key but an empty string when the lookup throws, such as for a null key or
        /// a missing resource set.
        /// </summary>
        public string GetUIString(string stringKey)
        {
            string uiString;
            try
            {
                uiString = _resourceManager.GetString(stringKey);
            }
            catch(Exception ex)
            {
                Trace.TraceError("From GetUIString(): stringKey = '" + stringKey + "': ex:" + ex.Message);
                uiString = string.Empty;
            }
            return uiString;
        }
        #endregion
    }
}
