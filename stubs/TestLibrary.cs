// Stand-in for the host application's test library: test configurations, results and the
// listener by which the host hands a result to a plug-in.
using CatChecker.Library.StateViewer;

namespace CatChecker.TestLibrary
{
    public class TestTierConfigurationEntry
    {
        public TestTierConfigurationEntry(int id)
        {
            this.id = id;
        }

        public int id { get; private set; }
    }

    public class TestResult
    {
        public TestResult(state state, string message, object resultData)
        {
            this.state = state;
            this.message = message;
            this.resultData = resultData;
        }

        public state state { get; private set; }
        public string message { get; private set; }
        public object resultData { get; private set; }
    }

    public class TestResultListener
    {
        public delegate void testResultAvailableEventHandler(TestTierConfigurationEntry testConf, TestResult testResult);

        public event testResultAvailableEventHandler testResultAvailable;

        public TestTierConfigurationEntry testConfiguration { get; set; }

        /// <summary>Called by the host: raises testResultAvailable with this listener's configuration.</summary>
        public void fireTestResultAvailable(TestResult testResult)
        {
            if (testResultAvailable != null)
            {
                testResultAvailable(testConfiguration, testResult);
            }
        }
    }
}
