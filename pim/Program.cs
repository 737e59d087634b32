/*
 * Process entry point that passes its command-line arguments unchanged to obProgram.obMain.
 */
using System;

internal static class Program {
    /// <summary>
    /// Runs the main thread in a single-threaded COM apartment.
    /// </summary>
    [STAThread]
    private static void Main(string[] args) {
        obProgram.obMain(args);
    }
}
