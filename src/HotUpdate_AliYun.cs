/*
 * Runs a startup update against a fixed HTTP address. It compares the bundled app version with the
 * server's and, when the server's is newer, stops at the panel's different-APK prompt. Otherwise
 * it queues any newer excel and level archives. Start reads the stored data versions and
 * streamingAssets/apkVersion.txt, then LoadGameVer fetches androidVer.txt. Needed archive URLs go
 * into downloadUrlDic, and OnStartDownloadNewUpdate drains the queue one archive at a time,
 * unpacking each into the persistent folder. When the server cannot be reached after five tries,
 * the same comparison runs against streamingAssets/dataVer.txt using bundled archives. Routes that
 * don't stop at the APK prompt end in OnHotUpdateFinished, which reports versions to the panel and
 * looks up the time server URL.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;
using DestMath;

public class HotUpdate_AliYun : MonoBehaviour
{
	public bool isLoadExcelData = false;
	public bool isLoadLevelData = false;

	public bool isNeedUpdate = true;
	
	/// <summary>
	/// Base address with a trailing '/'. File names and version folders are appended directly.
	/// </summary>
	public string addressPrefix = "https://hotupdate-storage.example/";
	/// <summary>
	/// Download queue: key 0 holds the excel archive URL and key 1 the level archive URL.
	/// </summary>
	Dictionary<int, string> downloadUrlDic = new Dictionary<int, string>();

	public string verPath;
    /// <summary>
    /// Read from the version files at start, and replaced by the server value once that archive is
    /// unpacked.
    /// </summary>
    public string localExcelVer;
    public string localLevelVer;
	public string localAPKVer;

    /// <summary>
    /// Filled from lines two and three of androidVer.txt, or of dataVer.txt on the offline route.
    /// </summary>
    public string serverExcelVer;
    public string serverLevelVer;
	public string serverAPKVer;

    void Start()
    {
        StartCoroutine(LoadLocalAPKVersion());
        Screen.sleepTimeout = SleepTimeout.NeverSleep;	//不休眠
    }

	/// <summary>
	/// Loads the three local versions, then starts the server check. A failed read of
	/// apkVersion.txt retries with no limit.
	/// </summary>
	IEnumerator LoadLocalAPKVersion()
    {
        localExcelVer = "00_000_00000";
		if (File.Exists(Config.PersistentPath + "/excelDataVER.bytes"))
        {
			Byte[] bytes = File.ReadAllBytes(Config.PersistentPath + "/excelDataVER.bytes");
			localExcelVer = DataUtils.GetString(bytes).Trim();
        }

        localLevelVer = "00_000_00000";
		if (File.Exists(Config.PersistentPath + "/levelDataVER.bytes"))
        {
			Byte[] bytes = File.ReadAllBytes(Config.PersistentPath + "/levelDataVER.bytes");
			localLevelVer = DataUtils.GetString(bytes).Trim();
        }

		// Read through WWW because on some platforms streamingAssetsPath points inside the app
		// package rather than a plain folder.
		string path = Application.streamingAssetsPath;
		path += "/apkVersion.txt";
		WWW www = new WWW(path);
		yield return www;
		if (string.IsNullOrEmpty(www.error)) 
		{
			localAPKVer = www.text.Trim();
            StartCoroutine(LoadGameVer(0));
		} 
		else
		{
			Debug.LogError(www.error);
			StartCoroutine(LoadLocalAPKVersion());
		}
    }

	/// <summary>
	/// triedCount starts at 0. Failures at counts 0 to 3 retry, and the fifth failure switches to
	/// the bundled data check.
	/// </summary>
	IEnumerator LoadGameVer(int triedCount)
    {
		string url = addressPrefix;
		url += "androidVer.txt";
        WWW www = new WWW(url);
		Debug.Log(www.url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
			// apkVersion.txt must hold three underscore-separated parts, or the indexing throws.
			string[] localApk = localAPKVer.Split('_');
			int localApkVerV = Fun.GetInt(localApk[0]);
			int localApkVerM = Fun.GetInt(localApk[1]);
			int localApkVerP = Fun.GetInt(localApk[2]);
			// androidVer.txt layout: APK version on line one, excel data on line two, level data
			// on line three.
			string[] result = www.text.Split('\n');
			serverAPKVer = result[0];
			string[] serverApk = serverAPKVer.Split('_');
			int serverApkVerV = Fun.GetInt(serverApk[0]);
			int serverApkVerM = Fun.GetInt(serverApk[1]);
			int serverApkVerP = Fun.GetInt(serverApk[2]);

			bool isDifferAPK = false;
			// Compares the parts in order, the same way as the data versions. Only a strictly
			// newer server APK counts.
			if (serverApkVerV > localApkVerV || (serverApkVerV == localApkVerV && (serverApkVerM > localApkVerM || (serverApkVerM == localApkVerM && serverApkVerP > localApkVerP))))
			{
				isDifferAPK = true;
			}

			Debug.Log("APK ver : " + localAPKVer + " :: " + serverAPKVer);

			// When the APK is newer, data versions are never compared and this method does not
			// reach OnHotUpdateFinished.
			if (isDifferAPK)
			{
				UIManager.instance.hotUpdatePanel.OnHotupdateShowDifferentAPK();
			}
			else
			{
			    serverExcelVer = result[1].Trim();
			    serverLevelVer = result[2].Trim();

			    string[] localExcelVerArray = localExcelVer.Split('_');
			    int localExcelDataPre1 = Fun.GetInt(localExcelVerArray[0]);
			    int localExcelDataPre2 = Fun.GetInt(localExcelVerArray[1]);
			    int localExcelDataCode = Fun.GetInt(localExcelVerArray[2]);

			    string[] serverExcelVerArray = serverExcelVer.Split('_');
			    int serverExcelDataPre1 = Fun.GetInt(serverExcelVerArray[0]);
			    int serverExcelDataPre2 = Fun.GetInt(serverExcelVerArray[1]);
			    int serverExcelDataCode = Fun.GetInt(serverExcelVerArray[2]);

			    string[] localLevelVerArray = localLevelVer.Split('_');
			    int localLevelDataPre1 = Fun.GetInt(localLevelVerArray[0]);
			    int localLevelDataPre2 = Fun.GetInt(localLevelVerArray[1]);
			    int localLevelDataCode = Fun.GetInt(localLevelVerArray[2]);

			    string[] serverLevelVerArray = serverLevelVer.Split('_');
			    int serverLevelDataPre1 = Fun.GetInt(serverLevelVerArray[0]);
			    int serverLevelDataPre2 = Fun.GetInt(serverLevelVerArray[1]);
			    int serverLevelDataCode = Fun.GetInt(serverLevelVerArray[2]);

				Debug.Log("Excel ver : " + localExcelVer + " :: " + serverExcelVer);
				Debug.Log("Level ver : " + localLevelVer + " :: " + serverLevelVer);
				
				isLoadExcelData = false;
                // Written as local < server, this is the same ordering test used for the APK.
                if (localExcelDataPre1 < serverExcelDataPre1 || (localExcelDataPre1 == serverExcelDataPre1 && (localExcelDataPre2 < serverExcelDataPre2 || (localExcelDataPre2 == serverExcelDataPre2 && localExcelDataCode < serverExcelDataCode))))
				{
					isLoadExcelData = true;
				}

				isLoadLevelData = false;
                if (localLevelDataPre1 < serverLevelDataPre1 || (localLevelDataPre1 == serverLevelDataPre1 && (localLevelDataPre2 < serverLevelDataPre2 || (localLevelDataPre2 == serverLevelDataPre2 && localLevelDataCode < serverLevelDataCode))))
				{
					isLoadLevelData = true;
				}

				if (isLoadExcelData == true || isLoadLevelData == true)
				{
					// Clears entries left over from an earlier check so only current URLs are
					// queued.
					downloadUrlDic.Clear();
					if (isLoadExcelData == true)
					{
						string[] serverExcelArray = serverExcelVer.Split('_');
						// Uses the version parts as written, e.g. server excel "03_012_00045"
						// gives addressPrefix + "03_012/excelData_00045.zip".
						string downloadURL = addressPrefix + serverExcelArray[0] + "_" + serverExcelArray[1] + "/excelData_" + serverExcelArray[2] + ".zip";
						downloadUrlDic.Add(0, downloadURL);
					}

					if (isLoadLevelData == true)
					{
						string[] serverLevelArray = serverLevelVer.Split('_');
						string downloadURL = addressPrefix + serverLevelArray[0] + "_" + serverLevelArray[1] + "/levelData_" + serverLevelArray[2] + ".zip";
						downloadUrlDic.Add(1, downloadURL);
					}

					// Only shows the prompt. Downloading starts when OnStartDownloadNewUpdate is
					// called.
					UIManager.instance.hotUpdatePanel.OnHotupdate_ShowNewDownload();
				}
				else
				{
					OnHotUpdateFinished();
				}
			}
        }
		else
		{
			// Reached on the fifth failed attempt, with triedCount 4.
			if (triedCount > 3)
			{// 下载失败，检测steaming资源
				CheckSteamingExcelAndLevelData();
			}
			else
			{
				Debug.LogError(www.error);
				triedCount++;
				StartCoroutine(LoadGameVer(triedCount));
			}
		}
    }

    public void CheckSteamingExcelAndLevelData()
    {
        StartCoroutine(DoCheckStreamingExcelAndLevelData());
    }
    /// <summary>
    /// Offline route: reads the bundled dataVer.txt in the androidVer.txt layout, ignoring its
    /// first line, and compares it with the stored versions.
    /// </summary>
    IEnumerator DoCheckStreamingExcelAndLevelData()
    {
        string path = Application.streamingAssetsPath;
		WWW www = new WWW(path + "/dataVer.txt");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            string[] result = www.text.Split('\n');
            serverExcelVer = result[1].Trim();
            serverLevelVer = result[2].Trim();

            string[] localExcelVerArray = localExcelVer.Split('_');
            int localExcelDataPre1 = Fun.GetInt(localExcelVerArray[0]);
            int localExcelDataPre2 = Fun.GetInt(localExcelVerArray[1]);
            int localExcelDataCode = Fun.GetInt(localExcelVerArray[2]);

            string[] serverExcelVerArray = serverExcelVer.Split('_');
            int serverExcelDataPre1 = Fun.GetInt(serverExcelVerArray[0]);
            int serverExcelDataPre2 = Fun.GetInt(serverExcelVerArray[1]);
            int serverExcelDataCode = Fun.GetInt(serverExcelVerArray[2]);

            string[] localLevelVerArray = localLevelVer.Split('_');
            int localLevelDataPre1 = Fun.GetInt(localLevelVerArray[0]);
            int localLevelDataPre2 = Fun.GetInt(localLevelVerArray[1]);
            int localLevelDataCode = Fun.GetInt(localLevelVerArray[2]);

            string[] serverLevelVerArray = serverLevelVer.Split('_');
            int serverLevelDataPre1 = Fun.GetInt(serverLevelVerArray[0]);
            int serverLevelDataPre2 = Fun.GetInt(serverLevelVerArray[1]);
            int serverLevelDataCode = Fun.GetInt(serverLevelVerArray[2]);

            isLoadExcelData = false;
			if (localExcelDataPre1 < serverExcelDataPre1 || (localExcelDataPre1 == serverExcelDataPre1 && (localExcelDataPre2 < serverExcelDataPre2 || (localExcelDataPre2 == serverExcelDataPre2 && localExcelDataCode < serverExcelDataCode))))
            {
                isLoadExcelData = true;
            }

            isLoadLevelData = false;
			if (localLevelDataPre1 < serverLevelDataPre1 || (localLevelDataPre1 == serverLevelDataPre1 && (localLevelDataPre2 < serverLevelDataPre2 || (localLevelDataPre2 == serverLevelDataPre2 && localLevelDataCode < serverLevelDataCode))))
            {
                isLoadLevelData = true;
            }

            if (isLoadExcelData == true || isLoadLevelData == true)
            {
                downloadUrlDic.Clear();
                if (isLoadExcelData == true)
                {
                    string[] serverExcelArray = serverExcelVer.Split('_');
                    // Bundled archives sit directly in streamingAssets, with no version folder in
                    // the path.
                    string downloadURL = path + "/excelData_" + serverExcelArray[2] + ".zip";
                    downloadUrlDic.Add(0, downloadURL);
                }

                if (isLoadLevelData == true)
                {
                    string[] serverLevelArray = serverLevelVer.Split('_');
                    string downloadURL = path + "/levelData_" + serverLevelArray[2] + ".zip";
                    downloadUrlDic.Add(1, downloadURL);
                }

                // Starts downloading at once, with no prompt, and marks the progress text as
                // local.
                OnStartDownloadNewUpdate(true);
            }
            else
            {
                OnHotUpdateFinished();
            }
        }
        else
        {
            Debug.Log("On Load Steaming Data Ver Failed : " + www.error);
            // Retries reading dataVer.txt with no attempt limit.
            StartCoroutine(DoCheckStreamingExcelAndLevelData());
        }
    }

    #region 下载更新的资源
    /// <summary>
    /// Takes the first entry the dictionary enumerates, removes it and downloads it. After each
    /// success DoDownloadNewUpdate calls back here, so the queue empties one archive at a time and
    /// then finishes.
    /// </summary>
    public void OnStartDownloadNewUpdate(bool isLocal)
    {
        if (downloadUrlDic.Count <= 0)
        {// 更新结束
            OnHotUpdateFinished();
        }
        else
        {// 继续下载
            int type = 0;
            string _dataUrl = string.Empty;
            foreach (var item in downloadUrlDic)
            {
                type = item.Key;
                _dataUrl = item.Value;
                break;
            }
            // The entry leaves the queue before downloading, so a retry reuses its own url
            // argument and cannot queue the same archive twice.
            downloadUrlDic.Remove(type);
            StartCoroutine(DoDownloadNewUpdate(type, _dataUrl, isLocal));
        }
    }

    IEnumerator DoDownloadNewUpdate(int type, string url, bool isLocal)
    {
        Debug.Log("Download : " + url);
        WWW www = new WWW(url);

        while (!www.isDone)
        {
            // "{1:F}" prints two decimals, so progress 0.4567 shows as "45.67%".
            string progressMessage = string.Format("{0} {1:F}%", StaticDataManager.languageLib.GetLanaguage("uiText_downloadingData"), www.progress * 100f);
            if (isLocal)
            {
                progressMessage = string.Format("{0} {1:F}%", StaticDataManager.languageLib.GetLanaguage("uiText_downloadingDataLocal"), www.progress * 100f);
            }
            UIManager.instance.hotUpdatePanel.OnUpdateProcess(www.progress, progressMessage);
            yield return null;
        }

        if (string.IsNullOrEmpty(www.error))
        {
            UIManager.instance.hotUpdatePanel.OnUpdateZip();

            if (!Directory.Exists(Config.PersistentPath + "/tempFolder"))
            {
                Directory.CreateDirectory(Config.PersistentPath + "/tempFolder");
            }

			File.WriteAllBytes(Config.PersistentPath + "/tempFolder/tempFile.zip", www.bytes);

            ZipEntry zip = null;
            ZipInputStream zipInStream = null;
			zipInStream = new ZipInputStream(File.OpenRead(Config.PersistentPath + "/tempFolder/tempFile.zip"));

            int doneCount = 0;
            // Yields a frame after each batch of entries, with each later batch size random in
            // 7..11. After 10 entries and a new count of 9, the next pause comes at entry 18.
            int randomWhileCount = 10;
            while ((zip = zipInStream.GetNextEntry()) != null)
            {
                UnzipFile(zip, zipInStream, Config.PersistentPath);
                doneCount++;
                if (doneCount % randomWhileCount == 0)
                {
                    randomWhileCount = UnityEngine.Random.Range(7, 12);
                    yield return new WaitForEndOfFrame();
                }
            }
            // A close failure is logged with its message and rethrown, which stops the queue
            // before this archive's version is saved.
            try
            {
                zipInStream.Close();
            }
            catch (Exception ex)
            {
                Debug.Log("UnZip Error : " + ex.Message);
                throw ex;
            }

            // type selects which version file is written. It also updates the in-memory local
            // version that OnHotUpdateFinished reports.
            if (type == 0)
            {
                localExcelVer = serverExcelVer;
				DataUtils.SaveStringToPath(serverExcelVer, Config.PersistentPath + "/excelDataVER.bytes");
            }
            else if (type == 1)
            {
                localLevelVer = serverLevelVer;
				DataUtils.SaveStringToPath(serverLevelVer, Config.PersistentPath + "/levelDataVER.bytes");
            }

            OnStartDownloadNewUpdate(isLocal);
        }
        else
        {
            Debug.Log("On Load Data Failed : " + type + " :: " + www.error);
            // Retries the same archive with no attempt limit. The queue is untouched because this
            // entry was already removed.
            StartCoroutine(DoDownloadNewUpdate(type, url, isLocal));
        }
    }

    void OnHotUpdateFinished()
    {
		// Reports the final local versions, which include any archives unpacked during this run.
		UIManager.instance.hotUpdatePanel.OnHotupdateFinished(localAPKVer, localExcelVer, localLevelVer);
		Debug.Log("OnHotUpdateFinished");
        StartCoroutine(GetTimeServerUrl(0));
    }
    #endregion

    /// <summary>
    /// Looks up the time server address with up to five attempts. After the fifth failure
    /// TimeManager.timeURL is set to null.
    /// </summary>
    IEnumerator GetTimeServerUrl(int triedCount)
    {
        string url = addressPrefix + "timeServer.txt";
        Debug.Log("Start get time server url from : " + url);
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Got time server url : " + www.text.Trim());
            // The address is trimmed, so a trailing newline in timeServer.txt is not kept.
            TimeManager.timeURL = www.text.Trim();
        }
        else
        {
            if (triedCount > 3)
            {
                TimeManager.timeURL = null;
            }
            else
            {
                Debug.LogError("Get Time Server Error : " + www.error);
                triedCount++;
                StartCoroutine(GetTimeServerUrl(triedCount));
            }
        }
    }

	#region 文件解压
    /// <summary>
    /// Writes the entry most recently returned by GetNextEntry to dirPath. Read yields that entry's
    /// bytes until it returns 0, so this must run before the next GetNextEntry call.
    /// </summary>
    static void UnzipFile(ZipEntry zip, ZipInputStream zipInStream, string dirPath)
    {
        if (!String.IsNullOrEmpty(zip.Name))
        {
            string fileName = dirPath;
            fileName = fileName + "/" + zip.Name;

            fileName = fileName.Replace("\\", "/");

            // Entries that resolve outside dirPath, for example through "../", are logged and not
            // written.
            if (!IsInsideDirectory(fileName, dirPath))
            {
                Debug.LogWarning("Skip zip entry outside target folder : " + zip.Name);
                return;
            }
            
            if (IsDirectory(fileName))
            {
                if (!Directory.Exists(fileName))
                {
                    Directory.CreateDirectory(fileName);
                }
                return;
            }

            // An existing file is deleted first, and missing parent folders are created from the
            // part before the last '/'.
            FileStream writer = null;
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            string dir = fileName.Remove(fileName.LastIndexOf('/'));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            writer = File.Create(fileName);
            int size = 2048;

            byte[] data = new byte[2048];
            while (true)
            {
                size = zipInStream.Read(data, 0, data.Length);
                if (size > 0)
                {
                    writer.Write(data, 0, size);
                }
                else
                {
                    break;
                }
            }
            writer.Close();
        }
    }
    /// <summary>
    /// A trailing '/' is added to both full paths so a sibling folder sharing the prefix, such as
    /// "/p/abc" against base "/p/ab", does not match.
    /// </summary>
    static bool IsInsideDirectory(string path, string dirPath)
    {
        string basePath = Path.GetFullPath(dirPath).Replace("\\", "/").TrimEnd('/') + "/";
        string fullPath = Path.GetFullPath(path).Replace("\\", "/").TrimEnd('/') + "/";
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }
    /// <summary>
    /// Names ending in '/' are directory entries. The path is never empty here because it always
    /// starts with dirPath plus '/'.
    /// </summary>
    static bool IsDirectory(string path)
    {
        if (path[path.Length - 1] == '/')
        {
            return true;
        }
        return false;
    }
	#endregion 文件解压
}
