/*
 * Queues file downloads and uploads on one shared WebClient and runs them one at a time, passing
 * the client's progress and completion events on to caller-supplied handlers in its own
 * event-argument types. download_file_async and upload_file_async push a TransferFile onto
 * transfer_queue and call ProcessQueue. When IsBusy is clear, ProcessQueue moves the next item
 * into current_file, sets IsBusy and starts the async transfer. The completion handlers clear
 * IsBusy and current_file and call ProcessQueue again, so each finished transfer starts the next
 * one. A second client serves synchronous string requests, and a separate method posts a multipart
 * form upload through HttpWebRequest.
 */
using System;
using System.Web;
using System.Net;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic; //Queue

namespace IxviVan
{
    /// <summary>
    /// Holds the two TimeoutWebClient instances, the queue and the handler delegates. The handlers
    /// are stored per instance, not per queued item, so the latest download_file_async or
    /// upload_file_async call sets the handlers used for every later event of that kind, including
    /// events for items queued earlier.
    /// </summary>
    public class WebBrowser
    {
        /// <summary>
        /// A download progress report: the WebClient's percentage, byte counts and user state, plus
        /// the local_filename and current of the item in current_file.
        /// </summary>
        public class DownloadProgressEventArgs : EventArgs
        {
            private int _ProgressPercentage;
            private object _UserState;
            private string _FileName = "";
            private string _Current = "";
            private long _BytesReceived;
            private long _TotalBytesToReceive;

            public DownloadProgressEventArgs(int progressPercentage, object userState, string fileName, string current, long bytesReceived, long totalBytesToReceive)
            {
                this._ProgressPercentage = progressPercentage;
                this._UserState = userState;
                this._FileName = fileName;
                this._Current = current;
                this._BytesReceived = bytesReceived;
                this._TotalBytesToReceive = totalBytesToReceive;
            }

            public int ProgressPercentage
            {
                get { return this._ProgressPercentage; }
            }
            public object UserState
            {
                get { return this._UserState; }
            }

            public string FileName
            {
                get { return this._FileName; }
            }

            public string Current
            {
                get { return this._Current; }
            }

            public long BytesReceived
            {
                get { return this._BytesReceived; }
            }

            public long TotalBytesToReceive
            {
                get { return this._TotalBytesToReceive; }
            }
        }

        /// <summary>
        /// LastInQueue is true when transfer_queue was empty at the moment the event was raised.
        /// Cancelled is also true when Download_Completed reports an exception it caught.
        /// </summary>
        public class DownloadCompletedEventArgs : EventArgs
        {
            private bool _Cancelled;
            private System.Exception _Error;
            private object _UserState;
            private string _FileName = "";
            private bool _LastInQueue;
            private string _Current = "";

            public DownloadCompletedEventArgs(bool cancelled, object userState, System.Exception error, string fileName, bool lastInQueue, string current)
            {
                this._Cancelled = cancelled;
                this._UserState = userState;
                this._Error = error;
                this._FileName = fileName;
                this._LastInQueue = lastInQueue;
                this._Current = current;
            }
            public bool Cancelled
            {
                get { return this._Cancelled; }
            }

            public object UserState
            {
                get { return this._UserState; }
            }

            public System.Exception Error
            {
                get { return this._Error; }
            }

            public string FileName
            {
                get { return this._FileName; }
            }

            public bool LastInQueue
            {
                get { return this._LastInQueue; }
            }

            public string Current
            {
                get { return this._Current; }
            }
        }

        /// <summary>
        /// Raised by ProcessQueue with a null sender, just before IsBusy is set and the download
        /// starts.
        /// </summary>
        public class DownloadStartedEventArgs : System.EventArgs
        {
            private string _FileName = "";
            private string _Current = "";

            public DownloadStartedEventArgs(string fileName, string current)
            {
                this._FileName = fileName;
                this._Current = current;
            }

            public string FileName
            {
                get { return this._FileName; }
            }

            public string Current
            {
                get { return this._Current; }
            }
        }

        /// <summary>
        /// An upload progress report, built the same way as the download report but from sent-byte
        /// counts.
        /// </summary>
        public class UploadProgressEventArgs : EventArgs
        {
            private int _ProgressPercentage;
            private object _UserState;
            private string _FileName = "";
            private string _Current = "";
            private long _BytesSent;
            private long _TotalBytesToSend;

            public UploadProgressEventArgs(int progressPercentage, object userState, string fileName, string current, long bytesSent, long totalBytesToSend)
            {
                this._ProgressPercentage = progressPercentage;
                this._UserState = userState;
                this._FileName = fileName;
                this._Current = current;
                this._BytesSent = bytesSent;
                this._TotalBytesToSend = totalBytesToSend;
            }

            public int ProgressPercentage
            {
                get { return this._ProgressPercentage; }
            }
            public object UserState
            {
                get { return this._UserState; }
            }

            public string FileName
            {
                get { return this._FileName; }
            }

            public string Current
            {
                get { return this._Current; }
            }

            public long BytesSent
            {
                get { return this._BytesSent; }
            }

            public long TotalBytesToSend
            {
                get { return this._TotalBytesToSend; }
            }
        }

        /// <summary>
        /// Built from the WebClient's own Cancelled and Error values, with LastInQueue worked out
        /// as it is for downloads.
        /// </summary>
        public class UploadCompletedEventArgs : EventArgs
        {
            private bool _Cancelled;
            private System.Exception _Error;
            private object _UserState;
            private string _FileName = "";
            private bool _LastInQueue;
            private string _Current = "";

            public UploadCompletedEventArgs(bool cancelled, object userState, System.Exception error, string fileName, bool lastInQueue, string current)
            {
                this._Cancelled = cancelled;
                this._UserState = userState;
                this._Error = error;
                this._FileName = fileName;
                this._LastInQueue = lastInQueue;
                this._Current = current;
            }
            public bool Cancelled
            {
                get { return this._Cancelled; }
            }

            public object UserState
            {
                get { return this._UserState; }
            }

            public System.Exception Error
            {
                get { return this._Error; }
            }

            public string FileName
            {
                get { return this._FileName; }
            }

            public bool LastInQueue
            {
                get { return this._LastInQueue; }
            }

            public string Current
            {
                get { return this._Current; }
            }
        }

        /// <summary>
        /// Raised by ProcessQueue with a null sender, just before the upload starts.
        /// </summary>
        public class UploadStartedEventArgs : EventArgs
        {
            private string _FileName = "";
            private string _Current = "";

            public UploadStartedEventArgs(string fileName, string current)
            {
                this._FileName = fileName;
                this._Current = current;
            }

            public string FileName
            {
                get { return this._FileName; }
            }

            public string Current
            {
                get { return this._Current; }
            }
        }

        /// <summary>
        /// WebClient whose timeout, in seconds, is applied in GetWebRequest each time a request is
        /// created, so a changed timeout affects only later requests.
        /// </summary>
        public class TimeoutWebClient : WebClient
        {
            private int _timeout;
            public TimeoutWebClient(int timeout = 0)
            {
                this.timeout = timeout;
            }

            protected override WebRequest GetWebRequest(Uri uri)
            {
                var w = base.GetWebRequest(uri);

                // Zero or a negative value leaves the request's default timeout in place; for
                // example, timeout 30 sets w.Timeout to 30000 milliseconds.
                if (timeout > 0)
                {
                    w.Timeout = timeout * 1000;
                }
                return w;
            }

            //Timeout in seconds
            public int timeout
            {
                get { return this._timeout; }

                set
                {
                    this._timeout = value;
                }
            }
        }

        /// <summary>
        /// One queued transfer. In a default instance remote_url is null, and ProcessQueue reads
        /// that as "no transfer assigned". creation_date is a timestamp string given to
        /// Utility.FromTimestamp after a download; an empty string leaves the creation time alone.
        /// </summary>
        public struct TransferFile
        {
            public enum DIRECTION
            {
                FILE_DOWNLOAD = 1,
                FILE_UPLOAD = 2,
            }

            public DIRECTION direction;
            public string local_filename;
            public string remote_url;
            public string creation_date;
            public string current;
            /// <summary>
            /// Set to true on enqueue. WaitForDownload keeps looping while current_file has it set,
            /// and it goes back to false when current_file is reset to a default instance.
            /// </summary>
            public bool in_progress;
        }

        /// <summary>
        /// Backs IsBusy. in_progress_semaforo guards this flag and also the Enqueue and Dequeue
        /// calls on transfer_queue.
        /// </summary>
        bool in_progress = false;
        readonly object in_progress_semaforo = new object();
        Queue<TransferFile> transfer_queue = new Queue<TransferFile>();
        private int _timeout;
        public TimeoutWebClient webClient_file, webClient_request;
        /// <summary>
        /// The setter pushes the value to both clients, and it takes effect on the next request
        /// each client creates.
        /// </summary>
        public int timeout
        {
            get { return this._timeout; }

            set
            {
                this._timeout = value;
                this.webClient_file.timeout = value;
                this.webClient_request.timeout = value;
            }
        }

        /// <summary>
        /// The transfer now running, or a default TransferFile when idle. The progress and
        /// completion handlers read its local_filename and current to label their reports.
        /// </summary>
        TransferFile current_file;

        EventHandler<DownloadProgressEventArgs> download_function_progress;
        EventHandler<DownloadCompletedEventArgs> download_function_completed;
        EventHandler<DownloadStartedEventArgs> download_function_started;

        EventHandler<UploadProgressEventArgs> upload_function_progress;
        EventHandler<UploadCompletedEventArgs> upload_function_completed;
        EventHandler<UploadStartedEventArgs> upload_function_started;

        public Utility utility;

        //Timeout in seconds
        public WebBrowser(Utility utility = null, int timeout = 0)        
        {
            // Only webClient_file gets event handlers, because only it runs the queued async
            // transfers. webClient_request is kept apart because a WebClient allows only one
            // operation at a time.
            webClient_file = new TimeoutWebClient(timeout);
            webClient_file.DownloadFileCompleted += new AsyncCompletedEventHandler(Download_Completed);
            webClient_file.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Download_ProgressChanged);
            webClient_file.UploadFileCompleted += new UploadFileCompletedEventHandler(Upload_Completed);
            webClient_file.UploadProgressChanged += new UploadProgressChangedEventHandler(Upload_ProgressChanged);            

            webClient_request = new TimeoutWebClient(timeout);

            this.utility = utility;
        }

        /// <summary>
        /// Disposes both clients when the instance is finalized.
        /// </summary>
        ~WebBrowser()
        {
            if (webClient_file != null)
            {
                webClient_file.Dispose();
            }

            if (webClient_request != null)
            {
                webClient_request.Dispose();
            }
        }

        /// <summary>
        /// True from the moment ProcessQueue starts a transfer until the matching completion
        /// handler resets it.
        /// </summary>
        public bool IsBusy
        {
            get { lock (in_progress_semaforo) { return in_progress; } }
            set { lock (in_progress_semaforo) { in_progress = value; } }
        }

        /// <summary>
        /// Blocks the caller until the queue is empty and current_file is no longer marked in
        /// progress, pumping messages with Application.DoEvents on each pass. When idle it calls
        /// ProcessQueue itself; otherwise it sleeps 250 ms before checking again.
        /// </summary>
        public void WaitForDownload()
        {
            while ((transfer_queue.Count > 0) || (current_file.in_progress == true))
            {
                Application.DoEvents();

                if (IsBusy == false)
                {
                    Application.DoEvents();
                    ProcessQueue();
                }
                else
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(250);
                }
            }
        }

        /// <summary>
        /// Queues a download and tries to start it at once. If a transfer is already running,
        /// ProcessQueue returns and the item waits until the earlier transfer's completion handler
        /// starts it.
        /// </summary>
        public void download_file_async(string url, string filename, EventHandler<DownloadProgressEventArgs> progress_function = null, EventHandler<DownloadCompletedEventArgs> completed_function = null, EventHandler<DownloadStartedEventArgs> started_function = null, string current = "", string creation_date = "")
        {
            Application.DoEvents();
            download_function_progress = progress_function;
            download_function_completed = completed_function;
            download_function_started = started_function;

            // in_progress marks the item for WaitForDownload from the moment it is queued.
            TransferFile queued_file = new TransferFile
            {
                direction = TransferFile.DIRECTION.FILE_DOWNLOAD,
                remote_url = url,
                local_filename = filename,
                creation_date = creation_date,
                current = current,
                in_progress = true
            };

            lock (in_progress_semaforo)
            {
                transfer_queue.Enqueue(queued_file);
            }
            ProcessQueue();
        }  

        /// <summary>
        /// Synchronous GET that returns the body as a string. It uses webClient_request, so it can
        /// run while a queued transfer is active on webClient_file.
        /// </summary>
        public string request(string url)
        {
            return webClient_request.DownloadString(new Uri(url));
        }

        /// <summary>
        /// Same flow as download_file_async, but the item is an upload, and the upload handlers
        /// replace any set earlier.
        /// </summary>
        public void upload_file_async(string url, string filename, EventHandler<UploadProgressEventArgs> progress_function = null, EventHandler<UploadCompletedEventArgs> completed_function = null, EventHandler<UploadStartedEventArgs> started_function = null, string current = "", string creation_date = "")
        {
            upload_function_progress = progress_function;
            upload_function_completed = completed_function;
            upload_function_started = started_function;

            TransferFile queued_file = new TransferFile
            {
                direction = TransferFile.DIRECTION.FILE_UPLOAD,
                remote_url = url,
                local_filename = filename,
                creation_date = creation_date,
                current = current,
                in_progress = true
            };

            lock (in_progress_semaforo)
            {
                transfer_queue.Enqueue(queued_file);
            }
            ProcessQueue();
        }

        /// <summary>
        /// Any exception from CancelAsync is swallowed.
        /// </summary>
        public void cancel_request()
        {
            try
            { webClient_request.CancelAsync(); }
            catch
            { }
        }

        /// <summary>
        /// Clears waiting items before cancelling, so the completion handler for the cancelled
        /// transfer sees an empty queue, reports LastInQueue true, and its ProcessQueue call finds
        /// nothing to start.
        /// </summary>
        public void cancel_transfer()
        {
            transfer_queue.Clear();
            webClient_file.CancelAsync();
        }

        /// <summary>
        /// Passes the WebClient's figures on, labelled with the current_file being downloaded.
        /// </summary>
        private void Download_ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (download_function_progress != null)
            {
                download_function_progress(sender, new DownloadProgressEventArgs(e.ProgressPercentage, e.UserState, current_file.local_filename, current_file.current, e.BytesReceived, e.TotalBytesToReceive));
            }
        }

        /// <summary>
        /// Runs on completion of each queued download, whether it succeeded, failed or was
        /// cancelled. It always clears the busy flag and current_file at the end, then starts the
        /// next queued item.
        /// </summary>
        private void Download_Completed(object sender, AsyncCompletedEventArgs e)
        {
            Application.DoEvents();
            // The completion handler is called once only, even when it throws.
            bool notificato = false;

            try
            {
                // Ends the handler at once when current_file is not a download.
                if (current_file.direction != TransferFile.DIRECTION.FILE_DOWNLOAD)
                {
                    return;
                }

                // File handling runs only when a local name is set; otherwise the handler only
                // reports.
                if ((current_file.local_filename != "") && (current_file.local_filename != null))
                {
                    // On cancel, the partial ".tmp" file is removed, any failure there is ignored,
                    // and an existing target file is left as it was.
                    if (e.Cancelled == true)
                    {
                        if (File.Exists(current_file.local_filename + ".tmp"))
                        {
                            try
                            {
                                File.Delete(current_file.local_filename + ".tmp");
                            }
                            catch
                            { }
                        }
                    }
                    else
                    {
                        // On error, the ".tmp" file is deleted and e.Error is rethrown into the
                        // catch below, which logs it and reports it with Cancelled set to true.
                        if (e.Error != null)
                        {
                            Utility.DeleteFile(current_file.local_filename + ".tmp", true);
                            throw e.Error;
                        }
                        else
                        {
                            // The old target is deleted first because File.Move fails when the
                            // destination exists.
                            if (File.Exists(current_file.local_filename))
                            {
                                File.Delete(current_file.local_filename);
                            }
                            File.Move(current_file.local_filename + ".tmp", current_file.local_filename);
                            if (current_file.creation_date != "")
                            {
                                File.SetCreationTime(current_file.local_filename, Utility.FromTimestamp(current_file.creation_date));
                            }
                        }
                    }
                }

                // LastInQueue is read before ProcessQueue below dequeues the next item, so it
                // reflects only the items still waiting.
                if (download_function_completed != null)
                {
                    notificato = true;
                    download_function_completed(sender, new DownloadCompletedEventArgs(e.Cancelled, e.UserState, e.Error, current_file.local_filename, transfer_queue.Count == 0, current_file.current));
                }
            }
            catch (System.Exception ex)
            {
                // Logs the failure and reports it only when a local name is set. The report
                // carries Cancelled true and the caught exception, which is either a rethrown
                // e.Error or a failure from the delete, move or creation-time step.
                if ((current_file.local_filename != null) && (current_file.local_filename != ""))
                {
                    if (current_file.current != null)
                    {
                        utility?.log.Add("Errore durante il download del file " + current_file.current, ex);
                    }
                    else
                    {
                        utility?.log.Add("Errore durante il download del file", ex);
                    }

                    if ((download_function_completed != null) && !notificato)
                    {
                        download_function_completed(sender, new DownloadCompletedEventArgs(true, e.UserState, ex, current_file.local_filename, transfer_queue.Count == 0, current_file.current));
                    }
                }
            }

            // Runs after every path through the try except the early return, freeing the queue for
            // the next item.
            IsBusy = false;
            current_file = new TransferFile();
            ProcessQueue();
        }

        /// <summary>
        /// Pumps messages, then passes the upload figures on, labelled with current_file.
        /// </summary>
        private void Upload_ProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            Application.DoEvents();

            if (upload_function_progress != null)
            {
                upload_function_progress(sender, new UploadProgressEventArgs(e.ProgressPercentage, e.UserState, current_file.local_filename, current_file.current, e.BytesSent, e.TotalBytesToSend));
            }
        }

        /// <summary>
        /// Passes the WebClient's Cancelled and Error to the handler unchanged. An exception thrown
        /// by the handler is logged, not rethrown, so the reset and the next ProcessQueue call
        /// still run.
        /// </summary>
        private void Upload_Completed(object sender, AsyncCompletedEventArgs e)
        {
            Application.DoEvents();

            try
            {
                if (upload_function_completed != null)
                {
                    upload_function_completed(sender, new UploadCompletedEventArgs(e.Cancelled, e.UserState, e.Error, current_file.local_filename, transfer_queue.Count == 0, current_file.current));
                }
            }
            catch (System.Exception ex)
            {
                if ((current_file.local_filename != null) && (current_file.local_filename != ""))
                {
                    if (current_file.local_filename != null)
                    {
                        utility?.log.Add("Errore durante la scrittura del file " + current_file.local_filename, ex);
                    }
                    else
                    {
                        utility?.log.Add("Errore durante la scrittura del file", ex);
                    }
                }
            }

            // Same reset and restart as at the end of Download_Completed.
            IsBusy = false;
            current_file = new TransferFile();
            ProcessQueue();
        }

        /// <summary>
        /// Starts the next transfer only when IsBusy is clear, the queue is not empty and
        /// current_file is idle. It does nothing otherwise, so calling it often is harmless.
        /// </summary>
        public void ProcessQueue()
        {
            Application.DoEvents();

            if ((IsBusy == true) || (transfer_queue.Count == 0))
            {
                return;
            }

            // A null remote_url means current_file is a default instance, as left by the
            // constructor or by a completion handler.
            if (current_file.remote_url == null)
            {
                Application.DoEvents();
                lock (in_progress_semaforo)
                {
                    Application.DoEvents();
                    current_file = transfer_queue.Dequeue();            
                }
                Application.DoEvents();

                // Any direction other than FILE_DOWNLOAD is treated as an upload.
                if (current_file.direction == TransferFile.DIRECTION.FILE_DOWNLOAD)
                {
                    if (download_function_started != null)
                    {
                        download_function_started(null, new DownloadStartedEventArgs(current_file.local_filename, current_file.current));
                    }

                    // IsBusy is set before the async start, so a ProcessQueue call made while the
                    // transfer runs returns early.
                    IsBusy = true;
                    // Downloads are written to the local name plus ".tmp". Download_Completed
                    // moves that file onto the real name only on success, so a failed or cancelled
                    // download never replaces an existing file.
                    // A call that throws, e.g. on a malformed URL, must not leave the queue busy.
                    try { webClient_file.DownloadFileAsync(new Uri(current_file.remote_url), current_file.local_filename + ".tmp"); }
                    catch { IsBusy = false; current_file = new TransferFile(); throw; }
                }
                else
                {
                    if (upload_function_started != null)
                    {
                        upload_function_started(null, new UploadStartedEventArgs(current_file.local_filename, current_file.current));
                    }

                    IsBusy = true;
                    // An upload sends local_filename directly, with no temporary file, and it
                    // resets on a throwing start the same way a download does.
                    try { webClient_file.UploadFileAsync(new Uri(current_file.remote_url), current_file.local_filename); }
                    catch { IsBusy = false; current_file = new TransferFile(); throw; }
                }
            }
        }

        /// <summary>
        /// Moves every item of the given queue into transfer_queue in order, emptying the caller's
        /// queue. It does not call ProcessQueue, so the items wait for a completion handler,
        /// WaitForDownload or another call. Each item takes at least 50 ms because of the sleep
        /// inside the lock.
        /// </summary>
        public void Enqueue(Queue<TransferFile> queue)
        {
            while (queue.Count > 0)
            {
                lock (in_progress_semaforo)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                    Application.DoEvents();
                    transfer_queue.Enqueue(queue.Dequeue());
                }
            }
        }

        /// <summary>
        /// Synchronously POSTs filename as multipart/form-data with two parts, a "type" field and
        /// the file content, then reads the response body into memory and discards it.
        /// </summary>
        public void upload_file_videosnaps_form(string web_site, string filename)
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create("https://uploads.example/upload.php");
            httpWebRequest.Method = "POST";

            var boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x", System.Globalization.NumberFormatInfo.InvariantInfo);
            httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
            boundary = "--" + boundary;

            using (var requestStream = httpWebRequest.GetRequestStream())
            {
                byte[] data;

                // First part: the "type" form field with a fixed text value.
                data = System.Text.Encoding.ASCII.GetBytes(boundary + Environment.NewLine);
                requestStream.Write(data, 0, data.Length);

                data = System.Text.Encoding.ASCII.GetBytes(string.Format("Content-Disposition: form-data; name=\"{0}\"{1}{1}", "type", Environment.NewLine));
                requestStream.Write(data, 0, data.Length);

                data = System.Text.Encoding.UTF8.GetBytes("upload_videosnaps" + Environment.NewLine);
                requestStream.Write(data, 0, data.Length);

                // The using declaration keeps the file open until the end of the request-stream
                // block.
                using var fileStream = File.Open(filename, FileMode.Open);

                data = System.Text.Encoding.ASCII.GetBytes(boundary + Environment.NewLine);
                requestStream.Write(data, 0, data.Length);

                // The part's name is the stream's Name, which is its path, while filename is only
                // the file name without its directory.
                data = System.Text.Encoding.UTF8.GetBytes(string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"{2}", fileStream.Name, Path.GetFileName(filename), Environment.NewLine));
                requestStream.Write(data, 0, data.Length);

                data = System.Text.Encoding.ASCII.GetBytes(string.Format("Content-Type: {0}{1}{1}", "application/octet-stream", Environment.NewLine));
                requestStream.Write(data, 0, data.Length);

                // The file bytes are copied raw after a blank line that ends the part headers.
                fileStream.CopyTo(requestStream);
                fileStream.Close();

                // A line break ends the file part, and the closing delimiter carries the trailing
                // "--" that marks the end of the body.
                data = System.Text.Encoding.ASCII.GetBytes(Environment.NewLine);
                requestStream.Write(data, 0, data.Length);

                var boundaryBuffer = System.Text.Encoding.ASCII.GetBytes(boundary + "--");
                requestStream.Write(boundaryBuffer, 0, boundaryBuffer.Length);
            }

            // GetResponse sends the request and waits for the reply. It throws a WebException on
            // an error status, so a failed upload reaches the caller as an exception rather than a
            // return value.
            using (var webResponse = httpWebRequest.GetResponse())
            using (var responseStream = webResponse.GetResponseStream())
            using (var memoryStream = new MemoryStream())
            {
                responseStream.CopyTo(memoryStream);
            }
        }
    }
}
