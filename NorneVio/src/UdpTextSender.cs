/*
 * Runs a single background thread that drains a queue of text lines and sends each one as a UTF-8
 * datagram through the current UdpClient. A chat command sets or clears that client. The queue and
 * the worker thread outlive any one client, and the worker reads the client field fresh for each
 * line, so switching or stopping takes effect on the next line.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NorneVio
{
    /// <summary>
    /// Sends log lines as UDP datagrams to the host:port that the "/udplogging:" chat command
    /// names; "/udplogging:off" stops it. Until a target is set, lines are dropped.
    /// </summary>
    public class UdpTextSender
    {
        /// <summary>
        /// Asks Logging for the class logger on every access instead of caching it.
        /// </summary>
        private static IPALog log { get { return Logging.GetClassLogger("UdpTextSender"); } }

        /// <summary>
        /// Unbounded; QueueSendOperation fills it and only SendLoop consumes it.
        /// </summary>
        private readonly BlockingCollection<string> m_queue = new BlockingCollection<string>();
        private UdpClient m_client;
        private Thread m_worker;

        /// <summary>
        /// Format of one line: device, time, thread, logger, level, text.
        /// </summary>
        public static string GetUdpFormatStringAdjusted(string loggerName)
        {
            return "{0} {1} [{2}] {3} {4}: {5}";
        }

        public void QueueSendOperation(string text)
        {
            // Checked at enqueue time, so lines are discarded rather than buffered while logging
            // is off.
            if (m_client != null)
            {
                m_queue.Add(text);
            }
        }

        public void ProcessSpecialCommand(string markup, SpecialCommandInfo info)
        {
            string param;
            if (!SpecialCommands.GetSpecialCommand(markup, SpecialCommands.Commands.SPECIAL_COMMAND_UDP_LOGGING, out param))
                return;
            info.DidProcess = true;
            param = param.Trim();
            if (param.EqualsInsensitive("off"))
            {
                Stop();
                info.EndUserMessage = "UDP logging is now off";
                return;
            }
            // The last colon splits host from port, so param "h:9000" gives host "h" and port
            // 9000. A leading colon gives colon 0, which is rejected for lacking a host.
            int colon = param.LastIndexOf(':');
            int port;
            if (colon <= 0 || !int.TryParse(param.Substring(colon + 1), out port) || port <= 0 || port > 65535)
            {
                info.EndUserMessage = "Invalid command, use /udplogging:host:port or /udplogging:off";
                return;
            }
            // Disposes any previous client before connecting the new one, so only one target is
            // active at a time.
            Stop();
            var client = new UdpClient();
            client.Connect(param.Substring(0, colon), port);
            m_client = client;
            // The worker is started once and keeps running after Stop, waiting for the next
            // client.
            if (m_worker == null)
            {
                m_worker = new Thread(SendLoop) { IsBackground = true, Name = "UdpTextSender" };
                m_worker.Start();
            }
            info.EndUserMessage = string.Format("UDP logging is now sent to {0}", param);
        }

        private void Stop()
        {
            var client = m_client;
            // Cleared before disposing so the worker sees null and skips lines instead of sending
            // through the old client.
            m_client = null;
            client?.Dispose();
        }

        /// <summary>
        /// Blocks on the queue for good. Lines dequeued while no client is set are dropped, and
        /// send errors go to the console, not the log.
        /// </summary>
        private void SendLoop()
        {
            foreach (string line in m_queue.GetConsumingEnumerable())
            {
                var client = m_client;
                if (client == null)
                    continue;
                try
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(line);
                    client.Send(bytes, bytes.Length);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("UdpTextSender: " + ex.Message);
                }
            }
        }
    }
}
