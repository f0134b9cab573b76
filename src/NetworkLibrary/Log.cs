/*
 * Buffers formatted log lines from any calling thread in a shared queue, and a single background
 * thread writes them to a timestamp-named file, the console and an optional callback. Callers
 * enable backends and set the level first, then call StartLogProcess. PrintLog, PrintWarn and
 * PrintError format a timestamped line, enqueue it and signal the worker through hasNewItems.
 * EndLogProcess waits for the worker to go idle, signals terminate, joins it and closes the file.
 * Anything printed before StartLogProcess or after EndLogProcess is dropped.
 */
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System;

namespace NetworkLibrary
{
	public enum eLogType
	{
		NORMAL = 0,
		WARNING,
		ERROR,
		MAX
	}
	
	public enum eLogBackend
	{
		FILE = 0,
		CONSOLE,
		CUSTOM,
		MAX
	}

	public static class Log
	{
        private static FileStream m_file;

        private static StreamWriter m_writer;

        /// <summary>
        /// Print discards messages whose type is below this level; the enum order NORMAL &lt;
        /// WARNING &lt; ERROR decides which messages pass.
        /// </summary>
        private static eLogType MinTypeLevel = eLogType.NORMAL;

        /// <summary>
        /// Slots 0, 1 and 2 are FILE, CONSOLE and CUSTOM. The file is opened only in
        /// StartLogProcess, so FILE must be enabled before that call.
        /// </summary>
        private static bool[] LogBackendEnabled = new bool[3];

        private static Queue<string> queue = new Queue<string>();
        /// <summary>
        /// hasNewItems wakes the worker and terminate ends its loop. The worker sets waiting while
        /// it is idle and resets it while it drains a batch, and Flush blocks on it.
        /// </summary>
        private static ManualResetEvent hasNewItems = new ManualResetEvent(false);
        private static ManualResetEvent terminate = new ManualResetEvent(false);
        private static ManualResetEvent waiting = new ManualResetEvent(false);
        private static Thread loggingThread = null;

        private static bool isInitialized = false;

        private static Action<string> m_invoke = null;

		private static readonly string timePrefix = "MM-dd HH:mm:ss.fff";
		private static readonly string logPrefix_LOG = "] LOG    ";
		private static readonly string logPrefix_WARN = "] WARN   ";
        private static readonly string logPrefix_ERROR = "] ERROR  ";

        public static void StartLogProcess()
        {
            // Repeated starts do nothing, so only one worker thread and one file exist at a time.
            if (isInitialized) return;

            isInitialized = true;

            if (LogBackendEnabled[(int)eLogBackend.FILE])
            {
                // The file name comes from the local start time and is relative to the current
                // working directory. FileMode.Append reuses a file that already has that name.
                string filename = DateTime.Now.ToString("yyyy.MM.dd.HH.mm.ss") + ".log";
                m_file = new FileStream(filename, FileMode.Append, FileAccess.Write);
                m_writer = new StreamWriter(m_file);
            }

            loggingThread = new Thread(ProcessQueue);
            // A background thread does not keep the process alive, so lines still queued at exit
            // are lost unless EndLogProcess runs first.
            loggingThread.IsBackground = true;
            loggingThread.Start();
        }

        public static void EndLogProcess()
        {
            if (!isInitialized) return;

            isInitialized = false;

            // Waits for the worker to reach its idle point before terminate is set, so a batch in
            // progress is written before the loop ends.
            Flush();

            terminate.Set();
            loggingThread.Join();
            terminate.Reset();

            if (LogBackendEnabled[(int)eLogBackend.FILE])
            {
                m_writer.Flush();
                m_writer.Close();
                m_file.Close();
            }
        }

        private static void Flush()
        {
            waiting.WaitOne();
        }

        private static void ProcessQueue()
        {
            while (true)
            {
                waiting.Set();

                // WaitAny returns the lowest signalled index. When both events are set, queued
                // messages are drained before index 1 ends the loop.
                int i = WaitHandle.WaitAny(new WaitHandle[] { hasNewItems, terminate });
                if (i == 1) break;

                // The 10 ms pause lets a burst of messages collect into one batch.
                Thread.Sleep(10);

                // Both events are reset before the snapshot is taken. A message enqueued after the
                // copy sets hasNewItems again and causes another pass instead of being missed.
                hasNewItems.Reset();
                waiting.Reset();

                Queue<string> msgs;
                lock (queue)
                {
                    // The queue is copied and cleared under the lock, so backend I/O happens
                    // outside it and producers are never blocked by writes.
                    msgs = new Queue<string>(queue);
                    queue.Clear();
                }

                foreach (string msg in msgs)
                {
                    // Exceptions are swallowed per message. A failing backend skips the remaining
                    // backends for that one line, and the thread keeps running.
                    try
                    {
                        if (LogBackendEnabled[(int)eLogBackend.FILE])
                            m_writer.WriteLine(msg);
                   
					    if (LogBackendEnabled[(int)eLogBackend.CONSOLE])
							System.Console.WriteLine(msg);

                        // The callback runs on the logging thread whenever it is set, whether or
                        // not the CUSTOM slot is enabled.
                        if (null != m_invoke)
                            m_invoke(msg);
                    }
                    catch (Exception)
                    { 
                    }
                }
            }
        }

        private static void EnqueueLogMsg(string row)
        {
            lock (queue) queue.Enqueue(row);
            hasNewItems.Set();
        }
		
		public static void SetLogLevel(eLogType minType)
		{
            MinTypeLevel = minType;
		}

        /// <summary>
        /// Backends can only be switched on here; nothing in this class switches one off.
        /// </summary>
        public static void SetBackendEnable (eLogBackend type)
        {
            LogBackendEnabled[(int)type] = true;
        }

        public static void SetBackendCustomInvoke(Action<string> invokeFunc)
        {
            m_invoke = invokeFunc;
        }
		
		private static void Print(string str, eLogType type)
		{
            if (!isInitialized)
                return;

            // For example, with the level at WARNING (1), a NORMAL (0) message gives 1 > 0 and is
            // dropped, while an ERROR (2) message passes.
            if ((int)MinTypeLevel > (int)type)
				return;
				
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			// Each line is the local time in timePrefix format, then the type prefix, then the
			// message text.
			builder.Append(System.DateTime.Now.ToString(timePrefix));

            switch (type)
            {
                case eLogType.NORMAL:
                    builder.Append(logPrefix_LOG);
                    break;

                case eLogType.WARNING:
                    builder.Append(logPrefix_WARN);
                    break;

                case eLogType.ERROR:
                    builder.Append(logPrefix_ERROR);
                    break;
            }

            builder.Append(str);
            EnqueueLogMsg(builder.ToString());
		}

        public static void PrintLog(string str)
		{
			Print(str, eLogType.NORMAL);
		}
		
        public static void PrintWarn(string str)
		{
			Print(str, eLogType.WARNING);
		}

        public static void PrintError(string str)
        {
            Print(str, eLogType.ERROR);
        }
	}
}
