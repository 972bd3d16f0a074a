/*
 * Keeps one music player alive across scenes, with a music AudioSource and a second source for
 * sound effects, and plays a playlist of tracks kept sorted by id. Start builds the playlist from
 * Content.Tracks: files already on disk at least TrackLength bytes long are added at once, shorter
 * ones are downloaded and added when the download succeeds, and a bundled default track is added
 * when the list is empty or CurrentSong is out of range. Playlist playback goes through
 * PlayCurrentSong, whose coroutine reads the file, checks its size and swaps in the decoded clip.
 * Update then moves on to the next loaded track when a clip ends. Volumes and on/off flags persist
 * through SettingsManager, and setting them updates the matching source.
 */
using DLC;
using DLC.Downloader;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer: MonoBehaviour
{
    private enum PLAYER_DIRECTION
    {
        LEFT,
        RIGHT
    }
    /// <summary>
    /// Set by the first Awake; the static sound setters and PlayPiecePutToFieldSound reach the
    /// effects source through it.
    /// </summary>
    public static MusicPlayer Instance;
    public string PathFolderMusic;
    /// <summary>
    /// Static so it outlives any one instance; Awake calls InitialiZeSource only while it is still
    /// null.
    /// </summary>
    public static AudioSource Source;
    public static int VolumeModsCount = 10;
    [SerializeField]
    private AudioClip[] pieceMergeSounds;
    private AudioSource SoundsSource;
    /// <summary>
    /// Index into _adultPlayer of the current track, shared by all instances; AddTrackToPlayer
    /// re-points it after each sort.
    /// </summary>
    private static int _currentAdultSong;
    private int _countSong;
    /// <summary>
    /// Keeps Update from calling Next on every frame while the next clip loads; it is cleared only
    /// when a clip actually starts in _loadLocal.
    /// </summary>
    private bool isCalledNext;
    /// <summary>
    /// Mirrors OnApplicationPause so Update does not advance the playlist while the app is paused.
    /// </summary>
    private bool pausedState;
    private List<SoundTrackInfo> _adultPlayer;
    private static Comparison<SoundTrackInfo> idComparison;
    private const string defaultAdultSong = "3-compressed.mp3";
    private AudioClip[] puzzleCollision;
    private AudioClip track;
    [HideInInspector]
    public bool NeedUpdateMusic;
    private string pathPictureWin = string.Empty;
    private MusicPlayer.PLAYER_DIRECTION direction;
    private bool needChangeSong;
    /// <summary>
    /// Set on the first Play; until then Update never advances on its own.
    /// </summary>
    private bool initialize;
    public static int CurrentSong
    {
        get
        {
            return MusicPlayer._currentAdultSong;
        }
        set
        {
            MusicPlayer._currentAdultSong = value;
        }
    }

    public static float MusicVolume
    {
        get
        {
            // Writes the 0.8 default on first read so the stored key and the returned value agree
            // from then on.
            if (!SettingsManager.HasKey(SettingsManager.MusicVolume))
            {
                SettingsManager.SetFloat(SettingsManager.MusicVolume, 0.8f);
            }
            return SettingsManager.GetFloat(SettingsManager.MusicVolume);
        }
        set
        {
            SettingsManager.SetFloat(SettingsManager.MusicVolume, value);
            MusicPlayer.Source.volume = value;
            // Setting the volume also drives the enabled flag, whose setter mutes the source:
            // MusicVolume = 0 gives isMusicEnabled false and Source.mute true, and any positive
            // value unmutes it.
            MusicPlayer.isMusicEnabled = (value > 0f);
        }
    }

    public static float SoundVolume
    {
        get
        {
            if (!SettingsManager.HasKey(SettingsManager.SoundVolume))
            {
                SettingsManager.SetFloat(SettingsManager.SoundVolume, 0.8f);
            }
            return SettingsManager.GetFloat(SettingsManager.SoundVolume);
        }
        set
        {
            SettingsManager.SetFloat(SettingsManager.SoundVolume, value);
            // Same scheme as MusicVolume, applied to the effects source through Instance.
            MusicPlayer.Instance.SoundsSource.volume = value;
            MusicPlayer.isSoundEnabled = (value > 0f);
        }
    }

    public static bool isMusicEnabled
    {
        get
        {
            // A missing key counts as enabled.
            return !SettingsManager.HasKey(SettingsManager.isMusicEnabled) || SettingsManager.GetBoolean(SettingsManager.isMusicEnabled);
        }
        set
        {
            SettingsManager.SetBoolean(SettingsManager.isMusicEnabled, value);
            MusicPlayer.Source.mute = !value;
        }
    }

    public static bool isSoundEnabled
    {
        get
        {
            return !SettingsManager.HasKey(SettingsManager.isSoundEnabled) || SettingsManager.GetBoolean(SettingsManager.isSoundEnabled);
        }
        set
        {
            SettingsManager.SetBoolean(SettingsManager.isSoundEnabled, value);
            MusicPlayer.Instance.SoundsSource.mute = !value;
        }
    }

    private void Awake()
    {
        // A second player removes itself at once, so only the first one keeps playing across scene
        // loads.
        if (MusicPlayer.Instance != null && MusicPlayer.Instance != this) {
            UnityEngine.Object.DestroyImmediate(base.gameObject);
        }
        else {
            UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
            MusicPlayer.Instance = this;
            // Source is static, so one that already exists is not set up again.
            if (MusicPlayer.Source == null) {
                this.InitialiZeSource();
            }
        }
    }
    private void Start()
    {
        this.direction = MusicPlayer.PLAYER_DIRECTION.RIGHT;
        // The list is created here, after Awake, and the calls below must keep this order: tracks
        // already on disk are added first, then PlayDefaultMusic adds the default only if nothing
        // usable is there.
        this._adultPlayer = new List<SoundTrackInfo>();
        this.NeedUpdateMusic = false;
        this.LoadMusic();
        this.PlayDefaultMusic();
    }

    public void PlaySound()
    {
        if (!AudioListener.pause) {
            // Picks a random clip from puzzleCollision, and plays nothing while the listener is
            // paused by Mute.
            this.SoundsSource.PlayOneShot(this.puzzleCollision[UnityEngine.Random.Range(0, this.puzzleCollision.Length)]);
        }
    }

    public static void PlayPiecePutToFieldSound()
    {
        if (MusicPlayer.isSoundEnabled) {
            MusicPlayer.Instance.SoundsSource.PlayOneShot(MusicPlayer.Instance.pieceMergeSounds[UnityEngine.Random.Range(0, MusicPlayer.Instance.pieceMergeSounds.Length)]);
        }
    }

    private void PlayDefaultMusic()
    {
        // Example: no tracks on disk gives Count 0, so the bundled default is added and
        // CurrentSong 0 plays it. When CurrentSong was past the end and tracks exist, CurrentSong
        // 0 then points at the lowest-id track after sorting, which is the default only if no
        // lower id exists.
        if (this._adultPlayer.Count <= 0 || MusicPlayer.CurrentSong >= this._adultPlayer.Count) {
            this._countSong = 1;
            MusicPlayer.CurrentSong = 0;
            this.InitDefaultTracks();
            this.PlayCurrentSong();
        }
        else {
            this.PlayCurrentSong();
        }
    }
    private void InitDefaultTracks()
    {
        SoundTrackInfo soundTrackInfo = new SoundTrackInfo();
        soundTrackInfo.Filename = MusicPlayer.defaultAdultSong;
        // Downloaded tracks take their ids from their Content.Tracks keys, so this id fixes where
        // the default sorts among them.
        soundTrackInfo.id = 3;
        // Makes isTrackLoaded true without any size check against TrackLength.
        soundTrackInfo.isTrackDefault = true;
        soundTrackInfo.LocalStoragePath = FileUtils.CombinePath(Application.streamingAssetsPath, soundTrackInfo.Filename);
        this.AddTrackToPlayer(soundTrackInfo);
    }
    private void Update()
    {
        // Advances only when a clip exists but has stopped on its own: the app is not paused, Mute
        // is off, the source is not looping, and Play has run at least once.
        if (!(MusicPlayer.Source.clip == null) && !this.pausedState && !MusicPlayer.Source.isPlaying && this.initialize && !AudioListener.pause && !MusicPlayer.Source.loop && !this.isCalledNext) {
            this.isCalledNext = true;
            this.Next();
        }
    }
    private void OnApplicationPause(bool pauseStatus)
    {
        this.pausedState = pauseStatus;
    }
    private void PlayCurrentSong()
    {
        // Stopping other coroutines cancels any load still in progress, so a slower earlier load
        // cannot replace the clip chosen now.
        base.StopAllCoroutines();
        base.StartCoroutine(this._loadLocal(MusicPlayer.CurrentSong, true));
    }

    public void Play(AudioClip track)
    {
        this.initialize = true;
        MusicPlayer.Source.clip = track;
        MusicPlayer.Source.Play();
    }

    public void Next()
    {
        this.direction = MusicPlayer.PLAYER_DIRECTION.RIGHT;
        this.PlayPreviousOrNextTrack();
    }
    private void PlayPreviousOrNextTrack()
    {
        // getNextPlayerPosition returns a loaded index or falls back to the current one, so the
        // current track is replayed only if it is itself loaded, and otherwise nothing changes.
        int nextPlayerPosition = this.getNextPlayerPosition();
        if (this._adultPlayer[nextPlayerPosition].isTrackLoaded) {
            MusicPlayer.CurrentSong = nextPlayerPosition;
            this.PlayCurrentSong();
        }
    }
    /// <summary>
    /// Searches circularly from the current index in the chosen direction for a track whose file is
    /// complete. Example moving right with 4 tracks, current 2 and only track 0 loaded: 3 fails,
    /// the wrap scan checks 0 and returns it. If no track qualifies, the current index comes back.
    /// </summary>
    private int getNextPlayerPosition()
    {
        int count = this._adultPlayer.Count;
        int currentSong = MusicPlayer.CurrentSong;
        int position = currentSong;
        int result;
        // With one track or none, no search is made.
        if (this._adultPlayer.Count > 1) {
            if (this.direction == MusicPlayer.PLAYER_DIRECTION.RIGHT) {
                for (position = currentSong + 1; position < count; position++) {
                    if (this._adultPlayer[position].isTrackLoaded) {
                        result = position;
                        return result;
                    }
                }
                for (int i = 0; i <= currentSong; i++) {
                    if (this._adultPlayer[i].isTrackLoaded) {
                        result = i;
                        return result;
                    }
                }
                result = currentSong;
            }
            else {
                for (position = currentSong - 1; position >= 0; position--) {
                    if (this._adultPlayer[position].isTrackLoaded) {
                        result = position;
                        return result;
                    }
                }
                // The wrap scan runs from the end down to the current index, so it can return the
                // current track itself.
                for (int i = this._adultPlayer.Count - 1; i >= currentSong; i--) {
                    if (this._adultPlayer[i].isTrackLoaded) {
                        result = i;
                        return result;
                    }
                }
                result = currentSong;
            }
        }
        else {
            result = currentSong;
        }
        return result;
    }

    public void Prev()
    {
        this.direction = MusicPlayer.PLAYER_DIRECTION.LEFT;
        this.PlayPreviousOrNextTrack();
    }

    public void Mute()
    {
        // Toggles the global listener pause rather than muting a source; PlaySound and Update both
        // check it, so the playlist does not advance while it is set.
        AudioListener.pause = !AudioListener.pause;
    }

    public void Loop()
    {
        // While looping, the clip never stops, so Update never advances.
        MusicPlayer.Source.loop = !MusicPlayer.Source.loop;
    }

    private void AddTrackToPlayer(SoundTrackInfo trackInfo)
    {
        // A track with the same Filename replaces the entry in place. A new one is added in id
        // order, and CurrentSong follows the track it pointed at.
        if (this._adultPlayer.Exists((SoundTrackInfo item) => item.Filename == trackInfo.Filename)) {
            int index = this._adultPlayer.FindIndex((SoundTrackInfo item) => item.Filename == trackInfo.Filename);
            this._adultPlayer[index] = trackInfo;
        }
        else {
            // Example: ids [1, 4] with CurrentSong 1 (id 4); adding id 3 sorts to [1, 3, 4] and
            // CurrentSong becomes 2. When CurrentSong is out of range there is nothing to follow,
            // and it is left as it is.
            SoundTrackInfo current = MusicPlayer.CurrentSong < this._adultPlayer.Count ? this._adultPlayer[MusicPlayer.CurrentSong] : null;
            this._adultPlayer.Add(trackInfo);
            this.SortPlayerList();
            if (current != null) MusicPlayer.CurrentSong = this._adultPlayer.IndexOf(current);
        }
    }

    private void SortPlayerList()
    {
        if (MusicPlayer.idComparison == null) {
            // The comparison is built once, cached in a static field and reused on every sort.
            MusicPlayer.idComparison = (SoundTrackInfo x, SoundTrackInfo y) => x.id.CompareTo(y.id);
        }
        this._adultPlayer.Sort(MusicPlayer.idComparison);
    }

    public void InitialiZeSource()
    {
        // Music uses the AudioSource already on the object, and effects get a second source added
        // here, so the two volumes and mute flags stay separate.
        MusicPlayer.Source = base.GetComponent<AudioSource>();
        MusicPlayer.Source.volume = MusicPlayer.MusicVolume;
        MusicPlayer.Source.mute = !MusicPlayer.isMusicEnabled;
        this.SoundsSource = base.gameObject.AddComponent<AudioSource>();
        this.SoundsSource.volume = MusicPlayer.SoundVolume;
        this.SoundsSource.mute = !MusicPlayer.isSoundEnabled;
        D.Log(this.pathPictureWin);
        this.puzzleCollision = Resources.LoadAll<AudioClip>(this.pathPictureWin);
    }

    public void LoadMusic()
    {
        // _load looks up the keys "1" to "N", so tracks are found only under consecutive numeric
        // keys starting at 1, and a missing key is skipped.
        this._countSong = Content.Tracks.Count;
        if (this._countSong > 0) {
            this.NeedUpdateMusic = false;
            for (int i = 0; i < this._countSong; i++) {
                this._load(i + 1);
            }
        }
        else {
            this.NeedUpdateMusic = true;
        }
    }

    /// <summary>
    /// Reads the track at index from disk and decodes it; needToPlay chooses whether the clip
    /// starts. Only the most recent clip is kept, in track.
    /// </summary>
    private IEnumerator _loadLocal(int index, bool needToPlay)
    {
        if (this._adultPlayer[index] != null) {
            SoundTrackInfo _trackInfo = this._adultPlayer[index];
            string path = _trackInfo.LocalStoragePath;
            if (!path.Contains("jar")) {
                path = "file:///" + path;
            }
            using (WWW www = new WWW(path)) {
                // Polls until the read completes; the using block disposes the request afterwards.
                while (!www.isDone) {
                    yield return www;
                }
                Debug.Log(string.Concat(new object[]
                {
                "_trackInfo: ",
                _trackInfo.LocalStoragePath,
                "\nstring.IsNullOrEmpty(www.error): ",
                string.IsNullOrEmpty(www.error),
                "\nwww.bytesDownloaded > 0: ",
                www.bytesDownloaded > 0,
                "\n_trackInfo.isTrackDefault: ",
                _trackInfo.isTrackDefault,
                "\nwww.bytesDownloaded: ",
                www.bytesDownloaded,
                "\nFileUtils.GetLocalFileSize(_trackInfo.LocalStoragePath)): ",
                FileUtils.GetLocalFileSize(_trackInfo.LocalStoragePath)
                }));
                // The read is accepted only if it succeeded and returned bytes, and either the
                // track is the default or the byte count equals the file size on disk. Example: a
                // file where fewer bytes came back than the file holds is rejected, and the player
                // moves on.
                if (string.IsNullOrEmpty(www.error) && www.bytesDownloaded > 0 && (_trackInfo.isTrackDefault || www.bytesDownloaded == FileUtils.GetLocalFileSize(_trackInfo.LocalStoragePath))) {
                    if (MusicPlayer.Source.isPlaying) {
                        MusicPlayer.Source.Stop();
                    }
                    try {
                        if (track != null) {
                            // The previous clip is destroyed before it is replaced, so decoded
                            // clips do not pile up in memory.
                            UnityEngine.Object.DestroyImmediate(track);
                        }
                        // The arguments ask for a clip that is not 3D and that streams.
                        track = www.GetAudioClip(false, true);
                        if (needToPlay) {
                            Play(track);
                            // Cleared only after Play, so Update can advance again once this clip
                            // ends.
                            isCalledNext = false;
                            SaveCurrentSong();
                        }
                    }
                    catch (Exception ex) {
                        Debug.Log("private IEnumerator _loadLocal (int index, bool needToPlay) " + index + " " + needToPlay + " " + ex);
                        // On a failed decode, or a failed or incomplete read below, the player
                        // moves to the adjacent loaded track in the current direction, if that is
                        // another track.
                        if (getNextPlayerPosition() != index) PlayPreviousOrNextTrack();
                        yield break;
                    }
                    yield break;
                }
                if (this.getNextPlayerPosition() != index) this.PlayPreviousOrNextTrack();
            }
        }
    }
    private void SaveCurrentSong()
    {
        // Stores the index of the track that has just started.
        SettingsManager.SetInt(SettingsManager.CurrentSong, MusicPlayer.CurrentSong);
    }
    private void _load(int index)
    {
        if (Content.Tracks.ContainsKey(index.ToString())) {
            Soundtrack soundtrack = Content.Tracks[index.ToString()];
            string pathSound = URLManager.GetPathSound(soundtrack.TrackUrl, soundtrack.FileName);
            string localPath = FileUtils.CombinePath(Application.persistentDataPath, new string[]
            {
            soundtrack.FileName
            });

            long localFileSize = FileUtils.GetLocalFileSize(localPath);
            // A local file shorter than the catalogue length is fetched again, and the track joins
            // the playlist only when OnDownloadCompleted sees success. A file at or above that
            // length is added at once, though isTrackLoaded holds only when the sizes are equal.
            if (localFileSize < soundtrack.TrackLength) {
                Analytics.MonoSingleton<MonoDownloader>.Instance.StartDownload(pathSound, localPath, this.OnDownloadCompleted);
            }
            else {
                this._AddTrackToList(soundtrack, index);
            }
        }
    }
    private void _AddTrackToList(Soundtrack track, int index)
    {
        SoundTrackInfo soundTrackInfo = new SoundTrackInfo();
        string localPath = FileUtils.CombinePath(Application.persistentDataPath, new string[]
            {
            track.FileName
            });
        soundTrackInfo.id = index;
        soundTrackInfo.TrackLength = track.TrackLength;
        soundTrackInfo.Filename = track.FileName;
        soundTrackInfo.LocalStoragePath = FileUtils.CombinePath(localPath);
        this.AddTrackToPlayer(soundTrackInfo);
    }
    private void OnDownloadCompleted(DownloaderTask task)
    {
        // A failed download adds nothing, so the track stays out of the playlist.
        if (task.IsSuccesfull) {
            int index = -1;
            Soundtrack track = new Soundtrack();
            foreach (KeyValuePair<string, Soundtrack> current in Content.Tracks) {
                // The track is the one whose local path, as _load builds it, is the destination.
                if (task.To == FileUtils.CombinePath(Application.persistentDataPath, current.Value.FileName)) {
                    // The dictionary key becomes the track id, the same number _load would have
                    // passed.
                    index = int.Parse(current.Key);
                    track = current.Value;
                    break;
                }
            }
            this._AddTrackToList(track, index);
        }
    }
}
/// <summary>
/// One playlist entry: id sets the sort order, and LocalStoragePath is the file _loadLocal reads.
/// </summary>
public class SoundTrackInfo
{
    public int id;
    public string Filename;
    public long TrackLength;
    public string LocalStoragePath;
    public bool isTrackDefault;
    public bool isTrackLoaded
    {
        get
        {
            // A downloaded track counts as loaded only when its file on disk is exactly
            // TrackLength bytes, while the default track always counts.
            return this.isTrackDefault || this.TrackLength == FileUtils.GetLocalFileSize(this.LocalStoragePath);
        }
    }

    public SoundTrackInfo()
    {
        this.id = 0;
        this.Filename = string.Empty;
        this.LocalStoragePath = string.Empty;
    }
}
