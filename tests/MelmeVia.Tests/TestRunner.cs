using System;
using System.Reflection;

namespace MelmeVia.Tests
{
    /// <summary>
    /// Runs nunit-console's runner inside this process. MainForm_Load opens the first command-line
    /// argument as a project file, so the tests run in a process started with no argument.
    /// </summary>
    public static class TestRunner
    {
        [STAThread]
        public static int Main()
        {
            return NUnit.ConsoleRunner.Runner.Main(new string[] {
                Assembly.GetExecutingAssembly().Location, "-nologo", "-noshadow", "-domain=None", "-labels" });
        }
    }
}
