using System;
using System.Diagnostics;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Properties;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace RalnoVan.Provisioning.Services
{
    public static class JwtSecurityTokenHandlerExtension
    {
        /// <summary>
        /// Converts a raw token into JwtToken and validates it
        /// </summary>
        /// <param name="rawToken">Raw token string, typically from an HttpRequestMessage's Request.Headers.Authorization.Parameter.</param>
        /// <param name="authServer">Contains key and parameters to validate the token's V2 signature.</param>
        /// <returns>JwtToken or null if invalid.</returns>
        [CanBeNull]
        public static JsonWebToken ToJwtToken(this string rawToken, [NotNull] AuthServer authServer)
        {
            JsonWebTokenHandler handler = new JsonWebTokenHandler();
            // Blocks on the async check. Any exception inside it is caught there and turned into
            // false, so this call returns null instead of throwing.
            bool isValid = handler.ValidateAccessToken(rawToken, authServer).GetAwaiter().GetResult();

            if (!isValid)
            {
                return null;
            }

            // This only parses the string again. It is reached only after the same rawToken passed
            // every check above.
            JsonWebToken token = handler.ReadJsonWebToken(rawToken);

            return token;
        }

        /// <summary>
        /// Validates the access token
        /// </summary>
        /// <param name="jwtTokenHandler">Handler capable of validating the token.</param>
        /// <param name="accessToken">Raw token string, typically from an HttpRequestMessage's Request.Headers.Authorization.Parameter.</param>
        /// <param name="authServer">Contains key and parameters to validate the token is legit and from us.</param>
        /// <returns>True if the token is valid with respect to the given authServer.</returns>
        private static async Task<bool> ValidateAccessToken(this JsonWebTokenHandler jwtTokenHandler, string accessToken, [NotNull] AuthServer authServer)
        {
            // Every failure, including exceptions from the library, is logged and reported as
            // false.
            try
            {
                if (string.IsNullOrWhiteSpace(accessToken))
                {
                    Trace.TraceWarning("Blank access token was given, is this an anonymous accessToken request?");

                    return false;
                }

                // The key is built from the server's modulus and a fixed exponent. Every accepted
                // token must be signed by the matching private key.
                System.Security.Cryptography.RSAParameters rsaParameters = new System.Security.Cryptography.RSAParameters
                {
                    Modulus = authServer.ItsPublicKey,
                    Exponent = new byte[] { 0x01, 0x00, 0x01, }
                };

                // The library does not check audience or issuer here. Issuer is checked by hand
                // below against authServer.ItsKeyIssuers. Only the signature and expiry are
                // enforced at this step.
                TokenValidationParameters tokenValidationParameters = new TokenValidationParameters
                {
                    IssuerSigningKey = new RsaSecurityKey(rsaParameters),
                    ValidateAudience = false,
                    ValidateIssuer = false,
                    ValidateLifetime = true
                };

                TokenValidationResult tokenValidationResult = await jwtTokenHandler.ValidateTokenAsync(accessToken, tokenValidationParameters);

                if (!tokenValidationResult.IsValid)
                {
                    Trace.TraceWarning("Token validation failed. Error message: {0}", tokenValidationResult.Exception?.Message);

                    return false;
                }

                // Are there certain issuers that are valid?
                if (!(tokenValidationResult.SecurityToken is JsonWebToken jsonWebToken))
                {
                    Trace.TraceWarning("Converted token is NOT a JsonWebToken.");

                    return false;
                }

                string accessTokenIssuer = jsonWebToken.Issuer;

                // Tokens without an issuer are rejected before the list is searched.
                if (string.IsNullOrEmpty(accessTokenIssuer))
                {
                    Trace.TraceWarning("Token did not have Issuer. Expecting one of {0}", string.Join(", ", authServer.ItsKeyIssuers));

                    return false;
                }

                foreach (string keyName in authServer.ItsKeyIssuers)
                {
                    if (accessTokenIssuer.StartsWith(keyName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }

                Trace.TraceWarning("Token issuer '{0}' not found in list '{1}'", accessTokenIssuer, string.Join(", ", authServer.ItsKeyIssuers));

                return false;
            }
            catch (Exception e)
            {
                Trace.TraceWarning("Could not convert jwt token, Exception: {0}", e.Message);

                return false;
            }

        }
    }
}
