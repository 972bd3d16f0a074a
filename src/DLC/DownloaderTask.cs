/*
 * Wraps one Unity WWW request from a source URL to a destination file, driven by repeated Update
 * calls after Start. Each Update either reports progress or, once the request is done or has
 * failed, writes the bytes to disk on success. It then raises taskFinished followed by
 * taskFinishedSucsess. Parameters carry caller data, such as the alias that ContentLoader reads
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DLC {
    public class DownloaderTask {
        private int _currentAttempt;
        private string _from;
        private string _to;
        private WWW _www;
        public bool Stopped;
        private Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public DownloaderTask(string from, string to) {
            this._from = from;
            this._to = to;
        }

        public int CurrentAttempt {
            get { return _currentAttempt; }
        }

        public string From {
            get { return _from; }
        }

        public string To {
            get { return _to; }
        }

        public Dictionary<string, object> Parameters {
            get { return _parameters; }
        }

        public WWW Request {
            get { return this._www; }
        }

        public bool Started {
            get {
                return !(_www == null);
            }
        }

        public bool Completed {
            get { return Started && _www.isDone && _www.progress == 1; }
        }

        public bool Failed {
            // Reads _www without a Started check, so it is meant only for a started task, as
            // Update uses it.
            get { return !String.IsNullOrEmpty(_www.error) || Stopped; }
        }

        public bool IsSuccesfull {
            get { return Completed && String.IsNullOrEmpty(_www.error); }
        }

        public event Action<DownloaderTask> taskFinishedSucsess;
        private void OnTaskFinishedSucsess() {
            if (taskFinishedSucsess == null) return;
            // Raised on success, or after a failure once the attempt count exceeds
            // MAX_ATTEMPTS_TO_LOAD; if that limit were 3, a failure would reach this event only on
            // the fourth attempt.
            if (IsSuccesfull || _currentAttempt > Downloader.MonoDownloader.MAX_ATTEMPTS_TO_LOAD) 
                taskFinishedSucsess(this);
        }

        public event Action<DownloaderTask> taskFinished;
        private void OnTaskFinished() {
            // The file is written before handlers run, so a handler can test File.Exists on To to
            // tell success from failure.
            if (IsSuccesfull) SaveTask();
            if (taskFinished == null) return;
            taskFinished(this);
        }

        public event Action<float> OnTaskProgressChanged;
        private void OnProgressChanged(float value) {
            if (OnTaskProgressChanged != null) OnTaskProgressChanged(value);
        }

        public DownloaderTask SetParameter(string key, object value) {
            if (!_parameters.ContainsKey(key))
                _parameters.Add(key, value);
            else _parameters[key] = value;
            return this;
        }

        public void SetParameters(Dictionary<string, object> parameters) {
            foreach (string key in parameters.Keys) {
                this.SetParameter(key, parameters[key]);
            }
        }

        public void Start() {
            _currentAttempt++;
            // Each Start creates a new request and counts an attempt; the previous request is
            // disposed first.
            if (Started) _www.Dispose();
            _www = new WWW(this._from);
        }

        public void Update() {
        
            if (Started) {
                if (Completed || Failed) {
                    OnTaskFinished();
                    OnTaskFinishedSucsess();
                }
                else {
                    OnProgressChanged(this._www.progress);
                }
            }
        }

        public void StopTask() {
            // Setting Stopped makes Failed true, and clearing the events means no handler hears
            // about the stopped task.
            Stopped = true;
            if(Started)
                _www.Dispose();
            taskFinished = null;
            taskFinishedSucsess = null;
            OnTaskProgressChanged = null;
        }

        private void SaveTask() {
            // An empty body is not written, so no zero-length file appears at To; the no-backup
            // flag is set on every file that is written.
            if (Completed && _www.bytesDownloaded > 0 && String.IsNullOrEmpty(_www.error)) {
                File.WriteAllBytes(_to, _www.bytes);
                FileUtils.SetNoBackupFlag(_to);
            }
        }
    }
}
