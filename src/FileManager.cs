/*
 * Manages the game's content files. Awake picks a base URL, then Init builds per-platform,
 * per-version folders under persistentDataPath, seeds Index.txt and starts a sync through
 * CMSUtility.DownloadManager. The readers (GetFileData, GetFileDataBinary, GetTexture,
 * DownloadImageAsset) run as coroutines and hand results to a callback; each uses a downloaded
 * copy when one is available and otherwise falls back to files under streamingAssetsPath. When
 * downloads finish, OnHanldeFileDownloadSuccess moves temporary files into place, records which
 * checkpoint is done and notifies subscribers. Every reader uses the static paths that Init sets,
 * so Init must run before any of them.
 */
using Assets.USecurity;
using GameSparks.Api.Messages;
using GameSparks.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class FileManager : MonoBehaviour
{

    //****** SINGLETON **********
    private static FileManager sInstance;
    /// <summary>
    /// Set in Awake and never cleared, so it is null until the first instance wakes, and it points
    /// to the last instance to wake if there are several.
    /// </summary>
    public static FileManager Instance
    {
        get { return sInstance; }
    }
    //---------------------------

    public static string _SecretKey = "Sample_1234";

    /// <summary>
    /// Chooses which mBaseURL entry Awake uses: true picks index 1 and false picks index 0. It is
    /// read only in Awake, so changing it later does not change _BaseURL.
    /// </summary>
    public bool _ProductionBuild = false;
    private string _LocalPath;

    [SerializeField]
    private SGRuntimePlatform mPlatform = SGRuntimePlatform.Android;

    private string[] mBaseURL = { "https://content.studio.example/staging/",
                                  "https://content.studio.example/production/"};

    /// <summary>
    /// These statics are written by Awake and Init and read by every loader, so they stay null
    /// until Init has run.
    /// </summary>
    public static string _BaseURL;
    public static string _baseBalancingPath;
    public static string _baseAssetPath;
    public static string _IndexFilePath;
    public static string _GameName;
    public static string _GameVersion;

    /// <summary>
    /// Raised at the end of ReplaceOldFiles, after the temporary files have been moved into place.
    /// </summary>
    public static UnityAction OnSyncCompleted;

    public delegate void EventTypeFileStatus(CMSUtility.FileDownloadCheckPoint aCheckPoint);
    public EventTypeFileStatus HandleFileDownloadSuccess;

    public enum SGRuntimePlatform
    {
        Android = 0,
        iOS = 1,
    }

    public delegate void readSuccessFull();

    /// <summary>
    /// Completion flags for each checkpoint, read by GetDownloadStatus and written by
    /// SetDownloadStatus.
    /// </summary>
    private bool mIsLaunchFileDownloaded;
    private bool mIsPetDataFileDownloaded;

    /// <summary>
    /// While true, GetFileData and GetFileDataBinary skip downloaded copies and read the bundled
    /// ones. GetTexture does not check this flag.
    /// </summary>
    public bool _Offline = true;

    public string _VersionString = "1.0.1";

    /// <summary>
    /// Cache of textures keyed by asset name, filled by DownloadImageAsset; nothing in this class
    /// removes entries.
    /// </summary>
    public Dictionary<string, Texture> _LoadedTexures = new Dictionary<string, Texture>();

    /// <summary>
    /// Order matters here: the instance and _BaseURL must be set before InitFileManager, because
    /// Init calls FileManager.Instance and reads _BaseURL.
    /// </summary>
    private void Awake()
    {
        sInstance = this;
        DontDestroyOnLoad(this);

        _BaseURL = mBaseURL[_ProductionBuild ? 1 : 0];

        InitFileManager();
    }

    public void InitFileManager()
    {
        mIsLaunchFileDownloaded = false;
        // Uses the serialized mPlatform and does not detect the runtime platform.
        StartCoroutine(Init(_VersionString, "GamePlug&PlayModules", mPlatform));
    }


    //Use for reading the files
    private static void ReadString()
    {

        string path = "";

        StreamReader reader = new StreamReader(path);
        Debug.Log(reader.ReadToEnd());
        reader.Close();

    }


    /// <summary>
    /// Maps Unity's runtime platform to SGRuntimePlatform. Any platform other than Android or
    /// iPhone, such as the editor, falls back to the serialized mPlatform.
    /// </summary>
    void DetectPlatformAndInitializeCMS()
    {
        switch (Application.platform)
        {

            case RuntimePlatform.Android:
                StartCoroutine(Init(_VersionString, "GamePlug&PlayModules", SGRuntimePlatform.Android));
                break;
            case RuntimePlatform.IPhonePlayer:
                StartCoroutine(Init(_VersionString, "GamePlug&PlayModules", SGRuntimePlatform.iOS));
                break;
            default:
                StartCoroutine(Init(_VersionString, "GamePlug&PlayModules", mPlatform));
                break;
        }
    }

    /// <summary>
    /// Builds the local and remote paths from the version and the lowercased platform name. For
    /// example, version 1.0.1 on Android gives
    /// persistentDataPath/CMS/android/ver1.0.1/BalancingFiles/ as the local folder, and
    /// gameName/android/ver1.0.1 as the path relative to _BaseURL.
    /// </summary>
    public IEnumerator Init(string version, string gameName, SGRuntimePlatform platform)
    {
        mPlatform = platform;
        _GameName = gameName;
        _GameVersion = version;

        _IndexFilePath = Application.persistentDataPath + "/CMS/" + platform.ToString().ToLower() + "/ver" + version + @"/Index.txt";

        _LocalPath = gameName + "/" + platform.ToString().ToLower() + "/ver" + version;

        _baseBalancingPath = Application.persistentDataPath + "/CMS/" + platform.ToString().ToLower() + "/ver" + version + @"/BalancingFiles/";
        _baseAssetPath = Application.persistentDataPath + "/CMS/" + platform.ToString().ToLower() + "/ver" + version + @"/Assets/";
        // Both folders must exist before anything writes into them; CreateDirectory also creates
        // the missing CMS and version parent folders.
        CreateLocalDestination(_baseBalancingPath);
        CreateLocalDestination(_baseAssetPath);


        // Runs only when no index exists yet. An empty Index.txt is created, and the bundled
        // Index.txt, read unencrypted through GetFileData, is written over it later when that
        // coroutine's callback fires.
        if (!File.Exists(_IndexFilePath))
        {
            FileStream fs = new FileStream(_IndexFilePath, FileMode.Create,
                                           FileAccess.Write, FileShare.ReadWrite);

            StartCoroutine(FileManager.Instance.GetFileData(string.Empty, "Index.txt", false,
            delegate (string str)
            {
                File.WriteAllText(_IndexFilePath, str);
            }));


            fs.Close();
        }

        // The sync starts every time, whether or not the index already existed. The remote index
        // is fetched from _BaseURL + _LocalPath + /Index.txt.
        StartCoroutine(CMSUtility.DownloadManager.StartSyncFiles(_BaseURL + _LocalPath + "/Index.txt", null));

        yield break;
    }

    public void OnHandleFileSetSuccess()
    {
        CMSUtility.MonoBehaviourSingleton<CMSUtility.DownloadManager>.Instance.StartRequireFilesDownload(CMSUtility.FileDownloadCheckPoint.eGameLaunchCheckPoint);
    }

    /// <summary>
    /// When aShouldReplace is true, the temporary downloads are moved in first. That way handlers
    /// of HandleFileDownloadSuccess see the new files, and GetDownloadStatus already reports true
    /// when they run.
    /// </summary>
    public void OnHanldeFileDownloadSuccess(bool aShouldReplace, CMSUtility.FileDownloadCheckPoint aCheckPoint)
    {
        if (aShouldReplace)
        {
            ReplaceOldFiles();
        }

        SetDownloadStatus(aCheckPoint, true);

        if (HandleFileDownloadSuccess != null) HandleFileDownloadSuccess(aCheckPoint);
    }

    public void RegisterFileEvents(EventTypeFileStatus callBackFunction)
    {
        HandleFileDownloadSuccess += callBackFunction;
    }

    public void UnRegisterFileEvents(EventTypeFileStatus callBackFunction)
    {
        HandleFileDownloadSuccess -= callBackFunction;
    }

    /// <summary>
    /// Any checkpoint other than launch and pet screen reports false.
    /// </summary>
    public bool GetDownloadStatus(CMSUtility.FileDownloadCheckPoint aCheckPoint)
    {
        bool isDownloaded = false;
        switch (aCheckPoint)
        {
            case CMSUtility.FileDownloadCheckPoint.eGameLaunchCheckPoint:
                isDownloaded = mIsLaunchFileDownloaded;
                break;
            case CMSUtility.FileDownloadCheckPoint.ePetScreenCheckPoint:
                isDownloaded = mIsPetDataFileDownloaded;
                break;
        }

        return isDownloaded;
    }

    private void SetDownloadStatus(CMSUtility.FileDownloadCheckPoint aCheckPoint, bool aIsStatus)
    {
        switch (aCheckPoint)
        {
            case CMSUtility.FileDownloadCheckPoint.eGameLaunchCheckPoint:
                mIsLaunchFileDownloaded = aIsStatus;
                break;
            case CMSUtility.FileDownloadCheckPoint.ePetScreenCheckPoint:
                mIsPetDataFileDownloaded = aIsStatus;
                break;
        }
    }

    //Function used for reading the balancing file data
    public IEnumerator GetFileData(string filePath, string fileName, bool isEncrypted = true, Action<string> responseCallBack = null)
    {
        string decrypt = string.Empty;

        string bFilePath = _baseBalancingPath + filePath;
        bFilePath = Path.Combine(bFilePath, fileName);
        bool found = File.Exists(bFilePath);

        if (found && !_Offline)
        {
            decrypt = CMSUtility.DownloadManager.GetFileData(bFilePath, fileName);
        }
        else
        {
            string folder = @"platform_android/balancingfiles";

            // filePath is appended directly after the folder name, so it needs a leading slash to
            // form a subfolder: filePath /Pets and fileName a.json give
            // platform_android/balancingfiles/Pets/a.json.
            string path = Path.Combine(Application.streamingAssetsPath, folder + filePath + "/" + fileName);

            WWW wwwReq = new WWW(path);
            yield return wwwReq;

            string jsonData = wwwReq.text;
            if (!string.IsNullOrEmpty(wwwReq.error))
            {
                Debug.LogError(fileName + " : File Read - " + wwwReq.error);
            }

            if (!string.IsNullOrEmpty(jsonData))
            {
                decrypt = jsonData;
            }
        }

        if (isEncrypted)
        {
            decrypt = B64X.Decrypt(decrypt, _SecretKey);
        }

        responseCallBack.Invoke(decrypt);
    }


    //Function used for reading the balancing file data in binary format
    public IEnumerator GetFileDataBinary(string filePath, string fileName, Action<object> responseCallBack = null, bool isEncrypted = true)
    {
        Debug.Log(CMSUtility.MonoBehaviourSingleton<CMSUtility.DownloadManager>.Instance.mNameToFileData.Count);
        // Unlike GetFileData, the choice depends on whether mNameToFileData has fileName as a key,
        // not on whether the file exists on disk. Either branch deserializes the content with
        // BinaryFormatter.
        bool found = CMSUtility.MonoBehaviourSingleton<CMSUtility.DownloadManager>.Instance.mNameToFileData.ContainsKey(fileName);

        object binaryData = null;
        if (found && !_Offline)
        {
            filePath = _baseBalancingPath + filePath;
            filePath = Path.Combine(filePath, fileName);
            Debug.Log(filePath);
            Stream stream =
             new FileStream(filePath, FileMode.Open,
                       FileAccess.Read, FileShare.Read);

            BinaryFormatter formatter = new BinaryFormatter();
            binaryData = formatter.Deserialize(stream);
            stream.Close();
        }
        else
        {
            string folder = @"platform_android/balancingfiles";
            string path = Path.Combine(Application.streamingAssetsPath, folder + filePath + "/" + fileName);

            WWW wwwReq = new WWW(path);

            yield return wwwReq;

            byte[] binData = wwwReq.bytes;

            if (!string.IsNullOrEmpty(wwwReq.error))
            {
                Debug.LogError("File Read :" + wwwReq.error);
            }

            MemoryStream memstream = new MemoryStream();
            memstream.Write(binData, 0, binData.Length);
            // Write leaves the stream position at the end, so it must be rewound to zero before
            // Deserialize can read the data.
            memstream.Seek(0, SeekOrigin.Begin);
            BinaryFormatter formatter = new BinaryFormatter();
            Debug.Log("<color=yellow><b>" + path + "</b></color>");
            binaryData = formatter.Deserialize(memstream);
        }

        responseCallBack.Invoke(binaryData);
    }

    //Function used for getting textures
    public IEnumerator GetTexture(string filePath, string fileName, Action<Texture> responseCallBack = null)
    {
        Texture2D tex = new Texture2D(0, 0);

        // A name known to mNameToFileData is read from _baseAssetPath as Base64 text and decoded
        // into image bytes. An unknown name always loads the bundled nofile.png placeholder,
        // whatever fileName was requested.
        bool found = CMSUtility.MonoBehaviourSingleton<CMSUtility.DownloadManager>.Instance.mNameToFileData.ContainsKey(fileName);

        if (found)
        {
            filePath = _baseAssetPath + filePath;
            filePath = Path.Combine(filePath, fileName);
            Debug.Log(filePath);
            // Create a texture. Texture size does not matter, since
            // LoadImage will replace with the incoming image size.
            string str = File.ReadAllText(filePath);
            byte[] imageData = System.Convert.FromBase64String(str);
            tex.LoadImage(imageData);
        }
        else
        {
            string folder = @"platform_android/Asset";
            string path = Path.Combine(Application.streamingAssetsPath, folder + filePath + "/nofile.png");

            WWW wwwReq = new WWW(path);
            Debug.Log(path);
            yield return wwwReq;

            byte[] binData = wwwReq.bytes;

            tex.LoadImage(binData);
        }

        responseCallBack.Invoke(tex);
    }

    /// <summary>
    /// Resolves an image by name in three tiers: the _LoadedTexures cache, then a Base64 text file
    /// under _baseAssetPath, then an on-demand download. Cached and local results reach the
    /// callback right away, while a downloaded result arrives later through _DownloadOnDemand's
    /// callback.
    /// </summary>
    public IEnumerator DownloadImageAsset(string aName, bool saveLocally, Action<Texture> responseCallBack)
    {
        Texture2D tex = new Texture2D(0, 0);

        if (_LoadedTexures.ContainsKey(aName))
        {
            responseCallBack.Invoke(_LoadedTexures[aName]);
            yield break;
        }

        string filePath = _baseAssetPath + aName;

        if (File.Exists(filePath))
        {
            string str = File.ReadAllText(filePath);
            byte[] imageData = System.Convert.FromBase64String(str);
            tex.LoadImage(imageData);

            Debug.Log("<color=blue><b>Downloading from " + filePath + "</b></color>");
            tex.name = aName;
            responseCallBack.Invoke(tex);

            // Dictionary.Add throws on a duplicate key, so the key is checked again before adding.
            if (!_LoadedTexures.ContainsKey(aName))
            {
                _LoadedTexures.Add(aName, tex);
            }
        }
        else
        {
            // Mirrors the remote layout Init builds. For example, GamePlug&PlayModules on Android
            // at version 1.0.1 with the name icon.png gives _BaseURL +
            // GamePlug&PlayModules/android/ver1.0.1/Assets/icon.png.
            string downloadPath = _BaseURL + _GameName + "/" + mPlatform.ToString().ToLower() + "/ver" + _GameVersion + "/Assets/" + aName;

            Debug.Log("<color=blue><b>Downloading from " + downloadPath + "</b></color>");
            StartCoroutine(CMSUtility.MonoBehaviourSingleton<CMSUtility.DownloadManager>.Instance._DownloadOnDemand(aName, downloadPath, saveLocally, filePath,
                delegate (byte[] bytes, string errorMessage)
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        tex.LoadImage(bytes);
                        tex.name = aName;
                        responseCallBack.Invoke(tex);
                    }
                    else
                    {
                        // On failure the caller gets the placeholder from GetDefaultImage. Nothing
                        // is cached on this path, because the check below also requires an empty
                        // errorMessage.
                        aName = "nofile.png";
                        StartCoroutine(GetDefaultImage("nofile.png",
                            delegate (Texture t)
                            {
                                Texture tempTex = t;
                                tempTex.name = t.name;
                                responseCallBack.Invoke(tempTex);
                            }));
                    }

                    if (string.IsNullOrEmpty(errorMessage) && !_LoadedTexures.ContainsKey(aName))
                    {
                        _LoadedTexures.Add(aName, tex);
                    }
                }));
        }
    }

    /// <summary>
    /// Loads an image from streamingAssetsPath, under platform_android/Asset unless aPath is given.
    /// If the request fails, the callback receives null; otherwise the texture is always named
    /// nofile.png, whatever name was requested.
    /// </summary>
    public IEnumerator GetDefaultImage(string name, Action<Texture> responseCallBack, string aPath = null)
    {
        Texture2D tex = new Texture2D(0, 0);
        string folder = string.Empty;
        if (string.IsNullOrEmpty(aPath))
            folder = @"platform_android/Asset";
        else
            folder = aPath;

        string path = Path.Combine(Application.streamingAssetsPath, folder + "/" + name);
        Debug.Log("<color=blue>" + path + "</color>");

        WWW wwwReq = new WWW(path);

        yield return wwwReq;

        if (!string.IsNullOrEmpty(wwwReq.error))
        {
            responseCallBack.Invoke(null);
            yield break;
        }

        Debug.Log(path);
        tex.LoadImage(wwwReq.bytes);
        tex.name = "nofile.png";
        responseCallBack.Invoke(tex);
    }



    /// <summary>
    /// Creates directories at the specified path.
    /// </summary>
    /// <param name="path">Path.</param>
    public void CreateLocalDestination(string path)
    {
        // Create the folder if it doesn't already exist
        DirectoryInfo dir = Directory.CreateDirectory(path);
        dir.Create();
    }

    /// <summary>
    /// Reads one BinaryFormatter-serialized string from fs. The stream is closed in every case. A
    /// SerializationException is logged and rethrown, and a payload that is not a string makes the
    /// cast throw.
    /// </summary>
    public string Decrypt(FileStream fs)
    {
        string data = string.Empty;
        Debug.Log(fs.Name);
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            data = (string)bf.Deserialize(fs);
            Debug.Log(data);
        }
        catch (System.Runtime.Serialization.SerializationException e)
        {
            Debug.Log("Failed to deserialize. Reason: " + e.Message);
            throw;
        }
        finally
        {
            fs.Close();
        }

        return data;
    }

    /// <summary>
    /// Each tempFilePaths entry is a temporary path; its final path is the same string with the
    /// marker removed. The old file is deleted first because File.Move throws when the destination
    /// exists. The counter i runs down from Count while fileIndex runs up from zero, so entries are
    /// handled in list order.
    /// </summary>
    void ReplaceOldFiles()
    {
        int fileIndex = 0;
        for (int i = CMSUtility.MonoBehaviourSingleton<CMSUtility.DownloadManager>.Instance.tempFilePaths.Count; i != 0; i--)
        {
            string fileTobeReplaced = CMSUtility.MonoBehaviourSingleton<CMSUtility.DownloadManager>.Instance.tempFilePaths[fileIndex].Replace("@#$$@###", string.Empty);

            if (File.Exists(fileTobeReplaced))
            {
                File.Delete(fileTobeReplaced);
            }

            if (File.Exists(CMSUtility.MonoBehaviourSingleton<CMSUtility.DownloadManager>.Instance.tempFilePaths[fileIndex]))
            {
                File.Move(CMSUtility.MonoBehaviourSingleton<CMSUtility.DownloadManager>.Instance.tempFilePaths[fileIndex], fileTobeReplaced);
            }

            fileIndex++;
        }

        // The list is emptied so a later call does not process the moved files again;
        // OnSyncCompleted is raised only after that.
        CMSUtility.MonoBehaviourSingleton<CMSUtility.DownloadManager>.Instance.tempFilePaths.Clear();

        if (OnSyncCompleted != null) OnSyncCompleted();

    }


    /// <summary>
    /// Serializes data with BinaryFormatter to persistentDataPath/aFileName.dat and overwrites any
    /// existing file. The object's type must be serializable.
    /// </summary>
    public void SaveData(string aFileName, object data)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/" + aFileName + ".dat");
        bf.Serialize(file, data);
        file.Close();
    }

    /// <summary>
    /// Reads the same path that SaveData writes and returns null when the file does not exist.
    /// </summary>
    public object LoadData(string aFileName)
    {
        if (File.Exists(Application.persistentDataPath + "/" + aFileName + ".dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/" + aFileName + ".dat", FileMode.Open);
            object data = bf.Deserialize(file);
            file.Close();

            return data;
        }

        return null;
    }
}
