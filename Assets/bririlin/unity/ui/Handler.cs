/*
 * Runs callbacks on the application's UI thread, either right away or once a time or delay is
 * reached. Post hands a callback straight to RunOnUiThread. PostAtTime and PostDelayed queue it in
 * postQueue_ and start a worker thread if none is running. The worker posts due entries, sleeps
 * until the next one and exits once the queue is empty. postQueue_ doubles as the lock for the
 * queue and thread_.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace bririlin.unity.ui
{
    public class Handler
    {
        /// <summary>
        /// Worker running Run; null when no worker exists, so the next timed post starts one.
        /// </summary>
        Thread thread_;

        /// <summary>
        /// Always returns true; the callback is wrapped and passed to RunOnUiThread with false.
        /// </summary>
        public bool Post(ThreadStart start)
        {
            IApplication.GetCurrentApp().RunOnUiThread(()=>
            {
                start();
            }, false);
            return true;
        }
        /// <summary>
        /// uptimeMillis is an absolute time on the clock read by JSystem.CurrentTimeMillis; a time
        /// already passed is posted on the worker's next scan.
        /// </summary>
        public bool PostAtTime(ThreadStart start, long uptimeMillis)
        {
            PostData data = new PostData(start);
            data.uptimeMillis = uptimeMillis;
            lock (postQueue_) postQueue_.Add(data);

            lock (postQueue_) if (thread_ == null)
            {
                thread_ = new Thread(Run);
                thread_.Start();
            }
            return true;
        }

        public bool PostDelayed(ThreadStart start, long delayMillis)
        {
            PostData data = new PostData(start);
            data.delayMillis = delayMillis;
            lock (postQueue_) postQueue_.Add(data);

            lock (postQueue_) if (thread_ == null)
            {
                thread_ = new Thread(Run);
                thread_.Start();
            }
            return true;
        }
        void Run()
        {
            try
            {
                for (; ; )
                {
                    // Caps each sleep at 1000 ms, so entries queued during a sleep are checked
                    // within about a second.
                    long sleepMin = 1000;
                    lock (postQueue_)
                    for (int n = 0; n < postQueue_.Count; n++)
                    {
                        PostData data = postQueue_[n];
                        bool postIt = false;
                        long sleepTime = 0;

                        if (data.uptimeMillis != long.MaxValue)
                        {
                            if (data.uptimeMillis <= java.lang.JSystem.CurrentTimeMillis())
                            {
                                postIt = true;
                            }
                            else
                            {
                                sleepTime = (data.uptimeMillis - java.lang.JSystem.CurrentTimeMillis());
                            }
                        }
                        if (data.delayMillis != long.MaxValue)
                        {
                            // Delay counts from beginTime, set when the entry was created; e.g.
                            // delay 300 with 100 ms elapsed gives sleepTime 200.
                            if (data.delayMillis <= (java.lang.JSystem.CurrentTimeMillis() - data.beginTime))
                            {
                                postIt = true;
                            }
                            else
                            {
                                sleepTime = data.delayMillis - (java.lang.JSystem.CurrentTimeMillis() - data.beginTime);
                            }
                        }

                        if (postIt)
                        {
                            postQueue_.RemoveAt(n);
                            Post(data.start);
                            // Steps back so the entry shifted into slot n by RemoveAt is not
                            // skipped.
                            n--;
                        }
                        else
                        {
                            if (sleepTime < sleepMin) sleepMin = sleepTime;
                        }
                    }
                    if (sleepMin > 0)
                    {
                        java.lang.JThread.Sleep(sleepMin);
                    }
                    // Clearing thread_ under the lock lets a later post start a fresh worker.
                    lock (postQueue_) if (postQueue_.Count <= 0) { thread_ = null; break; }
                }
            }
            finally
            {
                thread_ = null;
            }
        }
        class PostData
        {
            public ThreadStart start;
            public long uptimeMillis;
            public long delayMillis;
            public long beginTime;
            public PostData(ThreadStart start, object token = null)
            {
                this.start = start;
                // long.MaxValue marks a timing field as unused; each queuing method sets only one.
                uptimeMillis = long.MaxValue;
                delayMillis = long.MaxValue;
                beginTime = java.lang.JSystem.CurrentTimeMillis();
            }
        }
        List<PostData> postQueue_ = new List<PostData>();
    }
}
