using System;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Throughput.Enums;
using RalnoVan.Throughput.Events;
using RalnoVan.Throughput.Helpers;
using RalnoVan.Throughput.Interfaces;
using RalnoVan.Throughput.Models;
using RalnoVan.Throughput.Services;
using Newtonsoft.Json;
using Timer = System.Timers.Timer;

namespace RalnoVan.Throughput.NetworkDiagnosticTests
{
    /// <summary>
    /// NDT Download Test
    /// Websocket Testing Step:  Download NDT Throughput Test
    /// 1.) Download 10 seconds of test data from the server
    /// Reference: https://github.com/m-lab/ndt-server/blob/main/ndt_protocol.md
    /// </summary>
    internal class DownloadTest : INetworkDiagnosticTest
    {
        // const for internal control
        private const int DOWNLOAD_MAX_DURATION = 15; // server will close the connection after 15 seconds
        /// <summary>
        /// In milliseconds. The two durations around it are in seconds.
        /// </summary>
        private const int UPDATE_GAP_DURATION = 1000; // result update duration to callback of event(1 second)
        private const int DOWNLOAD_TEST_DURATION = 10; // 10 seconds

        /// <summary>
        /// Reports with latency below 100 ms are not turned into progress events.
        /// </summary>
        private const int MIN_POSSIBLE_LATENCY = 100; // minimum latency of a download test reported by server

        // internal state
        private DownloadTestStates _currentTestState = DownloadTestStates.WaitForTestPrepare;

        // server
        private readonly string _websocketServer;
        private ConnectionWrapper _s2cTestConnection = null;

        // test content control 
        private DateTime _testStartTime;
        private int _c2sTestResult;
        private long _totalReceivedBytes;
        private DateTime _nextUpdateTime;
        private bool _resultSent;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="websocketServer"></param>
        /// <param name="eventAggregator"></param>
        public DownloadTest(string websocketServer, IEventAggregator eventAggregator)
        {
            _websocketServer = websocketServer;
            _eventAggregator = eventAggregator;
            _c2sTestResult = 0;
            _totalReceivedBytes = 0;
        }

        /// <summary>
        /// Public function to drive the test
        /// </summary>
        /// <param name="messageType"></param>
        /// <param name="messageContent"></param>
        /// <returns>true if the test completed, otherwise return false</returns>
        public bool RunTest(NetworkDiagnosticTestMessages messageType, NetworkDiagnosticTestMessageContent messageContent)
        {
            // States advance only in order. Messages that don't match the current state are
            // ignored and return false.
            if (_currentTestState == DownloadTestStates.WaitForTestPrepare &&
                messageType == NetworkDiagnosticTestMessages.TestPrepare)
            {
                // when prepare message comes, server may have a websocket url and let user connect to perform download speed test
                var websocketUrl = GetServerUrl(messageContent.ItsMessage);
                _s2cTestConnection = InitializeTestConnection(websocketUrl);
                if (!_s2cTestConnection.OpenConnection())
                {
                    HandleS2CTestFailure("Unable to open S2C test connection");
                    return true;
                }

                Trace.TraceInformation("S2C Test connection opened");
                _currentTestState = DownloadTestStates.WaitForTestStart;
            }
            else if (_currentTestState == DownloadTestStates.WaitForTestStart &&
                     messageType == NetworkDiagnosticTestMessages.TestStart)
            {
                // when start message comes, start listening
                _testStartTime = DateTime.Now;
                _nextUpdateTime = _testStartTime.AddMilliseconds(UPDATE_GAP_DURATION);
                _currentTestState = DownloadTestStates.WaitForTestMessage;
            }
            else if (_currentTestState == DownloadTestStates.TestMiddle && messageType == NetworkDiagnosticTestMessages.TestMessage)
            {
                // when test messages come, parse server's speed result and notify ui
                DownloadTestRecvReport parseMessage = null;
                try
                {
                    parseMessage = JsonConvert.DeserializeObject<DownloadTestRecvReport>(messageContent.ItsMessage);
                }
                catch (JsonException e)
                {
                    Trace.TraceWarning("Unable to parse S2C test message: {0}", e.Message);
                }
                // NetworkThroughput is in bytes and Latency in milliseconds. Example: 1,250,000
                // bytes over 1000 ms gives 10000 kbps.
                if (parseMessage != null && parseMessage.Latency >= MIN_POSSIBLE_LATENCY)
                {
                    var bits = 8.0 * (double)parseMessage.NetworkThroughput;
                    var bitsPerSecond = bits / ((double)parseMessage.Latency / 1000);
                    var kbitsPerSecond = bitsPerSecond / 1000;
                    // The elapsed time has a 1 second floor, so early reports show at least 10
                    // percent progress.
                    var durationMs = Math.Max((DateTime.Now - _testStartTime).TotalMilliseconds, 1000);
                    var progress = Math.Min(durationMs / (double)(DOWNLOAD_TEST_DURATION * 1000), 1.0) * 100.0;
                    _eventAggregator?.GetEvent<DownloadTestProgressEvent>()
                        .Publish(new DownloadTestEventArgs(kbitsPerSecond, progress));
                    Trace.TraceInformation("Got a test message {0} kbps: progress {1}", kbitsPerSecond, progress);
                }

                // The result is computed from the bytes counted on the download connection.
                var bytesRead = (double)_totalReceivedBytes;
                var totalSecondsPassed = DateTime.Now.Subtract(_testStartTime).TotalMilliseconds;
                _c2sTestResult = Convert.ToInt32(
                    bytesRead * 8 / totalSecondsPassed);
                _currentTestState = DownloadTestStates.WaitForTestFinalize;
            }
            else if (_currentTestState == DownloadTestStates.WaitForTestFinalize &&
                     messageType == NetworkDiagnosticTestMessages.TestFinalize)
            {
                // when server tell completion, close connection
                _currentTestState = DownloadTestStates.TestFinished;

                Trace.TraceInformation("S2C Test completed {0}", messageContent.ItsMessage);
                // if the test actually lasted till the end of the 10 seconds, 
                var duration = DateTime.Now.Subtract(_testStartTime).TotalMilliseconds;
                // A zero result after a full-length test is reported as a failure.
                if (_c2sTestResult == 0 && duration >= DOWNLOAD_TEST_DURATION * 1000)
                {
                    Trace.TraceWarning("S2C test failed: {0}", "no data measured");
                    _eventAggregator?.GetEvent<DownloadTestFailedEvent>().Publish(null);
                }
                else{
                    _eventAggregator?.GetEvent<DownloadTestCompletedEvent>()
                        .Publish(new DownloadTestEventArgs(_c2sTestResult, 100.0));
                }
                
                _s2cTestConnection.CloseConnection();

                return true;
            }

            return false;
        }

        /// <summary>
        /// This runs on the download socket's receive loop, not the control connection's loop.
        /// </summary>
        public void HandleS2CTestData(byte[] data)
        {
            // read server message and store it
            if (_currentTestState == DownloadTestStates.WaitForTestMessage)
            {
                _currentTestState = DownloadTestStates.TestMiddle;
            }

            // The decoded string is not used. Only the byte count matters.
            var stringData = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
            _totalReceivedBytes += data.Length;

            // Frames that arrive before the start message are only counted.
            if (_testStartTime == default(DateTime))
            {
                return;
            }

            // Once 15 seconds have passed, the result message is sent once.
            if (_testStartTime.AddSeconds(DOWNLOAD_MAX_DURATION).CompareTo(DateTime.Now) < 0)
            {
                // time is over, close connection , test is over
                if (_resultSent)
                {
                    return;
                }
                _resultSent = true;
                try
                {
                    var message =
                        NetworkDiagnosticTestMessageHelper.MakeNetworkDiagnosticTestMessage(
                            NetworkDiagnosticTestMessages.MessageResult, JsonConvert.SerializeObject(_c2sTestResult));
                    if (!_s2cTestConnection.SendData(message))
                    {
                        HandleS2CTestFailure("Unable to send test result");
                    }
                }
                catch (Exception e)
                {
                    HandleS2CTestFailure("Unable to send test result: " + e.Message);
                }
            }
            else
            {
                // update test progress
                DateTime nowTime = DateTime.Now;
                var testElapsed = nowTime.Subtract(_testStartTime);
                if (DateTime.Compare(nowTime, _nextUpdateTime) > 0) // within 1 second to the last result message
                {
                    // display download speed
                    var bits = 8.0 * _totalReceivedBytes;
                    // Example: 12.5 MB received in 10 s gives 10000 kbps.
                    var kbitsPerSecond = bits / testElapsed.TotalSeconds / 1000;
                    testElapsed = nowTime.Subtract(_testStartTime);
                    var progress =
                        Math.Min(testElapsed.TotalMilliseconds / (DOWNLOAD_TEST_DURATION * 1000), 1.0) * 100;
                    _eventAggregator?.GetEvent<DownloadTestProgressEvent>()
                        .Publish(new DownloadTestEventArgs(kbitsPerSecond, progress));
                    _nextUpdateTime = nowTime.AddMilliseconds(UPDATE_GAP_DURATION);
                }
            }
        }

        /// <summary>
        /// Initialize a wrapped websocket connection for test
        /// </summary>
        /// <param name="connectionUrl"></param>
        /// <returns></returns>
        private ConnectionWrapper InitializeTestConnection(string connectionUrl)
        {
            var connection = new ConnectionWrapper(connectionUrl, "");
            connection.OnConnectionError += HandleConnectionError;
            connection.OnMessageReceived += HandleS2CTestData;
            return connection;
        }

        // from server's message of port number to download test, find the websocket url
        private string GetServerUrl(string port)
        {
            return "wss://" + _websocketServer + ":" + port + "/ndt_protocol";
        }

        /// <summary>
        /// On connection error, notify upper level the test is failed
        /// </summary>
        /// <param name="errorMessage"></param>
        private void HandleConnectionError(string errorMessage)
        {
            HandleS2CTestFailure(errorMessage);
        }
        
        private void HandleS2CTestFailure(string message = "")
        {
            // When Tests Fail.. ALWAYS NOTIFY ALL TESTS!
            Trace.TraceWarning("S2C test failed: {0}", message);
            _eventAggregator?.GetEvent<DownloadTestFailedEvent>().Publish(null);
            if (_s2cTestConnection != null)
            {
                _s2cTestConnection.CloseConnection();
            }
        }
    }
}
