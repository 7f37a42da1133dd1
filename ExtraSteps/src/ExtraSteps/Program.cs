using System;
using System.Collections.Generic;
using System.Linq;
using SnagitBA;

namespace ExtraSteps
{
    internal static class Program
    {
        // Exit Codes
        // 0	Success
        // 1	Found previous version but failed to uninstall
        private static int Main(string[] args)
        {
            // Gather command line arguments by splitting on '=' sign
            var argMap = new Dictionary<string, string>();
            // Only "name=value" arguments with exactly one '=' are kept; a repeated name makes Add
            // throw and ends the process with an unhandled exception.
            args.ToList().ForEach(a =>
            {
                var split = a.Split('=');
                if (split.Length == 2)
                    argMap.Add(split[0], split[1]);
            });

            //
            // PREVIOUS VERSION DETECTION AND UNINSTALL
            //

            // If we're installing Snagit, we need to uninstall prior versions.
            // We're doing this with ExtraSteps.exe because of MSI constraints.
            // If the exe returns a non-zero value, it means the MSI will error at the command prompt.
            if (argMap.ContainsKey(Constants.ExtraStepsState)                       // Do we have a state passed to us? {ExtraStepsState}
                && argMap[Constants.ExtraStepsState] == Constants.ExtraStepsInstallState // If so, is it "install"? {ExtraStepsState}="install"
                && !PreviousSnagitDetection.DetectAndUninstallPreviousVersions())       // If so, and we can't uninstall prior versions, we'll return failure code. {CalculateExitCode=[0|1]}
            {
                // Returning 1 makes the calling MSI fail; any state other than "install", or no
                // state, always returns 0.
                return 1;
            }
            return 0;
        }
    }
}
