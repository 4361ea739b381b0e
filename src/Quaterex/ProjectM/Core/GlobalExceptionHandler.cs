/*
 * Hooks the current AppDomain's unhandled-exception event so such exceptions get logged.
 */
using System;


namespace Quaterex.ProjectM.Core
{
    public static class GlobalExceptionHandler
    {
        public static void SetGloablExceptionHandler()
        {
            // Each call adds one more subscription, so calling twice logs each exception twice.
            AppDomain.CurrentDomain.UnhandledException += OnGlobalExceptionThrown;
        }

        private static void OnGlobalExceptionThrown(object sender, UnhandledExceptionEventArgs e)
        {
            Debug.LogError("Unhandled global exception: " + (e.ExceptionObject as Exception).Message);
        }
    }
}
