using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Throughput.Enums;
using RalnoVan.Throughput.Events;
using RalnoVan.Throughput.Helpers;
using RalnoVan.Throughput.Interfaces;
using RalnoVan.Throughput.Models;
using RalnoVan.Throughput.NetworkDiagnosticTests;
using Newtonsoft.Json;

namespace RalnoVan.Throughput.Services
{
    /// <summary>
    /// Wrapper Service to call M-Lab Network Diagnostic Test API.
    /// 1. find a M-Lab NDT server
    /// 2. create websocket connection to the server
    /// 3. use NDT protocol to communicate with the server, run tests depends on user choice and send results with event.
    /// Notice the service doesn't wait for test result to be finished, so the caller should subscribe results with event.
    /// Reference: https://github.com/m-lab/ndt-server/blob/main/ndt_protocol.md
    /// </summary>
    [Export]
    [Export(typeof(INetworkDiagnosticTestService))]
    public class NetworkDiagnosticTestService : INetworkDiagnosticTestService
    {
        // const for server communication
        private const string FIND_SERVER_URL = "https://locate.measurementlab.net/ndt_ssl?format=json";
        /// <summary>
        /// The timeout is in milliseconds, so 10000 means 10 seconds per lookup attempt.
        /// </summary>
        private const int HTTP_REQUEST_TIMEOUT = 10000;
        private const string WEBSERVER_PROTOCOL = "wss://";
        private const int WEBSERVER_PORT = 3010;
        private const string WEBSOCKET_SUB_PROTOCOL = "ndt";
        /// <summary>
        /// Counted per attempt, so at worst the lookup takes 50 × 10 s, about 8 minutes, before
        /// giving up.
        /// </summary>
        private const int HTTP_REQUEST_MAX_RETRY = 50;

        // server connection
        private ConnectionWrapper _ndtServerConnection = null;

        // internal state
        private NetworkDiagnosticTestControlStates _controlState =
            NetworkDiagnosticTestControlStates.LogOut; // use this variable for control state since non UploadTest or DownloadTest
        /// <summary>
        /// This is a flags value. The default selects both tests, and it is sent in the login
        /// message.
        /// </summary>
        private NetworkDiagnosticTestTypes _testTypes = NetworkDiagnosticTestTypes.UploadTest |
                                                        NetworkDiagnosticTestTypes
                                                            .DownloadTest; // test types for queue, select which of UploadTest, DownloadTest, or both in the queue
        private IEventAggregator _eventAggregator;
        private Queue<INetworkDiagnosticTest> _testsToRun;
        private INetworkDiagnosticTest _currentTest;
        private string _ndtServerFqdn;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="eventAggregator"></param>
        [ImportingConstructor]
        public NetworkDiagnosticTestService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _testsToRun = new Queue<INetworkDiagnosticTest>();
        }

        /// <summary>
        /// Start Network Diagnosics Test with user specified test types, default is both UploadTest and DownloadTest
        /// </summary>
        /// <param name="testTypes"></param>
        /// <returns></returns>
        public async Task StartTests(NetworkDiagnosticTestTypes testTypes = NetworkDiagnosticTestTypes.UploadTest |
                                                                            NetworkDiagnosticTestTypes.DownloadTest)
        {
            _testTypes = testTypes;
            var previousConnection = _ndtServerConnection;
            if (previousConnection != null)
            {
                previousConnection.OnConnectionOpened -= HandleNDTConnectionOpen;
                previousConnection.OnConnectionError -= HandleNDTConnectionError;
                previousConnection.OnMessageReceived -= HandleNDTControlData;
                previousConnection.CloseConnection();
                _ndtServerConnection = null;
            }
            // The queue and current test are reset so a repeated start does not resume tests left
            // from a previous run.
            _testsToRun.Clear();
            _currentTest = null;
            // StartNew with an async lambda returns Task<Task>. Awaiting it waits only until the
            // first await inside, so StartTests returns before the connection is open.
            await Task.Factory.StartNew(async () =>
            {
                try
                {
                    // step 1 find server with http query
                    _ndtServerFqdn = await FindServer();
                    // A null result covers both a failed lookup and a response without "fqdn".
                    if (_ndtServerFqdn == null)
                    {
                        HandleNDTTestFailure("Unable to locate NDT server");
                        return;
                    }

                    // step 2: open websocket connection to the server
                    var ndtWebsocketAddress = BuildServerAddress(_ndtServerFqdn);
                    _ndtServerConnection = InitializeNDTConnection(ndtWebsocketAddress);
                    // On success, login continues in HandleNDTConnectionOpen, which the wrapper
                    // raises from inside OpenConnection.
                    if (!_ndtServerConnection.OpenConnection())
                    {
                        HandleNDTTestFailure("Could not open the NDT websocket connection");
                    }
                }
                catch (Exception e)
                {
                    HandleNDTTestFailure("Could not open the NDT websocket connection: " + e.Message);
                }
            }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).ConfigureAwait(false);
        }

        /// <summary>
        /// create connection object for later use
        ///  
        /// </summary>
        /// <param name="websocketAddress"></param>
        /// <returns>a wrapped websocket</returns>
        private ConnectionWrapper InitializeNDTConnection(string websocketAddress)
        {
            var connection = new ConnectionWrapper(websocketAddress, WEBSOCKET_SUB_PROTOCOL);
            connection.OnConnectionOpened += HandleNDTConnectionOpen;
            connection.OnConnectionError += HandleNDTConnectionError;
            connection.OnMessageReceived += HandleNDTControlData;
            return connection;
        }

        /// <summary>
        /// Use http GET request to find a ndt server domain
        /// </summary> 
        /// <returns></returns>
        private async Task<string> FindServer()
        {
            int connectionTry = 0;
            HttpResponseMessage response = null;
            // create a httpclient for server communication
            var client = new HttpClient { Timeout = TimeSpan.FromMilliseconds(HTTP_REQUEST_TIMEOUT) };

            // for now, try upto 50 times and get a response
            while (connectionTry++ < HTTP_REQUEST_MAX_RETRY)
            {
                response = await TryToConnectToServer(client);
                // A non-OK response is retried the same way as an exception.
                if (response != null && response.StatusCode == HttpStatusCode.OK)
                {
                    break;
                }
            }

            // load response
            if (response == null || response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }

            // find ndt server domain value
            var resultString = await response.Content.ReadAsStringAsync();
            var result = JsonConvert.DeserializeObject<Dictionary<string, object>>(resultString);
            object domain;
            if (!result.TryGetValue("fqdn", out domain))
            {
                return null;
            }

            // This cast throws if "fqdn" holds a non-string JSON value. The caller's catch reports
            // that as a connection failure.
            return (string)domain;
        }

        private async Task<HttpResponseMessage> TryToConnectToServer(HttpClient client)
        {
            try
            {
                return await client.GetAsync(FIND_SERVER_URL).ConfigureAwait(false);
            }
            catch
            {
                // Any network failure or timeout becomes null so the retry loop simply tries
                // again.
                return null;
            }
        }

        /// <summary>
        /// Build websocket url from a test server domain
        /// </summary>
        /// <param name="serverFqdn"></param>
        /// <returns></returns>
        private string BuildServerAddress(string serverFqdn)
        {
            return WEBSERVER_PROTOCOL + serverFqdn + ":" + WEBSERVER_PORT + "/ndt_protocol";
        }

        /// <summary>
        /// Api Handler on open connection and send our login testTypes
        /// </summary>
        private void HandleNDTConnectionOpen()
        {
            byte[] loginMessage = NetworkDiagnosticTestMessageHelper.MakeLoginMesssage(_testTypes);

            try
            {
                if (!_ndtServerConnection.SendData(loginMessage))
                {
                    HandleNDTTestFailure("Unable to send login message.");
                }

                // The state is set even when sending fails, because the failure only closes the
                // connection.
                _controlState = NetworkDiagnosticTestControlStates.LoginSend;
            }
            catch (Exception e)
            {
                HandleNDTTestFailure("Unable to send login message: " + e.Message);
            }
        }

        /// <summary>
        /// Api Handler on server connection error
        /// </summary>
        /// <param name="errorMessage"></param>
        private void HandleNDTConnectionError(string errorMessage)
        {
            HandleNDTTestFailure(errorMessage);
        }

        /// <summary>
        /// Handle NDT API Control Messages
        /// </summary>
        /// <param name="data"></param>
        private void HandleNDTControlData(byte[] data)
        {
            // The first byte is the message type. ParseMessageBody skips the 3-byte header, so
            // data must be at least 3 bytes long.
            var messageType = (NetworkDiagnosticTestMessages)Convert.ToInt32(data[0]);
            var messageContent = ParseMessageBody(data);
            // Once tests are queued, every later control message goes to the test at the head of
            // the queue until RunTest returns true.
            if (_currentTest == null && _testsToRun.Count > 0)
            {
                _currentTest = _testsToRun.Dequeue();
            }

            if (_currentTest != null)
            {
                // if current test doesn't hit a problem, let it continue
                if (_currentTest.RunTest(messageType, messageContent))
                {
                    // current test completed
                    _currentTest = null;
                }

                return;
            }

            // The login handshake below runs only while no test is active.
            if (_controlState == NetworkDiagnosticTestControlStates.LoginSend)
            {
                if (messageType == NetworkDiagnosticTestMessages.SRVQueue)
                {
                    // we are waiting behind someone else
                    if (messageContent.ItsMessage == "9990")
                    {
                        // need to send waiting message to server.
                        try
                        {
                            var waitingMessage =
                                NetworkDiagnosticTestMessageHelper.MakeNetworkDiagnosticTestMessage(
                                    NetworkDiagnosticTestMessages.MessageWaiting, "");
                            if (!_ndtServerConnection.SendData(waitingMessage))
                            {
                                HandleNDTTestFailure("Unable to send wait message!");
                            }
                        }
                        catch (Exception e)
                        {
                            HandleNDTTestFailure("Unale to send waiting message: " + e.Message);
                        }
                    }
                    else if (messageContent.ItsMessage == "9977")
                    {
                        HandleNDTTestFailure("server terminated test with SRV_QUEUE " + messageContent.ItsMessage);
                        return;
                    }
                }
                else if (messageType == NetworkDiagnosticTestMessages.MessageLogin)
                {
                    // We are logged in, and ready to proceed
                    if (messageContent.ItsMessage[0] != 'v')
                    {
                        HandleNDTTestFailure("Bad message: " + messageContent.ItsMessage);
                    }

                    _controlState = NetworkDiagnosticTestControlStates.WaitForTestIds;
                }
                else
                {
                    HandleNDTTestFailure(String.Format(
                        "Bad type when we wanted a SRV_QUEUE or MSG_LOGIN ({0}, {1} vs {2})",
                        NetworkDiagnosticTestMessages.SRVQueue, NetworkDiagnosticTestMessages.MessageLogin,
                        messageType));
                    return;
                }
            }
            else if (_controlState == NetworkDiagnosticTestControlStates.WaitForTestIds)
            {
                if (messageType == NetworkDiagnosticTestMessages.MessageLogin)
                {
                    // The message is a space-separated list of test ids. Doubled spaces produce
                    // empty entries, which are skipped.
                    var testIds = messageContent.ItsMessage.Split(' ');
                    for (var i = 0; i < testIds.Length; i++)
                    {
                        // enqueue test based on user choice
                        if (testIds[i].Equals(Convert.ToString(2)))
                        {
                            _testsToRun.Enqueue(new UploadTest(_ndtServerFqdn, _eventAggregator));
                        }
                        else if (testIds[i].Equals(Convert.ToString(4)))
                        {
                            _testsToRun.Enqueue(new DownloadTest(_ndtServerFqdn, _eventAggregator));
                        }
                        else if (!testIds[i].Equals(""))
                        {
                            HandleNDTTestFailure("Unknown test type: " + testIds[i]);
                        }
                    }

                    // A logout from the server in this state closes the control connection.
                    _controlState = NetworkDiagnosticTestControlStates.WaitForMessageResults;
                }
            }
            else if (_controlState == NetworkDiagnosticTestControlStates.WaitForMessageResults)
            {
                if (messageType == NetworkDiagnosticTestMessages.MessageLogout)
                {
                    _ndtServerConnection.CloseConnection();
                }
            }
        }

        private NetworkDiagnosticTestMessageContent ParseMessageBody(byte[] data)
        {
            // bytes 0-2 is for message type and body length
            // bytes from index 3 to the end is the message
            string convertResult = Encoding.ASCII.GetString(data, 3, data.Length - 3);
            NetworkDiagnosticTestMessageContent parsedObject =
                JsonConvert.DeserializeObject<NetworkDiagnosticTestMessageContent>(convertResult);
            return parsedObject;
        }

        /// <summary>
        /// This is raised from the websocket receive loop as well as the start path, so it can run
        /// more than once per run.
        /// </summary>
        private void HandleNDTTestFailure(string message = "")
        {
            // When Tests Fail.. ALWAYS NOTIFY ALL TESTS!
            Trace.TraceWarning("NDT test failed: {0}", message);
            _eventAggregator?.GetEvent<NetworkDiagnosticTestFailedEvent>().Publish(null);
            if (_ndtServerConnection != null)
            {
                _ndtServerConnection.CloseConnection();
            }
        }
    }
}
