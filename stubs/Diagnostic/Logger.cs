// Stand-in for the maker's diagnostic library (LorbeZo.Diagnostic), which can't be had here:
// it writes plain lines to standard error.
using System;

namespace LorbeZo.Diagnostic
{
    public class Logger
    {
        public static Logger Instance { get; } = new Logger();

        private Logger()
        {
        }

        public void WriteError(Exception exception)
        {
            Console.Error.WriteLine("ERROR " + exception.GetType().FullName + ": " + exception.Message);
        }
    }
}
