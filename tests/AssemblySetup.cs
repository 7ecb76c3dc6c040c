using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Xunit.Sdk;

// The programs keep their state in static members (connection strings, settings): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Tests.Watchdog]

namespace Tests
{
    /// <summary>
    /// A test that leaves a dialog waiting for an answer would stop the whole run: after two minutes every open window
    /// of the test is closed from its own thread, so that test fails instead of hanging.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class WatchdogAttribute : BeforeAfterTestAttribute
    {
        System.Threading.Timer timer;

        public override void Before(MethodInfo methodUnderTest)
        {
            timer = new System.Threading.Timer(_ => CloseAll(methodUnderTest.Name), null, 120000, 5000);
        }

        public override void After(MethodInfo methodUnderTest)
        {
            timer?.Dispose();
        }

        static void CloseAll(string test)
        {
            Console.WriteLine("watchdog: " + test + " still running after 2 minutes; closing its windows");
            foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                try { form.BeginInvoke((Action)(() => { form.DialogResult = DialogResult.Cancel; form.Close(); })); } catch { }
        }
    }
}
