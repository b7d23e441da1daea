/*
 * Serves one file over HTTP. ImportConfig loads the file's bytes and name, Run starts the listener
 * and a loop that answers each request, and Stop or Dispose ends it. Every request gets the same
 * reply, whatever its method or path. Before ImportConfig, replies have an empty body named
 * config.txt.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace ValvaVia
{
    /// <summary>
    /// Small HTTP server that shares one imported config file: every GET on its prefixes is
    /// answered with the file's bytes.
    /// </summary>
    class ConfigWebServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private byte[] config = new byte[0];
        private string configName = "config.txt";

        /// <summary>
        /// A malformed prefix, such as one not ending in "/", makes Add throw.
        /// </summary>
        public ConfigWebServer(string[] prefixes)
        {
            foreach (string prefix in prefixes)
            {
                listener.Prefixes.Add(prefix);
            }
        }

        public void ImportConfig(string filename)
        {
            // If the read throws, both the old bytes and the old name stay in place.
            config = File.ReadAllBytes(filename);
            configName = Path.GetFileName(filename);
        }

        public void Run()
        {
            listener.Start();
            // LongRunning gives the blocking loop its own thread instead of a pool thread.
            Task.Factory.StartNew(Serve, TaskCreationOptions.LongRunning);
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Stop ends a pending GetContext with an exception.
                    return;
                }

                // Errors while replying, such as a client that disconnects, are swallowed so one
                // request cannot end the loop.
                try
                {
                    context.Response.ContentType = "text/plain; charset=utf-8";
                    context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + configName + "\"");
                    // Setting the length before writing sends a Content-Length instead of a
                    // chunked body.
                    context.Response.ContentLength64 = config.Length;
                    context.Response.OutputStream.Write(config, 0, config.Length);
                    context.Response.OutputStream.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public void Stop()
        {
            // The check makes a second Stop, or Dispose after Stop, do nothing.
            if (listener.IsListening)
            {
                listener.Stop();
            }
        }

        public void Dispose()
        {
            Stop();
            listener.Close();
        }
    }
}
