/*
 * Loads textures for UITexture targets through a singleton MonoBehaviour that is created when
 * first needed. Requests are keyed by path and queued in _scheduled. Update starts at most one per
 * frame while fewer than PoolSize are active. Each LocalTextureRequest turns its path into a URL,
 * a local file or a server download, then runs a WWW coroutine. It gives the texture to every
 * merged target and notifies the callers. Server downloads are saved locally so later requests
 * read the file instead. A failed load goes back into the queue until Retries passes
 * MaxAttemptsToLoad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace TextureLoader {
    public class LocalTextureLoader : MonoBehaviour {
        private const int PoolSize = 30;
        /// <summary>
        /// Retries goes up by one on each failure, and the request is re-queued while Retries is
        /// 1000 or less. That allows at most 1001 attempts in total.
        /// </summary>
        private const int MaxAttemptsToLoad = 1000;
        private static LocalTextureLoader _instance;
        /// <summary>
        /// Set by OnDestroy so Instance knows to build a fresh loader, with empty queues, on its
        /// next access.
        /// </summary>
        private static bool _isDestroyed;
        private readonly Dictionary<string, LocalTextureRequest> _scheduled = new Dictionary<string, LocalTextureRequest>();
        private readonly Dictionary<string, LocalTextureRequest> _active = new Dictionary<string, LocalTextureRequest>();


        private static LocalTextureLoader Instance {
            get  {
                if (_instance == null || _isDestroyed) {
                    GameObject go = new GameObject("LocalTextureLoader");
                    _instance = go.AddComponent<LocalTextureLoader>();
                    _isDestroyed = false;
                }
                return _instance;
            }
        }

        private void OnDestroy() {
            _instance = null;
            _isDestroyed = true;
            StopAllCoroutines();
        }

        /// <summary>
        /// Which scheduled entry First returns is not specified by Dictionary, so the start order
        /// is not guaranteed to follow request order.
        /// </summary>
        private void Update() {
            if (_scheduled.Count > 0 && _active.Count < PoolSize) {
                StartTask(_scheduled.First().Value);
            }
        }

        public static void RequestTexture(ITextureRequested author, string path, UITexture victim) {
            Instance.MakeRequest(path, author, victim);
        }

        /// <summary>
        /// A repeated path joins the existing request, whether it is waiting or already loading.
        /// Each path therefore has only one load, and every target added before it finishes still
        /// receives the texture.
        /// </summary>
        private void MakeRequest(string path, ITextureRequested caller, UITexture texture) {
            if (_scheduled.ContainsKey(path)) {
                _scheduled[path].Merge(caller, texture);
            } else if (_active.ContainsKey(path)) {
                _active[path].Merge(caller, texture);
            } else {
                _scheduled.Add(path, new LocalTextureRequest(caller, path, texture));
            }
        }

        public void StartTask(LocalTextureRequest request) {
            _scheduled.Remove(request.Path);
            // StartCoroutine runs LoadTexture only up to its first yield. onComplete fires after
            // the download, so the entry is always in _active before OnComplete removes it.
            StartCoroutine(request.LoadTexture(OnComplete));
            _active.Add(request.Path, request);
        }

        private void OnComplete(LocalTextureRequest request, bool success) {
            _active.Remove(request.Path);
            if (!success) {
                request.Retries++;
                if (request.Retries <= MaxAttemptsToLoad) {
                    // The same request object is re-queued, so its merged targets, callers and
                    // Retries count are kept.
                    _scheduled.Add(request.Path, request);
                }
            }
        }
    }

    public class LocalTextureRequest {
        private string _prefixedPath = string.Empty;
        /// <summary>
        /// Set only when PrefixedPath falls back to the server. Save checks it so that local files
        /// are never rewritten.
        /// </summary>
        private bool _needSaveTexture;
        private readonly List<UITexture> _textures;
        private readonly List<ITextureRequested> _callers;
        private readonly string _path;
        public int Retries;

        public LocalTextureRequest(ITextureRequested caller, string path, UITexture texture) {
            _callers = new List<ITextureRequested> {caller};
            _textures = new List<UITexture> {texture};
            _path = path;
        }

        public string Path {
            get {return _path;}
        }

        private string LocalPath {
            get {return FileUtils.CombinePath(DLC.Location.Local, _path);}
        }

        private string PrefixedPath {
            get {
                if (string.IsNullOrEmpty(_prefixedPath)) {
                    if (FileUtils.IsURL(_path)) {
                        _prefixedPath = _path;
                    } else if (_path.Contains(DLC.Location.Local)) {
                        _prefixedPath = CombineFilePath();
                    } else {
                        string localPath = FileUtils.CombinePath(DLC.Location.Local, _path);
                        if (File.Exists(localPath)) {
                            _prefixedPath = "file://" + localPath;
                        } else {
                            _needSaveTexture = true;
                            _prefixedPath = DLC.URLManager.ServerPath(_path);
                        }
                    }
                }
                return _prefixedPath;
            }
        }

        /// <summary>
        /// Writes the downloaded bytes under the local root at the request's relative path,
        /// creating the folder first so WriteAllBytes does not fail.
        /// </summary>
        private void Save(byte[] bytes) {
            if (FileUtils.IsURL(PrefixedPath) && _needSaveTexture) {
                string dirPath = System.IO.Path.GetDirectoryName(LocalPath);
                if(!Directory.Exists(dirPath)) {
                    Directory.CreateDirectory (dirPath);
                }
                File.WriteAllBytes(LocalPath , bytes);
            }
        }

        /// <summary>
        /// Adds the target and the caller only if they are not already in the lists. Repeated
        /// requests therefore do not cause repeated assignments or notifications.
        /// </summary>
        public void Merge(ITextureRequested caller, UITexture texture) {
            if (!_textures.Contains(texture)) {
                _textures.Add(texture);
            }
            if (!_callers.Contains(caller)) {
                _callers.Add(caller);
            }
        }

        private void OnCompleted(WWW www) {
            foreach (var t in _textures) {
                // The exact type check leaves out subclasses of UITexture. Null entries are
                // skipped because a target may be destroyed while loading.
                if (t != null && t.GetType() == typeof(UITexture)) {
                    t.mainTexture = www.textureNonReadable;
                    if (t.panel != null) {
                        t.panel.Refresh();
                    }
                }
            }
            foreach (var c in _callers) {
                if (c != null) {
                    // Each caller gets the full list of targets, including ones added by other
                    // callers.
                    c.TextureLoaded(_textures);
                }
            }
        }

        /// <summary>
        /// On success the textures are assigned and the bytes saved before Dispose releases the
        /// WWW, then success is reported. On an error the WWW is disposed and failure is reported,
        /// so the loader re-queues the request.
        /// </summary>
        public IEnumerator LoadTexture(Action<LocalTextureRequest, bool> onComplete) {
            WWW www = new WWW(PrefixedPath);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error)) {
                OnCompleted(www);
                Save(www.bytes);
                www.Dispose();
                onComplete(this, true);
            }
            else {
                www.Dispose();
                onComplete(this, false);
            }
        }

        private string CombineFilePath() {
            return "file://" + _path;
        }
    }
}
