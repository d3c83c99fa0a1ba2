using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RalnoVan.Cloud.Services
{
    /// <summary>
    /// Restricted variant of the default redirect handler.
    /// The goal is to let first-party requests follow a limited number of redirects
    /// to approved hosts while stopping redirects to unexpected hosts.
    /// </summary>
    public sealed class TrustedRedirectHandler : DelegatingHandler
    {
        /// <summary>
        /// Counts redirects followed after the first response; the sixth redirect in a row throws
        /// instead of being sent.
        /// </summary>
        private const int MaxRedirects = 5;

        // Only these hosts are considered acceptable redirect targets.
        private static readonly string[] TrustedHosts = new[]
        {
            "cloud.example",
            "api.cloud.example",
            "staging.cloud.example",
            "api.staging.cloud.example",
        };

        /// <summary>
        /// Wrap the original outbound handler so we can re-issue only approved
        /// first-party redirects ourselves.
        /// </summary>
        public TrustedRedirectHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
        }

        /// <summary>
        /// Preserve request method + headers, replay a limited number of permitted redirects,
        /// and fail closed if a redirect is malformed or points to an untrusted host.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The body is buffered once so every replayed request can carry the same bytes; a
            // non-rewindable content stream could not be read a second time.
            byte[] requestBody = null;
            if (request.Content != null)
            {
                requestBody = await request.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            }

            HttpRequestMessage currentRequest = request;
            HttpRequestMessage redirectedRequest = null;

            try
            {
                HttpResponseMessage response = await base.SendAsync(currentRequest, cancellationToken).ConfigureAwait(false);
                int redirectCount = 0;

                // Only 301, 302, 307 and 308 loop; any other status, including 303, is returned to
                // the caller as is.
                while (TrustedRedirectHandler.IsRedirect(response.StatusCode))
                {
                    if (redirectCount >= MaxRedirects)
                    {
                        response.Dispose();
                        throw new HttpRequestException(String.Format("Redirect limit of {0} reached.", MaxRedirects));
                    }

                    // Relative locations resolve against the request that got this response, so a
                    // chain of relative hops builds on the latest URI rather than the first.
                    Uri redirectUri = TrustedRedirectHandler.ResolveRedirectUri(currentRequest, response);
                    if (redirectUri == null)
                    {
                        int statusCode = (int)response.StatusCode;
                        response.Dispose();
                        throw new HttpRequestException(String.Format("Redirect response {0} had no usable Location.", statusCode));
                    }

                    // Each hop is checked, not only the last, so one bad host anywhere in the
                    // chain stops the whole request.
                    if (TrustedRedirectHandler.IsAllowedRedirect(redirectUri) == false)
                    {
                        response.Dispose();
                        throw new HttpRequestException("Redirect to untrusted host '" + redirectUri.Host + "' was blocked.");
                    }

                    // The redirect response is released before the next send so its connection can
                    // be reused.
                    response.Dispose();

                    HttpRequestMessage nextRequest = TrustedRedirectHandler.ClonePreservingMethodAndHeaders(currentRequest, requestBody, redirectUri);
                    // Only the previous clone is disposed here; the caller's request is never
                    // replaced, so it is never disposed.
                    redirectedRequest?.Dispose();
                    redirectedRequest = nextRequest;
                    currentRequest = nextRequest;

                    // Replays go through the inner handler, not back through this one, so the
                    // count is kept in this loop alone.
                    response = await base.SendAsync(currentRequest, cancellationToken).ConfigureAwait(false);
                    redirectCount++;
                }

                return response;
            }
            finally
            {
                // Only dispose the clone. The original request belongs to the caller.
                redirectedRequest?.Dispose();
            }
        }

        /// <summary>Return true for the redirect status codes this handler is willing to follow.</summary>
        private static bool IsRedirect(HttpStatusCode statusCode)
        {
            bool isRedirect = false;
            switch (statusCode)
            {
                case HttpStatusCode.MovedPermanently:
                case HttpStatusCode.Redirect:
                case HttpStatusCode.TemporaryRedirect:
                // 308 has no named member in this framework's HttpStatusCode, so it is cast from
                // the number.
                case (HttpStatusCode)308:
                    isRedirect = true;
                    break;
                default:
                    isRedirect = false;
                    break;
            }

            return isRedirect;
        }

        /// <summary>Resolve the response Location against the request it answered.</summary>
        private static Uri ResolveRedirectUri(HttpRequestMessage request, HttpResponseMessage response)
        {
            Uri location = response.Headers.Location;
            if (location == null)
            {
                return null;
            }

            // An absolute Location is used unchanged, so its scheme and host still go through the
            // allow check.
            if (location.IsAbsoluteUri)
            {
                return location;
            }

            // A relative Location with no base URI cannot be resolved, which the caller treats as
            // unusable.
            if (request.RequestUri == null)
            {
                return null;
            }

            // Location headers may be relative, so resolve them against the request first.
            return new Uri(request.RequestUri, location);
        }

        // Allow HTTPS redirects to approved hosts, matched exactly or by suffix.
        // The suffix check must be anchored to a dot boundary so hosts
        // like "evil-cloud.example" are rejected for "cloud.example".
        private static bool IsAllowedRedirect(Uri targetUri)
        {
            /*
             * Case: URL is not a valid absolute URI.
             * Expected: reject the redirect so the caller fails closed.
             */
            if (targetUri.IsAbsoluteUri == false)
            {
                // Resolved redirect targets are always absolute, so this only guards callers that
                // pass a raw URI.
                return false;
            }

            /*
             * Case: target is not HTTPS or not a trusted host suffix.
             * Expected: reject the redirect.
             */
            if (String.Equals(targetUri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) == false)
            {
                // Plain HTTP is refused even to a listed host, so a redirect cannot drop transport
                // security.
                return false;
            }

            string targetHost = targetUri.Host;

            for (int i = 0; i < TrustedHosts.Length; i++)
            {
                string suffix = TrustedHosts[i];

                if (String.Equals(targetHost, suffix, StringComparison.OrdinalIgnoreCase) == true)
                {
                    return true;
                }

                // Example: "x.api.cloud.example" matches "api.cloud.example" because the character
                // before the 17-letter suffix is a dot, while "evilcloud.example" fails for
                // "cloud.example".
                if (targetHost.Length > suffix.Length &&
                    String.Equals(
                        targetHost.Substring(targetHost.Length - suffix.Length),
                        suffix,
                        StringComparison.OrdinalIgnoreCase) == true &&
                    targetHost[targetHost.Length - suffix.Length - 1] == '.')
                {
                    return true;
                }
            }

            return false;
        }

        private static HttpRequestMessage ClonePreservingMethodAndHeaders(
            HttpRequestMessage original,
            byte[] originalBody,
            Uri redirectUri)
        {
            // Method is kept on every status, so a POST stays a POST even on 301 and 302.
            HttpRequestMessage clone = new HttpRequestMessage(original.Method, redirectUri);
            clone.Version = original.Version;

            if (originalBody != null)
            {
                var content = new ByteArrayContent(originalBody);
                // Content headers such as Content-Type come from the caller's content, because a
                // new ByteArrayContent starts without them.
                if (original.Content != null)
                {
                    foreach (var header in original.Content.Headers)
                    {
                        // ByteArrayContent already sets Content-Length from
                        // the byte[] length. Copying it can cause a duplicate value.
                        if (String.Equals(header.Key, "Content-Length", StringComparison.OrdinalIgnoreCase) == false)
                        {
                            content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                }

                clone.Content = content;
            }

            foreach (var header in original.Headers)
            {
                // Host is left out so it follows the redirect URI instead of naming the old host.
                if (String.Equals(header.Key, "Host", StringComparison.OrdinalIgnoreCase) == false)
                {
                    clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            return clone;
        }
    }
}
