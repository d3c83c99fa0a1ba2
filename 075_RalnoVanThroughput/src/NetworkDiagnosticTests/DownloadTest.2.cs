/*
 * Runs the download measurement as a state machine fed one control message at a time through
 * RunTest. TestPrepare opens a websocket data connection, then TestStart, then the first
 * TestMessage, which parses the server's throughput value and publishes the completed event.
 * TestFinalize closes the connection and ends the test. Meanwhile the connection's callbacks count
 * received bytes and publish progress at most once per UPDATE_GAP_DURATION until the completed
 * flag is set. RunTest and the handlers share the start time, byte count, next-update time and
 * that flag.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using RalnoVan.Infrastructure.Events;
using RalnoVan.Throughput.Events;
using RalnoVan.Throughput.Enums;
using RalnoVan.Throughput.Interfaces;
using RalnoVan.Throughput.Models;
using RalnoVan.Throughput.Services;

namespace RalnoVan.Throughput.NetworkDiagnosticTests
{
    internal class DownloadTest : INetworkDiagnosticTest
    {
        private const string WEBSOCKET_PROTOCOL = "wss://";
        private const string WEBSOCKET_SUB_PROTOCOL = "s2c";
        private const int UPDATE_GAP_DURATION = 1000;
        /// <summary>
        /// Used only to scale progress; elapsed time beyond this caps progress at 100.
        /// </summary>
        private const int TEST_DURATION = 10000;

        private string _websocketServer;
        private ConnectionWrapper _s2cTestConnection;

        private DownloadTestStates _currentTestState;
        private DateTime _testStartTime;
        private DateTime _nextUpdateTime;
        /// <summary>
        /// Counts payload bytes plus an estimated frame overhead per message.
        /// </summary>
        private long _receivedTestBytes;
        /// <summary>
        /// Once set, progress events stop, so none are published after the completed event.
        /// </summary>
        private bool _testMessageCompletedFlag;

        private readonly IEventAggregator _eventAggregator;

        public DownloadTest(string websocketServer, IEventAggregator eventAggregator)
        {
            _websocketServer = websocketServer;
            _eventAggregator = eventAggregator;

            _currentTestState = DownloadTestStates.WaitForTestPrepare;
            _s2cTestConnection = null;

            // Provisional values; HandleConnectionOpen resets both when the socket actually opens.
            _testStartTime = DateTime.Now;
            _receivedTestBytes = 0;
            _nextUpdateTime = _testStartTime.AddMilliseconds(UPDATE_GAP_DURATION);
            _testMessageCompletedFlag = false;
        }

        /// <summary>
        /// Each call acts only when the current state and message type match one branch. Any other
        /// pair changes nothing and returns false. It returns true when the test ends, either on
        /// TestFinalize or when the connection fails to open.
        /// </summary>
        public bool RunTest(NetworkDiagnosticTestMessages messageType, NetworkDiagnosticTestMessageContent messageContent)
        {
            if (_currentTestState == DownloadTestStates.WaitForTestPrepare &&
                messageType == NetworkDiagnosticTestMessages.TestPrepare)
            {
                var url = GetServerUrl(messageContent.ItsMessage);
                _s2cTestConnection = InitializeTestConnection(url);
                // On failure the failed event is published and true tells the caller this test is
                // over; the state stays WaitForTestPrepare.
                if (!_s2cTestConnection.OpenConnection())
                {
                    HandleS2CTestFailure("Unable to connect to S2C test server");
                    return true;
                }
                Trace.TraceInformation("S2C Test connection opened");

                _currentTestState = DownloadTestStates.WaitForTestStart;
            }
            else if (_currentTestState == DownloadTestStates.WaitForTestStart &&
                messageType == NetworkDiagnosticTestMessages.TestStart)
            {
                // Byte counting already runs from the socket opening; this step only advances the
                // state.
                _currentTestState = DownloadTestStates.WaitForFirstTestMessage;
            }
            else if (_currentTestState == DownloadTestStates.WaitForFirstTestMessage &&
                messageType == NetworkDiagnosticTestMessages.TestMessage)
            {
                // The flag is set before publishing, so data messages arriving later add bytes but
                // publish no more progress.
                _testMessageCompletedFlag = true;
                _currentTestState = DownloadTestStates.WaitForTestMessageOrTestFinish;

                // If parsing fails, the result stays 0 and the completed event is still published.
                // The invariant culture makes "12.5" parse with a dot in any locale.
                double result = 0;
                try
                {
                    result = Convert.ToDouble(messageContent.ItsThroughputValue, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    Trace.TraceWarning("Unable to parse S2C test result: {0}", e.Message);
                }

                Trace.TraceInformation("S2C Test completed");

                // With no aggregator nothing is published, but the state still advances.
                _eventAggregator?.GetEvent<DownloadTestCompletedEvent>()
                                 .Publish(new DownloadTestEventArgs(result, 100.0));
            }
            else if (_currentTestState == DownloadTestStates.WaitForTestMessageOrTestFinish &&
                messageType == NetworkDiagnosticTestMessages.TestMessage)
            {
                // Do nothing, ignore the message
            }
            else if (_currentTestState == DownloadTestStates.WaitForTestMessageOrTestFinish &&
                messageType == NetworkDiagnosticTestMessages.TestFinalize)
            {
                // Closing here and returning true is the only normal end of the test.
                _s2cTestConnection.CloseConnection();
                return true;
            }

            return false;
        }

        #region Support methods
        /// <summary>
        /// Handlers are attached before OpenConnection is called, so the open callback can reset
        /// the start time.
        /// </summary>
        private ConnectionWrapper InitializeTestConnection(string connectionUrl)
        {
            var newTestConnection = new ConnectionWrapper(connectionUrl, WEBSOCKET_SUB_PROTOCOL);
            newTestConnection.OnConnectionOpened += HandleConnectionOpen;
            newTestConnection.OnConnectionError += HandleConnectionError;
            newTestConnection.OnMessageReceived += HandleS2CTestMessage;
            return newTestConnection;
        }

        private string GetServerUrl(string port)
        {
            return WEBSOCKET_PROTOCOL + _websocketServer + ":" + port + "/ndt_protocol";
        }
        #endregion Support methods

        #region Network event responses
        /// <summary>
        /// Restarting the clock at open keeps connection setup time out of the measured duration.
        /// </summary>
        private void HandleConnectionOpen()
        {
            // Capture the start time of the test
            _testStartTime = DateTime.Now;
            _nextUpdateTime = _testStartTime.AddMilliseconds(UPDATE_GAP_DURATION);
        }

        /// <summary>
        /// Estimates the bytes each websocket frame took on the wire and, at most once per update
        /// gap, publishes the running average speed.
        /// </summary>
        private void HandleS2CTestMessage(byte[] data)
        {
            int overheadBytes;

            DateTime now = DateTime.Now;

            // Calculating the number of bytes of overhead for the message we have received.
            //  This will normally be 2, 4 or 10 bytes 
            //  We don't know if the compression flag will be on, assume not.
            //  The RSV flags will always be 0.
            //  mask flag will be 0.
            if (data.Length < 126)
            {
                overheadBytes = 2;
            }
            else if (data.Length < 65536)
            {
                overheadBytes = 4;
            }
            else
            {
                overheadBytes = 10;
            }
            // A 1000-byte payload falls in the middle band, so 1004 bytes are added.
            _receivedTestBytes += overheadBytes + data.Length;

            // Check if the next time to update has been passed and if the final message hasn't
            // been received
            if (DateTime.Compare(now, _nextUpdateTime) > 0 && !_testMessageCompletedFlag)
            {
                double totalBits = 8 * _receivedTestBytes;
                // Bits per second divided by 1000 gives kilobits per second.
                double totalSeconds = now.Subtract(_testStartTime).TotalSeconds;
                // For example, 1,250,000 bytes over 2 s gives 10,000,000 bits / 2 / 1000 = 5000
                // kbit/s.
                double result = totalBits / totalSeconds / 1000;
                // For example, 2.5 s elapsed gives 25; from 10 s onward the value stays at 100.
                double progress = Math.Min(now.Subtract(_testStartTime).TotalMilliseconds / TEST_DURATION, 1.0) * 100.0;

                _eventAggregator?.GetEvent<DownloadTestProgressEvent>()
                                 .Publish(new DownloadTestEventArgs(result, progress));

                // The next update is scheduled from now, not from the previous target, so gaps are
                // never shorter than the gap duration.
                _nextUpdateTime = now.AddMilliseconds(UPDATE_GAP_DURATION);
            }
        }

        private void HandleConnectionError(string errorMessage)
        {
            // Connection errors follow the same failure path as a failed open.
            HandleS2CTestFailure(errorMessage);
        }

        private void HandleS2CTestFailure(string message = "")
        {
            Trace.TraceWarning("S2C test failed: {0}", message);
            // Subscribers receive null rather than an EventArgs instance.
            _eventAggregator?.GetEvent<DownloadTestFailedEvent>().Publish(null);

            // Closes the data connection only if one has been created.
            if (_s2cTestConnection != null)
                _s2cTestConnection.CloseConnection();
        }
        #endregion Network event responses
    }
}
