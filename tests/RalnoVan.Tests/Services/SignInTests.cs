using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Provisioning.Events;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using ITokenRepository = RalnoVan.Provisioning.Windows.Services.ITokenRepository;
using Xunit;

namespace RalnoVan.Tests.Services
{
	/// <summary>
	/// Sign-in through the provisioning authentication service against the refusing sign-in
	/// stand-in, the offline check of a stored token, and the renewal of the signed-in user's token
	/// that the main screen's background web requests start.
	/// </summary>
	public class SignInTests : IDisposable
	{
		private readonly CloudServer.SignInServer _server = new CloudServer.SignInServer();
		private readonly MemoryTokenRepository _tokens = new MemoryTokenRepository();

		public void Dispose()
		{
			_server.Dispose();
		}

		private static SecureString Secret(string text)
		{
			var secret = new SecureString();
			foreach (var c in text)
				secret.AppendChar(c);
			return secret;
		}

		private static byte[] Modulus(RSA rsa) => rsa.ExportParameters(false).Modulus;

		[Fact]
		public void ARefusedSignInLeavesAGuestAndStoresNoToken()
		{
			using (var rsa = RSA.Create())
			{
				var service = new AuthenticationService<User>(_tokens, new AuthServer(_server.LoginUrl, Modulus(rsa), _server.BaseUrl));

				var user = service.Authenticate("ann@example.org", Secret("pw"), null).Result;

				Assert.False(user.ItsAuthenticatedFlag);
				Assert.Null(user.GetUserCookie());
				Assert.Null(_tokens.Token);
				Assert.False(service.ItsNetworkConnectionErrorFlag);
				var post = Assert.Single(_server.Received);
				Assert.Equal("POST", post.Method);
				Assert.Contains("UserName=ann%40example.org", post.Body);
			}
		}

		[Fact]
		public void ASignInServerOutOfReachIsReportedAsANetworkError()
		{
			_server.Dispose();
			var service = new AuthenticationService<User>(_tokens, new AuthServer(_server.LoginUrl, new byte[0], _server.BaseUrl));

			var user = service.Authenticate("ann@example.org", Secret("pw"), null).Result;

			Assert.False(user.ItsAuthenticatedFlag);
			Assert.True(service.ItsNetworkConnectionErrorFlag);
		}

		[Fact]
		public void ALoginAnsweredByAPageOfANetworkInBetweenIsReportedAsANetworkError()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			using (var portal = new HttpListener())
			{
				portal.Prefixes.Add(url);
				portal.Start();
				portal.BeginGetContext(result =>
				{
					var context = portal.EndGetContext(result);
					byte[] page = Encoding.UTF8.GetBytes("<html><body>Accept the terms to go online</body></html>");
					context.Response.ContentType = "text/html";
					context.Response.OutputStream.Write(page, 0, page.Length);
					context.Response.Close();
				}, null);
				var service = new AuthenticationService<User>(_tokens, new AuthServer(url + "api/auth/login", new byte[0], url));

				var user = service.Authenticate("ann@example.org", Secret("pw"), null).Result;

				Assert.False(user.ItsAuthenticatedFlag);
				Assert.Null(_tokens.Token);
				Assert.True(service.ItsNetworkConnectionErrorFlag);
			}
		}

		[Fact]
		public void AStoredTokenSignedByAnotherKeyGivesAGuest()
		{
			using (var serverKey = RSA.Create())
			using (var otherKey = RSA.Create())
			{
				var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
				{
					Issuer = _server.BaseUrl,
					Expires = DateTime.UtcNow.AddHours(1),
					SigningCredentials = new SigningCredentials(new RsaSecurityKey(otherKey), SecurityAlgorithms.RsaSha256)
				});
				_tokens.SaveToken(token);
				var service = new AuthenticationService<User>(_tokens, new AuthServer(_server.LoginUrl, Modulus(serverKey), _server.BaseUrl));

				Assert.False(service.CurrentUser().ItsAuthenticatedFlag);
			}
		}

		[Fact]
		public void AServerKnownByItsApiBaseOnlySendsSignInToItsLoginPathAndTrustsNoStoredToken()
		{
			_tokens.SaveToken("not.a.token");
			var server = new AuthServer("client", "installation", _server.BaseUrl + "api/");
			var service = new AuthenticationService<User>(_tokens, server);

			Assert.Equal(_server.LoginUrl, server.ItsLoginUrl);
			Assert.False(service.CurrentUser().ItsAuthenticatedFlag);
		}

		[Fact]
		public void ARefusedTokenRenewalKeepsTheUserAndTheStoredToken()
		{
			var service = new AuthenticationService<User>(_tokens, new AuthServer(_server.LoginUrl, new byte[0], _server.BaseUrl));
			var user = new UserFactory<User>().FromToken(new JsonWebToken(new JsonWebTokenHandler().CreateToken(
				new SecurityTokenDescriptor { Claims = new Dictionary<string, object> { { "email", "ann@example.org" } } })));
			_tokens.SaveToken(user.ItsToken);
			var events = new EventAggregator();
			var renewed = new List<User>();
			events.GetEvent<RefreshUserEvent>().Subscribe(renewed.Add, true);

			using (var container = new CompositionContainer(new TypeCatalog(typeof(UserTokenUpdater))))
			{
				container.ComposeExportedValue<IEventAggregator>(events);
				container.ComposeExportedValue(service);
				container.ComposeExportedValue(user);
				Assert.True(container.GetExportedValue<UserTokenUpdater>().StartAsync(false).Wait(TimeSpan.FromMinutes(1)));
			}

			var renewal = Assert.Single(_server.Received);
			Assert.Equal("POST", renewal.Method);
			Assert.Equal("/auth/renew", renewal.Path);
			Assert.Equal("Bearer " + user.ItsToken, renewal.Headers["Authorization"]);
			Assert.Empty(renewed);
			Assert.Equal(user.ItsToken, _tokens.Token);
		}

		private sealed class MemoryTokenRepository : ITokenRepository
		{
			public string Token;
			public void SaveToken(string token) => Token = token;
			public string ReadToken() => Token;
			public void DeleteToken() => Token = null;
		}
	}
}
