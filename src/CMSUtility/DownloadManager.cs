using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using Debug = UnityEngine.Debug;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.IO.Compression;
using UnityEngine.SceneManagement;

namespace CMSUtility
{
    public class DownloadManager : MonoBehaviourSingleton<DownloadManager>
    {
        public Dictionary<string, List<string>> FileNameHolderDic = new Dictionary<string, List<string>>();

        private List<FileData> mFilesInitialLaunchRelated = new List<FileData>();
        private List<FileData> mPetDatafiles = new List<FileData>();

        public delegate void delAssetDownloadCallback(byte[] t, string error);
        public delegate void deleOnAssetBundleLoaded(AssetBundle assetBundle);

        private List<FileData> indexData;

        public delegate void delCallbacks(bool succ);

        public ForceUpdateCheck _ForceUpdate;

        /// <summary>
        /// Current task status. Useful when calling StartSync because it can take awhile first starting off.
        /// </summary>
        private static string mStatus = string.Empty;

        private List<FileData> toDownload;

        private delCallbacks _OnFinished;

        private int _toDownloadCount;

        /// <summary>
        /// Retrieves persistent data path on all platforms.
        /// </summary>
        public static string persistentDataPath
        {
#if UNITY_EDITOR
            get { return Application.persistentDataPath; }
#else
        get { return Application.persistentDataPath; }
#endif
        }

        [Serializable]
        public class FileData
        {
            [SerializeField]
            public string name;

            [SerializeField]
            public float ver;

            [SerializeField]
            public string url;

            [SerializeField]
            public uint size;

            [SerializeField]
            public string type;

            [SerializeField]
            public string fullpath;

            [SerializeField]
            public bool is_encrypted;          
        }

        public Dictionary<string, FileData> mNameToFileData = new Dictionary<string, FileData>();

        //default max concurrent downloads.
        public int maxDownloadQ = 1;

        public string indexText = string.Empty;

        private void FillFileNameHolderList()
        {
            if (FileNameHolderDic.Count > 0)
                return;
            
            List<string> lEssentialfiles = new List<string>()
            {
                "GlobalData.json",
                "ThemeOrderData.json",
                "DailySpinPayOut.json",
                "PetInfo.json",
                "SampleData.json",
                "Txt_CommonKey.csv",
                "PetRaid.json",
                "PetAttack.csv",
                "PetShield.csv",
                "Bbq.csv",
                "Bbq.json", 
                "CardSetData.json",
                
                "Fastfood.json",
                "Fastfood.csv",

                "Gelato.json",
                "Gelato.csv",

                "Chinese.csv",
                "Chinese.json",
                "Indian.json",
                "Indian.csv",
                "Italian.json",
                "Italian.csv",
                "Japanese.json",
                "Japanese.csv",
                "Lebanese.json", 
                "Lebanese.csv", 
                "Mexican.csv",
                "Mexican.json",
                "Vietnamese.json", 
                "Vietnamese.csv",

                // Text folder files,
                "Txt_CardSetData.csv",
            };
            FileNameHolderDic.Add(FileDownloadCheckPoint.eGameLaunchCheckPoint.ToString(), lEssentialfiles);

            List<string> linitialPetScreenfiles = new List<string>()
            { 
            };
            FileNameHolderDic.Add(FileDownloadCheckPoint.ePetScreenCheckPoint.ToString(), linitialPetScreenfiles);

        }
        public static IEnumerator StartSyncFiles(string url, delCallbacks onFinished)
        {
            Debug.LogError("StartSyncFiles:" + url);
            Instance._OnFinished = onFinished;
            mStatus = "Getting Latest File..";
            yield return new WaitForSeconds(1);

            string json = string.Empty;
            using (var www = new UnityEngine.WWW(url))
            {
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("StartSyncFiles:" + www.error + "url =" + url);
                }

                else
                {
                    json = www.text;

                    try
                    {
                        JsonHelper.FromJson<FileData>(json);
                    }
                    catch (Exception aEx)
                    {
                        Debug.LogError("StartSyncFiles:" + aEx.Message + "url =" + url);
                        json = string.Empty;
                    }
                }
            }

            Instance.StartSync(json);
            yield return new WaitForSeconds(0);
        }

        public void StartSync(string json)
        {
            FillFileNameHolderList();
            mStatus = "Veryfing files..";
            List<FileData> remoteFiles = ParseVersionData(json, true);

            List<FileData> localFiles = CheckLocalFiles();

            if (localFiles.Count > 0)
            {
                indexData = new List<FileData>(localFiles);
            }

            else
            {
                indexData = new List<FileData>();
            }

            if (remoteFiles != null && remoteFiles.Count > 0)
            {
                if (string.CompareOrdinal("Version", remoteFiles[0].name) == 0)
                {
                    PlayerPrefs.SetFloat("REQ_VERSION", remoteFiles[0].ver);
                }
                Debug.LogError("Called Forceupdate Check.....0");
                if (_ForceUpdate.CheckVersion())
                {
                    Debug.LogError("Called Forceupdate Check.....2");
                    
                    SetFiles(remoteFiles, localFiles);
                    FileManager.Instance.OnHandleFileSetSuccess();

                    mStatus = "Downloading files..";
                }
                else
                {
                    Debug.LogError("Force update required..");
                }
            }
            else
            {
                FileManager.Instance.OnHandleFileSetSuccess();
            }
        }

        public void StartRequireFilesDownload(FileDownloadCheckPoint checkPoint)
        {
            switch (checkPoint)
            {
                case FileDownloadCheckPoint.eGameLaunchCheckPoint:
                    {
                        if (mFilesInitialLaunchRelated.Count > 0)
                        {
                            StartDownload(mFilesInitialLaunchRelated, checkPoint);
                        }
                        else
                        {
                            FileManager.Instance.OnHanldeFileDownloadSuccess(false, checkPoint);
                        }
                    }
                    break;
                case FileDownloadCheckPoint.ePetScreenCheckPoint:
                    {
                        if (mPetDatafiles.Count > 0)
                        {
                            StartDownload(mPetDatafiles, checkPoint);
                        }
                        else
                        {
                            FileManager.Instance.OnHanldeFileDownloadSuccess(false, checkPoint);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public List<FileData> ParseVersionData(string jsonData, bool is_remote)
        {
            List<FileData> lRet = new List<FileData>();

            if (String.IsNullOrEmpty(jsonData))
            {
                Debug.Log("No files to download, aborting.");

                if (_OnFinished != null)
                {
                    _OnFinished(true);
                }

                return lRet;
            }

            FileData[] fileData = JsonHelper.FromJson<FileData>(jsonData);

            foreach (FileData data in fileData)
            {
                lRet.Add(data);
            }

            return lRet;
        }

        public List<FileData> CheckLocalFiles()
        {
            List<FileData> lRet = new List<FileData>();

            string localData = File.ReadAllText(FileManager._IndexFilePath);

            if (string.IsNullOrEmpty(localData))
            {
                return lRet;
            }

            FileData[] fileData = JsonHelper.FromJson<FileData>(localData);

            foreach (FileData data in fileData)
            {
                lRet.Add(data);
            }

            return lRet;
        }

        public void ReWriteIndexFile()
        {
            string text = JsonHelper.ToJson<FileData>(indexData.ToArray());
            Debug.Log("<color=red><b>New index file:  " + text + "</b></color>");

            if (!String.IsNullOrEmpty(text))
            {
                File.WriteAllText(FileManager._IndexFilePath, text);
            }
        }

        /// <summary>
        /// Does MD5 hashing on a file.
        /// </summary>
        /// <returns>Empty string if file does not exist, hexadecimal md5 sum of file otherwise.</returns>
        /// <param name="path">Path to file.</param>
        public static string Md5Sum(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return string.Empty;
            }

            string ret = string.Empty;

            using (BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open)))
            {
                using (MD5 md5 = MD5.Create())
                {
                    byte[] buffer = new byte[4096];
                    int len;

                    while ((len = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        md5.TransformBlock(buffer, 0, len, null, 0);
                    }

                    md5.TransformFinalBlock(buffer, 0, 0);

                    byte[] hash = md5.Hash;

                    for (int i = 0; i < hash.Length; i++)
                    {
                        ret += Convert.ToString(hash[i], 16).PadLeft(2, '0');
                    }
                }
            }

            return ret.PadLeft(32, '0');
        }

        public static string GetFileData(string path, string relativeName)
        {
            return File.ReadAllText(path);
        }

        public static byte[] GetFileDataBinary(string path, string relativeName)
        {
            return File.ReadAllBytes(path);
        }

        public static string GetFullPath(string name)
        {
            FileData lData;
            if (Instance.mNameToFileData.TryGetValue(name, out lData) && lData != null)
            {
                return FileManager._baseBalancingPath + name;
            }
            return null;
        }

        public string GetUUID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        public void SetFiles(List<FileData> remoteFiles, List<FileData> localFiles)
        {
            if (localFiles.Count == 0)
            {
                indexData.Add(remoteFiles[0]);
            }
            else if ((remoteFiles[0].ver > localFiles[0].ver)
                     && string.Compare(remoteFiles[0].name, localFiles[0].name) == 0)
            {
                indexData[0].ver = remoteFiles[0].ver;
            }

            if (remoteFiles.Count > 0)
                remoteFiles.Sort(delegate (FileData x, FileData y) { return String.Compare(x.name, y.name); });
            if (localFiles.Count > 0)
                localFiles.Sort(delegate (FileData x, FileData y) { return String.Compare(x.name, y.name); });
            int i = 0;
            int j = 0;
            mFilesInitialLaunchRelated.Clear();
            mNameToFileData.Clear();
            while (j < remoteFiles.Count)
            {
                if (j < remoteFiles.Count && i < localFiles.Count && remoteFiles[j].name == localFiles[i].name)
                {
                    if (remoteFiles[j].ver <= localFiles[i].ver)
                    {
                        i++;
                        j++;
                    }
                    else
                    {
                        if (String.CompareOrdinal(remoteFiles[j].name, "Version") != 0)
                        {
                            AddInDownloadList(remoteFiles[j]);
                        }
                        j++;
                    }
                }
                else if (i < localFiles.Count && string.Compare(remoteFiles[j].name, localFiles[i].name) > 0)
                {
                    i++;
                }
                else
                {
                    if (String.CompareOrdinal(remoteFiles[j].name, "Version") != 0)
                    {
                        AddInDownloadList(remoteFiles[j]);
                    }
                    j++;
                }
            }

            foreach (var item in localFiles)
            {
                if (!mNameToFileData.ContainsKey(item.name))
                {
                    mNameToFileData.Add(item.name, item);
                }
            }
            if (mNameToFileData.ContainsKey("Version"))
            {
                mNameToFileData.Remove("Version");
            }
        }

        private void AddInDownloadList(FileData aFileData)
        {
            int lCheckPointCount = Enum.GetValues(typeof(FileDownloadCheckPoint)).Length;
            for (int i = 0; i < lCheckPointCount; i++)
            {
                FileDownloadCheckPoint lCheckPoint = (FileDownloadCheckPoint)i;

                List<string> lNameList = FileNameHolderDic[lCheckPoint.ToString()];

                for (int j = 0; j < lNameList.Count; j++)
                {
                    if (string.CompareOrdinal(aFileData.name, lNameList[j]) == 0)
                    {
                        switch (lCheckPoint)
                        {
                            case FileDownloadCheckPoint.eGameLaunchCheckPoint:
                                mFilesInitialLaunchRelated.Add(aFileData);
                                break;
                            case FileDownloadCheckPoint.ePetScreenCheckPoint:
                                mPetDatafiles.Add(aFileData);
                                break;
                            default:
                                break;
                        }
                        return;
                    }
                }
            }
        }

        // Tells the coroutine to actually start downloading the FileData #'s enqueued in toDownload.
        public void StartDownload(List<FileData> files, FileDownloadCheckPoint aCheckPoint)
        {
            _toDownloadCount = files.Count;
            StartCoroutine(_StartDownload(files, files.Count, aCheckPoint));
        }

        /// <summary>
        /// Returns current task status. Useful to knowing what started syncing has done.
        /// </summary>
        /// <value>The status.</value>
        public static string Status
        {
            get { return mStatus; }
        }

        public int filesDownloaded;
        public void UpdateProgress(FileDownloadCheckPoint aCheckPoint)
        {
            mStatus = "Downloading " + (_toDownloadCount - toDownload.Count) + "/" + _toDownloadCount;

            if (filesDownloaded == _toDownloadCount)
            {
                mStatus = "Completed";
                Instance.ReWriteIndexFile();
                FileManager.Instance.OnHanldeFileDownloadSuccess(true, aCheckPoint);
                filesDownloaded = 0;
            }
        }

        public List<string> tempFilePaths = new List<string>();
        private string createPath(FileData fd)
        {
            string path = fd.url;
            path = path.Replace(FileManager._BaseURL, string.Empty);
            path = path.Replace(FileManager._GameName, "CMS");
            path = path.Replace(fd.name, string.Empty);
            path = Path.Combine(Application.persistentDataPath, path);
            return path;
        }

        private static bool IsInsideFolder(string aPath, string aBase)
        {
            string lBase = Path.GetFullPath(aBase).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                           + Path.DirectorySeparatorChar;
            string lFull = Path.GetFullPath(aPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                           + Path.DirectorySeparatorChar;
            return lFull.StartsWith(lBase, StringComparison.Ordinal);
        }

        private string createPath(string aName, string aUrl)
        {
            string path = aUrl;
            path = path.Replace(aName, string.Empty);
            return path;
        }

        private IEnumerator _DownloadFileThread(List<FileData> fdList, FileDownloadCheckPoint aCheckPoint)
        {
            FileData fd = null;
            lock (toDownload)
            {
                if (toDownload.Count > 0)
                {
                    fd = toDownload[0];
                    toDownload.RemoveAt(0);
                }
            }

            if (fd != null)
            {
                do
                {
                    WWW www = new WWW(fd.url);

                    Debug.Log("<color=green><b>Downloading from " + fd.url + "</b></color>");

                    while (!www.isDone)
                    {
                        yield return null;
                    }

                    yield return www;

                    if (www.error != null)
                    {
                        Debug.Log(">>>>>>>>>>>>>>>>>>>>>" + www.error + fd.url);
                    }

                    else if (!IsInsideFolder(createPath(fd), Application.persistentDataPath)
                             || !IsInsideFolder(createPath(fd) + fd.name, Application.persistentDataPath))
                    {
                        Debug.Log("File path is outside the data folder: " + fd.name + " " + fd.url);
                    }

                    else
                    {
                        string path = createPath(fd);

                        DirectoryInfo dir_info = Directory.CreateDirectory(path);
                        dir_info.Create();

                        string fdName = path + fd.name;

                        if (String.Compare(fd.type, "Texture") != 0)
                        {
                            if (String.CompareOrdinal(fd.type, "merge") != 0)
                            {
                            fdName += "@#$$@###";
                            
                            File.WriteAllBytes(fdName, www.bytes);
                            tempFilePaths.Add(fdName);
                            }

                            else
                            {
                                if (!File.Exists(fdName))
                                {
                                    string stText = null;
                                    StartCoroutine(FileManager.Instance.GetFileData(string.Empty, fd.name, false, s => stText = s));

                                    yield return new WaitUntil(() => { return !string.IsNullOrEmpty(stText); });
                                    File.Create(fdName).Dispose();
                                    File.WriteAllText(fdName, stText);
                                }

                                File.AppendAllText(fdName, "\n" + www.text);
                            }
                        }

                        else
                        {
                            fdName += "temp";
                            File.WriteAllText(fdName, ImageToString(www.bytes));
                            tempFilePaths.Add(fdName);
                        }


                        int localindexLength = indexData.Count;
                        // to make sure that index file is updated
                        bool containsFile = false;
                        int localIndex = -1;
                        for (int i = 0; i < localindexLength; i++)
                        {
                            if (String.CompareOrdinal(indexData[i].name, fd.name) == 0)
                            {
                                containsFile = true;
                                localIndex = i;
                            }
                        }

                        if (containsFile)
                        {
                            indexData[localIndex].ver = fd.ver;
                        }
                        else
                        {
                            indexData.Add(fd);
                        }

                        if (!mNameToFileData.ContainsKey(fd.name))
                        {
                            mNameToFileData.Add(fd.name, fd);
                        }
                        else
                        {
                            mNameToFileData[fd.name] = fd;
                        }
                        if (fdList.Contains(fd))
                        {
                            fdList.Remove(fd);
                        }
                    }

                    filesDownloaded++;
                    www.Dispose();

                    fd = null;
                    lock (toDownload)
                    {
                        if (toDownload.Count > 0)
                        {
                            fd = toDownload[0];
                            toDownload.RemoveAt(0);
                        }
                    }
                    yield return new WaitForSeconds(0.5f);
                    UpdateProgress(aCheckPoint);
                } while (fd != null);
            }
            yield return new WaitForSeconds(0);
        }

        internal IEnumerator _DownloadOnDemand(string aName, string aURL, bool aSaveLocally, string savePath,
            delAssetDownloadCallback aOnFinished)
        {
            WWW www = new WWW(aURL);

            while (!www.isDone)
            {
                yield return null;
            }

            yield return www;

            if (www.error != null)
            {
                {
                    Debug.Log(www.error + aURL);
                }
                aOnFinished(null, www.error);
                www.Dispose();
                yield break;
            }

            if (aSaveLocally == false)
            {
                aOnFinished(www.bytes, string.Empty);
                www.Dispose();
                yield break;
            }

            string path = createPath(aName, savePath);
            DirectoryInfo dir_info = Directory.CreateDirectory(path);
            dir_info.Create();
            File.WriteAllText(path + "/" + aName, ImageToString(www.bytes));
            aOnFinished(www.bytes, string.Empty);
            www.Dispose();
        }

        private string ImageToString(byte[] imgBytes)
        {
            return Convert.ToBase64String(imgBytes);
        }

        private string WriteFromStreamingAssets(string fileName)
        {
            string s = null;
            StartCoroutine(FileManager.Instance.GetFileData(string.Empty, fileName, false, s1 => s = s1));
            while (string.IsNullOrEmpty(s))
            {
            }
            return s;
        }

        private IEnumerator _StartDownload(List<FileData> fdList, int aFileCount,
            FileDownloadCheckPoint aCheckPoint)
        {
            int i = 0;
            toDownload = fdList;

            if (aFileCount == 0)
            {
                _toDownloadCount = 0;
                UpdateProgress(aCheckPoint);
            }
            else while (i != maxDownloadQ)
                {
                    StartCoroutine(_DownloadFileThread(fdList, aCheckPoint));
                    i++;
                }  
            yield return new WaitForSeconds(0);
        }
    }
}
