/*
 * Follows HTTP redirects itself, on top of an inner handler, and only to URIs that
 * WebServerAddressValidator accepts. SendAsync reads the request body into a byte array once and
 * sends the request. While the response has a redirect status, it resolves the Location header,
 * checks the target, and sends a new copy of the request built by CloneRequest. Copies keep the
 * method, version and body but drop Authorization and Content-Length. Each superseded copy is
 * disposed, and the last one is disposed in finally. A redirect beyond the fifth, a missing
 * location or a rejected target disposes the response and throws HttpRequestException.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RalnoVan.Provisioning.Services
{
    /// <summary>
    /// HTTP message handler that allows automatic redirect following for trusted hosts only.
    /// </summary>
    public sealed class TrustedRedirectHandler : DelegatingHandler
    {
        /// <summary>
        /// The limit is checked before each follow, so with 5 the sixth redirect response throws
        /// instead of being followed.
        /// </summary>
        private const int MaxRedirectCount = 5;

        private static readonly string[] RedirectStatusHeaders = new[]
        {
            "Content-Encoding",
            "Content-Language",
            "Content-Length",
            "Content-Type"
        };

        public TrustedRedirectHandler( HttpMessageHandler innerHandler )
            : base( innerHandler )
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync( HttpRequestMessage request, CancellationToken cancellationToken )
        {
            // Buffer the content once so it can be safely resent on redirects.
            byte[] content = request.Content == null
                ? null
                : await request.Content.ReadAsByteArrayAsync().ConfigureAwait( false );

            // currentRequest starts as the caller's request, which this handler never disposes;
            // clonedRequest only ever holds a copy made here.
            HttpRequestMessage currentRequest = request;
            HttpRequestMessage clonedRequest = null;

            try
            {
                HttpResponseMessage response = await base.SendAsync( currentRequest, cancellationToken ).ConfigureAwait( false );
                int redirectCount = 0;

                // A non-redirect response, such as 200 or 404, ends the loop and is handed to the
                // caller, who owns it.
                while ( IsRedirectStatusCode( response.StatusCode ) )
                {
                    // redirectCount counts follows already sent: after five hops it is 5, so a
                    // further redirect is rejected here.
                    if ( redirectCount >= MaxRedirectCount )
                    {
                        response.Dispose();
                        throw new HttpRequestException( string.Format( "The server exceeded the maximum of {0} automatic redirects.", MaxRedirectCount ) );
                    }

                    Uri redirectUri = GetRedirectUri( currentRequest, response );
                    if ( redirectUri == null )
                    {
                        HttpStatusCode statusCode = response.StatusCode;
                        response.Dispose();
                        throw new HttpRequestException( string.Format( "The server returned HTTP {0} without a valid redirect location.", (int)statusCode ) );
                    }

                    if ( !IsTrustedRedirect( redirectUri ) )
                    {
                        response.Dispose();
                        throw new HttpRequestException( "Blocked redirect to an untrusted host: " + redirectUri.Host );
                    }

                    response.Dispose();

                    // Every hop builds its body from the same buffered bytes rather than from the
                    // original content stream.
                    HttpRequestMessage nextRequest = CloneRequest( currentRequest, content, redirectUri );

                    // The previous copy is disposed only after CloneRequest has read its method,
                    // version and headers to build the next one.
                    HttpRequestMessage previousClone = clonedRequest;
                    if ( previousClone != null )
                    {
                        previousClone.Dispose();
                    }

                    clonedRequest = nextRequest;
                    currentRequest = nextRequest;

                    response = await base.SendAsync( currentRequest, cancellationToken ).ConfigureAwait( false );
                    redirectCount++;
                }

                return response;
            }
            finally
            {
                // Runs on return and on any exception, releasing only a copy made here and never
                // the caller's request.
                if ( clonedRequest != null )
                {
                    clonedRequest.Dispose();
                }
            }
        }

        private static Uri GetRedirectUri( HttpRequestMessage originalRequest, HttpResponseMessage response )
        {
            // A null Location makes this return null, which SendAsync turns into an
            // HttpRequestException.
            Uri redirectUri = response.Headers.Location;
            while ( redirectUri != null )
            {
                if ( redirectUri.IsAbsoluteUri )
                {
                    return redirectUri;
                }

                if ( originalRequest.RequestUri == null )
                {
                    return null;
                }

                return new Uri( originalRequest.RequestUri, redirectUri );
            }

            return null;
        }

        private static HttpRequestMessage CloneRequest( HttpRequestMessage originalRequest, byte[] content, Uri redirectUri )
        {
            // The method is kept for every redirect status, including 303, so a POST is resent as
            // a POST with its body.
            HttpRequestMessage clonedRequest = new HttpRequestMessage( originalRequest.Method, redirectUri );
            clonedRequest.Version = originalRequest.Version;

            if ( content != null )
            {
                // ByteArrayContent computes Content-Length from the buffered bytes, which is why
                // that header is skipped when copying.
                HttpContent clonedContent = new ByteArrayContent( content );
                if ( originalRequest.Content != null )
                {
                    foreach ( KeyValuePair<string, IEnumerable<string>> entry in originalRequest.Content.Headers )
                    {
                        if ( String.Equals( entry.Key, "Content-Length", StringComparison.OrdinalIgnoreCase ) )
                        {
                            continue;
                        }

                        clonedContent.Headers.TryAddWithoutValidation( entry.Key, entry.Value );
                    }
                }

                clonedRequest.Content = clonedContent;
            }

            foreach ( KeyValuePair<string, IEnumerable<string>> entry in originalRequest.Headers )
            {
                // Authorization is omitted from every redirected request, so credentials are not
                // sent to the new URI even when it is accepted.
                if ( String.Equals( entry.Key, "Authorization", StringComparison.OrdinalIgnoreCase ) )
                {
                    continue;
                }

                clonedRequest.Headers.TryAddWithoutValidation( entry.Key, entry.Value );
            }

            return clonedRequest;
        }

        private static bool IsRedirectStatusCode( HttpStatusCode statusCode )
        {
            // These cover 301, 302, 303 and 307, since RedirectKeepVerb equals 307 and
            // RedirectMethod equals 303. A 308 is not listed and is returned to the caller
            // unchanged.
            return statusCode == HttpStatusCode.Moved
                || statusCode == HttpStatusCode.Redirect
                || statusCode == HttpStatusCode.RedirectKeepVerb
                || statusCode == HttpStatusCode.RedirectMethod
                || statusCode == HttpStatusCode.SeeOther
                || statusCode == HttpStatusCode.TemporaryRedirect;
        }

        private static bool IsTrustedRedirect( Uri uri )
        {
            Validators.WebServerAddressValidator validator = new Validators.WebServerAddressValidator();
            Validators.ValidationResult validation = new Validators.ValidationResult();
            // The accept-or-reject decision comes from the ValidationResult filled in here.
            validator.TryValidate( uri, out validation );
            return validation.IsValid;
        }
    }
}
