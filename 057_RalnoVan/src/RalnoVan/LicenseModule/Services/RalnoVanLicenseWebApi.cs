/*
 * Exposes licence operations over the remote API by passing this instance and its arguments to
 * helper calls, and turns failed lookups into exceptions. GetRemoteLicenseDetails works in two
 * stages: it resolves the product key to an identifier, then uses that identifier's text form to
 * fetch the details, and returns both as a pair.
 */
namespace RalnoVan.LicenseModule.Services {
    using RalnoVan.LicenseModule.Interfaces;
    using RalnoVan.LicenseModule.Models;
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Implements a service for the RalnoVan Web API to be used with the License Module
    /// </summary>
    [Export(typeof(ILicenseWebApi))]
    [Export(typeof(RalnoVanLicenseWebApi))]
    public class RalnoVanLicenseWebApi : RemoteApiService, ILicenseWebApi {
        public void ConfigureProductInfo(string apiKey) {
            SingletonHolder072.bmn(this, apiKey);
        }

        public Tuple<string, RemoteDetails> GetRemoteLicenseDetails(string appVersionId, string productKey) {
            string pKeyIdText = null;
            string responseText = null;
            RemoteDetails remoteDetails = null;
            Tuple<string, RemoteDetails> result;
            string message = SingletonHolder073.bmp(this, appVersionId, productKey);

            PKeyId pKeyId = SingletonHolder074.bmr(message);
            // This throw sits outside the try block, so the code built from the raw message
            // reaches the caller unchanged.
            if (pKeyId == null) {
                throw SingletonHolder076.bmv(SingletonHolder075.bmt(message));
            }

            try {
                int pKeyIdValue = SingletonHolder077.bmx(pKeyId);
                pKeyIdText = HolderJx.bgn(ref pKeyIdValue, HolderJw.bgl());
                responseText = SingletonHolder078.bmz(this, pKeyIdText);
                remoteDetails = SingletonHolder079.bnb(responseText);
                if (remoteDetails == null) {
                    throw SingletonHolder076.bmv(SingletonHolder075.bmt(responseText));
                }
                result = SingletonHolder080.bnd(pKeyIdText, remoteDetails);
            } catch (Exception) {
                throw SingletonHolder076.bmv((LicenseResponseEnum)ResourceArrays.GetInt(18));
            }
            return result;
        }

        public string RemoveActivation(string activationId) {
            return SingletonHolder081.bnf(this, activationId);
        }
    }
}
