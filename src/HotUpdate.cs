/*
 * Checks PlayFab-hosted version numbers and, when the server's are newer, downloads and unpacks
 * the excel and level data archives into the persistent folder, then hands off to game asset
 * preloading. StartUpdate asks PlayFab for a download URL for ver.txt, and LoadVerTxt compares its
 * first two lines with the versions stored in excelDataVER.bytes and levelDataVER.bytes. Excel
 * data is fetched first and then chains into level data if that also needs updating; both routes
 * end in OnHotUpdateFinished. LoadVerTxt fills basePrefix, excelServerVerStr and
 * levelServerVerStr, and the URL builders depend on them. A failed PlayFab URL request restarts
 * from the version lookup, and a failed download retries the same URL with no limit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using PlayFab;
using PlayFab.ClientModels;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.UI;

/// <summary>
/// Reached through the static instance, which Awake points at the most recently awakened component.
/// </summary>
public class HotUpdate : MonoBehaviour {

    /// <summary>
    /// Stays null until Awake has run on a HotUpdate component.
    /// </summary>
    public static HotUpdate instance = null;

    public Text logLabel;

    /// <summary>
    /// Set by LoadVerTxt, and true only when the server version is strictly newer than the stored
    /// one.
    /// </summary>
    public bool isLoadExcelData = false;
    public bool isLoadLevelData = false;
    /// <summary>
    /// Folder prefix made from the first two parts of the server excel version, zero-padded to 2
    /// and 3 digits. It is used for the level archive key too.
    /// </summary>
    string basePrefix;

    /// <summary>
    /// Full server version strings such as "03_012_00045". They are written to the version files
    /// only after their archive is fully unpacked.
    /// </summary>
    public string excelServerVerStr = string.Empty;
    public string levelServerVerStr = string.Empty;

    void Awake()
    {
        instance = this;
    }

    public void StartUpdate()
    {
        // The label must be assigned in the scene, because every step writes its progress text to
        // it.
        logLabel.gameObject.SetActive(true);
        GetVerText();
    }

    void GetVerText()
    {
        logLabel.text = StaticDataManager.languageLib.GetLanaguage("uiText_Hotupdate_loadingVerUrl");
        // Asks PlayFab for a direct (non-CDN) URL for ver.txt. The result arrives through one of
        // the two callbacks below.
        var request = new GetContentDownloadUrlRequest { Key = "ver.txt", ThruCDN = false };
        PlayFabClientAPI.GetContentDownloadUrl(request, OnGetVerUrlSuccess, OnGetVerUrlFailed);
    }

    void OnGetVerUrlSuccess(GetContentDownloadUrlResult result)
    {
        Debug.Log(result.URL);
        StartCoroutine(LoadVerTxt(result.URL));
    }

    void OnGetVerUrlFailed(PlayFabError error)
    {
        // Retries immediately, with no delay and no attempt limit.
        GetVerText();
        Debug.LogError(error.Error);
    }

    /// <summary>
    /// Downloads ver.txt, decides which archives are newer, and starts the first needed download or
    /// finishes.
    /// </summary>
    private IEnumerator LoadVerTxt(string _verUrl)
    {
        logLabel.text = StaticDataManager.languageLib.GetLanaguage("uiText_Hotupdate_loadingVerContent");
        WWW www = new WWW(_verUrl);
        yield return www;
        Debug.Log(www.text);

        if (string.IsNullOrEmpty(www.error))
        {
            // With no stored file the local version counts as 00_000_00000, so any server version
            // with a nonzero part is treated as newer.
            string localExcelVer = "00_000_00000";
            if (File.Exists(Config.PersistentPath + "/excelDataVER.bytes"))
            {
                Byte[] bytes = File.ReadAllBytes(Config.PersistentPath + "/excelDataVER.bytes");
                localExcelVer = DataUtils.GetString(bytes).Trim();
            }

            string localLevelVer = "00_000_00000";
            if (File.Exists(Config.PersistentPath + "/levelDataVER.bytes"))
            {
                Byte[] bytes = File.ReadAllBytes(Config.PersistentPath + "/levelDataVER.bytes");
                localLevelVer = DataUtils.GetString(bytes).Trim();
            }

            // ver.txt needs at least two lines, excel version first and level version second. Each
            // line must have three underscore-separated parts, or the indexing below throws.
            string[] contents = www.text.Split('\n');
            string serverExcelVer = contents[0].Trim();
            string serverLevelVer = contents[1].Trim();
            string[] serverExcelVerArray = serverExcelVer.Split('_');
            int serverExcelDataPre1 = Fun.GetInt(serverExcelVerArray[0]);
            int serverExcelDataPre2 = Fun.GetInt(serverExcelVerArray[1]);
            int serverExcelDataCode = Fun.GetInt(serverExcelVerArray[2]);

            string[] localVerArray = localExcelVer.Split('_');
            int localExcelDataPre1 = Fun.GetInt(localVerArray[0]);
            int localExcelDataPre2 = Fun.GetInt(localVerArray[1]);
            int localExcelDataCode = Fun.GetInt(localVerArray[2]);

            string[] serverLevelVerArray = serverLevelVer.Split('_');
            int serverLevelDataPre1 = Fun.GetInt(serverLevelVerArray[0]);
            int serverLevelDataPre2 = Fun.GetInt(serverLevelVerArray[1]);
            int serverLevelDataCode = Fun.GetInt(serverLevelVerArray[2]);

            string[] localLevelVerArray = localLevelVer.Split('_');
            int localLevelDataPre1 = Fun.GetInt(localLevelVerArray[0]);
            int localLevelDataPre2 = Fun.GetInt(localLevelVerArray[1]);
            int localLevelDataCode = Fun.GetInt(localLevelVerArray[2]);

            Debug.Log("Excel ver : " + localExcelVer + " :: " + serverExcelVer);
            Debug.Log("Level ver : " + localLevelVer + " :: " + serverLevelVer);

            isLoadExcelData = false;
            // Compares the three parts in order. Local 01_002_00009 against server 01_003_00001
            // gives equal first parts and 3 > 2, so a download is needed. An equal or older server
            // version leaves the flag false.
            if (serverExcelDataPre1 > localExcelDataPre1 || (serverExcelDataPre1 == localExcelDataPre1 && (serverExcelDataPre2 > localExcelDataPre2 || (serverExcelDataPre2 == localExcelDataPre2 && serverExcelDataCode > localExcelDataCode))))
            {
                isLoadExcelData = true;
            }

            isLoadLevelData = false;
            if (serverLevelDataPre1 > localLevelDataPre1 || (serverLevelDataPre1 == localLevelDataPre1 && (serverLevelDataPre2 > localLevelDataPre2 || (serverLevelDataPre2 == localLevelDataPre2 && serverLevelDataCode > localLevelDataCode))))
            {
                isLoadLevelData = true;
            }

            // For example, server excel version "3_12_00045" gives basePrefix "03_012".
            basePrefix = string.Format("{0:D2}", serverExcelDataPre1) + "_" + string.Format("{0:D3}", serverExcelDataPre2);

            excelServerVerStr = serverExcelVer;
            levelServerVerStr = serverLevelVer;

            // Only one download starts here. The level update follows the excel one through the
            // isLoadLevel argument passed along.
            if (isLoadExcelData)
            {
                logLabel.text = StaticDataManager.languageLib.GetLanaguage("uiText_Hotupdate_loadingExcelUrl");
                GetExcelDataUrl();
            }
            else if (isLoadLevelData)
            {
                logLabel.text = StaticDataManager.languageLib.GetLanaguage("uiText_Hotupdate_loadingLevelUrl");
                GetLevelDataUrl();
            }
            else
            {
                OnHotUpdateFinished();
            }
        }
        else
        {
            Debug.LogWarning("Load ver text failed : " + www.error);
            // Starts a fresh coroutine on the same URL and lets this one end. There is no attempt
            // limit.
            StartCoroutine(LoadVerTxt(_verUrl));
        }
    }

    void GetExcelDataUrl()
    {
        // The third part is used exactly as written, leading zeros included, e.g.
        // "03_012/excelData_00045.zip".
        string downloadURL = basePrefix + "/excelData_" + excelServerVerStr.Split('_')[2] + ".zip";

        var request = new GetContentDownloadUrlRequest { Key = downloadURL };
        PlayFabClientAPI.GetContentDownloadUrl(request, OnGetExcelDataUrlSuccess, OnGetExcelUrlFailed);
    }

    void OnGetExcelDataUrlSuccess(GetContentDownloadUrlResult result)
    {
        Debug.Log(result.URL);
        // No levelUrl is passed, so after unpacking, DoLoadExcelData looks up the level URL
        // through PlayFab itself.
        LoadExcelData(result.URL, excelServerVerStr, isLoadLevelData, levelServerVerStr);
    }

    void OnGetExcelUrlFailed(PlayFabError error)
    {
        GetVerText();
        Debug.LogError(error.Error);
    }

    /// <summary>
    /// Public entry that downloads from a known URL. When levelUrl is given, the later level
    /// download skips the PlayFab lookup.
    /// </summary>
    public void LoadExcelData(string _dataUrl, string excelServerVer, bool isLoadLevel, string levelServerVer, string levelUrl = "")
    {
        StartCoroutine(DoLoadExcelData(_dataUrl, excelServerVer, isLoadLevel, levelServerVer, levelUrl));
    }

    private IEnumerator DoLoadExcelData(string _dataUrl, string excelServerVer, bool isLoadLevel, string levelServerVer, string levelUrl = "")
    {
        // The localized text is expected to contain a {0} slot, which receives the percentage from
        // 0 to 100.
        logLabel.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_Hotupdate_loadingExcelContent"), 0);

        WWW www = new WWW(_dataUrl);
        while (!www.isDone)
        {
            logLabel.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_Hotupdate_loadingExcelContent"), www.progress * 100f);
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            if (!Directory.Exists(Config.PersistentPath + "/tempFolder"))
            {
                Directory.CreateDirectory(Config.PersistentPath + "/tempFolder");
            }

            // The whole download is kept in one temp file that the excel and level routes
            // overwrite in turn.
            File.WriteAllBytes(Config.PersistentPath + "/tempFolder/tempFile.zip", www.bytes);

            ZipEntry zip = null;
            ZipInputStream zipInStream = null;
            zipInStream = new ZipInputStream(File.OpenRead(Config.PersistentPath + "/tempFolder/tempFile.zip"));

            int doneCount = 0;
            // Yields a frame after each batch of entries, and each later batch size is random in
            // 7..11 (Range's int upper bound is exclusive). After 10 entries, for example, a new
            // count of 8 makes the next pause come at entry 16.
            int randomWhileCount = 10;
            while ((zip = zipInStream.GetNextEntry()) != null)
            {
                UnzipFile(zip, zipInStream, Config.PersistentPath);
                doneCount++;
                Debug.Log(doneCount);
                if (doneCount % randomWhileCount == 0)
                {
                    randomWhileCount = UnityEngine.Random.Range(7, 12);
                    yield return new WaitForEndOfFrame();
                }
            }
            // A close failure is logged and rethrown, which ends this coroutine before the version
            // is saved.
            try
            {
                zipInStream.Close();
            }
            catch (Exception ex)
            {
                Debug.Log("UnZip Error");
                throw ex;
            }
            // The version is stored only after every entry is unpacked. An interrupted unpack
            // keeps the old version, so the archive is fetched again next time.
            DataUtils.SaveStringToPath(excelServerVer, Config.PersistentPath + "/excelDataVER.bytes");

            if (isLoadLevel)
            {
                // An empty levelUrl means the level archive's URL must first be requested from
                // PlayFab.
                if (string.IsNullOrEmpty(levelUrl))
                {
                    logLabel.text = StaticDataManager.languageLib.GetLanaguage("uiText_Hotupdate_loadingLevelUrl");
                    GetLevelDataUrl();
                }
                else
                {
                    LoadLevelData(levelUrl, levelServerVer);
                }
            }
            else
            {
                OnHotUpdateFinished();
            }
        }
        else
        {
            Debug.Log("On Load Excel Data Failed : " + www.error);
            // Retries the same download with no attempt limit.
            StartCoroutine(DoLoadExcelData(_dataUrl, excelServerVer, isLoadLevel, levelServerVer, levelUrl));
        }
    }

    void GetLevelDataUrl()
    {
        // Combines basePrefix, which comes from the excel version, with the third part of the
        // level version.
        string downloadURL = basePrefix + "/levelData_" + levelServerVerStr.Split('_')[2] + ".zip";

        var request = new GetContentDownloadUrlRequest { Key = downloadURL };
        PlayFabClientAPI.GetContentDownloadUrl(request, OnGetLevelDataUrlSuccess, OnGetLevelUrlFailed);
    }

    void OnGetLevelDataUrlSuccess(GetContentDownloadUrlResult result)
    {
        Debug.Log(result.URL);
        LoadLevelData(result.URL, levelServerVerStr);
    }

    void OnGetLevelUrlFailed(PlayFabError error)
    {
        GetVerText();
        Debug.LogError(error.Error);
    }

    public void LoadLevelData(string _dataUrl, string levelServerVer)
    {
        StartCoroutine(DoLoadLevelData(_dataUrl, levelServerVer));
    }

    /// <summary>
    /// Mirrors DoLoadExcelData for the level archive. The level download is always the last one.
    /// </summary>
    private IEnumerator DoLoadLevelData(string _dataUrl, string lastestVerStr)
    {
        logLabel.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_Hotupdate_loadingLevelContent"), 0);

        WWW www = new WWW(_dataUrl);
        while (!www.isDone)
        {
            logLabel.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_Hotupdate_loadingLevelContent"), www.progress * 100f);
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            if (!Directory.Exists(Config.PersistentPath + "/tempFolder"))
            {
                Directory.CreateDirectory(Config.PersistentPath + "/tempFolder");
            }

            File.WriteAllBytes(Config.PersistentPath + "/tempFolder/tempFile.zip", www.bytes);

            ZipEntry zip = null;
            ZipInputStream zipInStream = new ZipInputStream(File.OpenRead(Config.PersistentPath + "/tempFolder/tempFile.zip"));

            int doneCount = 0;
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
            try
            {
                zipInStream.Close();
            }
            catch (Exception ex)
            {
                Debug.Log("UnZip Error");
                throw ex;
            }
            DataUtils.SaveStringToPath(lastestVerStr, Config.PersistentPath + "/levelDataVER.bytes");

            OnHotUpdateFinished();
        }
        else
        {
            Debug.Log("On Load Level Data Failed : " + www.error);
            StartCoroutine(DoLoadLevelData(_dataUrl, lastestVerStr));
        }
    }

    private void OnHotUpdateFinished()
    {
        logLabel.text = StaticDataManager.languageLib.GetLanaguage("uiText_Hotupdate_loadingLocalContent");
        StartCoroutine(PreloadGameAsset());
    }

    private IEnumerator PreloadGameAsset()
    {
        // The short wait gives the label a frame to show the local-loading text before preloading
        // starts.
        yield return new WaitForSeconds(0.1f);
        GameStarter.instance.PreloadGameAsset();
    }

    /// <summary>
    /// Lets other code write its own progress text to the same label.
    /// </summary>
    public void UpdateMessage(string value)
    {
		logLabel.text = value;
    }

    /// <summary>
    /// Writes the entry most recently returned by GetNextEntry to dirPath. It must run before the
    /// next GetNextEntry call, because Read returns that entry's bytes until it reaches 0.
    /// </summary>
    static void UnzipFile(ZipEntry zip, ZipInputStream zipInStream, string dirPath)
    {
        if (!String.IsNullOrEmpty(zip.Name))
        {
            string fileName = dirPath;
            fileName = fileName + "/" + zip.Name;

            // Converts backslashes in entry names to '/', so the directory test and the
            // parent-folder split below work.
            fileName = fileName.Replace("\\", "/");

            // Skips entries whose resolved path lands outside dirPath, such as names containing
            // "../".
            if (!IsInsideDirectory(fileName, dirPath))
            {
                Debug.LogWarning("Skip zip entry outside target folder : " + zip.Name);
                return;
            }

            // An entry whose name ends in '/' only creates its folder, and has no data to copy.
            if (IsDirectory(fileName))
            {
                if (!Directory.Exists(fileName))
                {
                    Directory.CreateDirectory(fileName);
                }
                return;
            }

            FileStream writer = null;
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            // The parent folder is everything before the last '/', and is created if it is
            // missing, so nested entries can be written.
            string dir = fileName.Remove(fileName.LastIndexOf('/'));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            writer = File.Create(fileName);
            int size = 2048;

            byte[] data = new byte[2048];
            // Copies in 2 KB chunks until Read returns 0 at the end of the entry.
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
    /// Resolves both paths and adds a trailing '/' before the prefix test. That way base "/p/ab/"
    /// does not match "/p/abc/x/", while "/p/ab/x/" does.
    /// </summary>
    static bool IsInsideDirectory(string path, string dirPath)
    {
        string basePath = Path.GetFullPath(dirPath).Replace("\\", "/").TrimEnd('/') + "/";
        string fullPath = Path.GetFullPath(path).Replace("\\", "/").TrimEnd('/') + "/";
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }
    /// <summary>
    /// Expects a non-empty path. UnzipFile always passes dirPath plus "/" plus a name.
    /// </summary>
    static bool IsDirectory(string path)
    {
        if (path[path.Length - 1] == '/')
        {
            return true;
        }
        return false;
    }
}
