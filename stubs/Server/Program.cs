// Stand-in for the XMLA server (and the AdomdConnector service): the program that runs it until Enter, end of input or Ctrl-C.
using System;
using System.Configuration;
using System.Globalization;

namespace StandIn
{
    /// <summary>
    /// Runs the stand-in server from the command line.
    /// </summary>
    public static class Program
    {
        #region Methods

        /// <summary>
        /// Starts the server on the port given as the first argument, else on the "port" application setting,
        /// prints its endpoints and runs until Enter, the end of standard input or Ctrl-C.
        /// </summary>
        /// <param name="args">The optional port.</param>
        public static void Main(string[] args)
        {
            string portText = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["port"];
            int port = string.IsNullOrEmpty(portText) ? 0 : int.Parse(portText, CultureInfo.InvariantCulture);
            using (StandInServer server = StandInServer.Start(port))
            {
                Console.WriteLine(server.XmlaUri);
                Console.WriteLine(server.AdomdUri);
                Console.ReadLine();
            }
        }

        #endregion
    }
}
