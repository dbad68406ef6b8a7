// Game class (from its call sites): keeps one player profile per user id on the FTP server (cloud save).
using System;
using System.Collections;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Server and login come from AOS_FTP_URL, AOS_FTP_USER and AOS_FTP_PASS. FtpClient blocks, so it
/// runs on a worker thread; the callback comes back on the main thread.
/// </summary>
public class FtpManager : SingletonMonoBehaviour<FtpManager>
{
    public void FtpUserInfoDownload(string userId, Action<FtpUserResult> onResult)
    {
        FtpUserResult result = NewResult(userId);
        byte[] bytes = null;
        Run(() => bytes = result.ftpClient.DownloadBytes(result.ftpPath), () =>
        {
            if (null != bytes)
            {
                result.userInfo = JsonUtility.FromJson<CPlayerData>(Encoding.UTF8.GetString(bytes));
                result.is_success = null != result.userInfo;
            }
            else    // no profile stored yet: a success without userInfo (UIDataSync shows "No data")
                result.is_success = result.ftpClient.ResponseCode == System.Net.FtpStatusCode.ActionNotTakenFileUnavailable;
        }, result, onResult);
    }

    public void FtpUseInfoUpload(string userId, CPlayerData data, Action<FtpUserResult> onResult)
    {
        FtpUserResult result = NewResult(userId);
        byte[] bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
        Run(() => result.is_success = result.ftpClient.UploadBytes(result.ftpPath, bytes), () =>
        {
            if (result.is_success)
                result.userInfo = data;
        }, result, onResult);
    }

    static FtpUserResult NewResult(string userId)
    {
        FtpUserResult result = new FtpUserResult();
        result.ftpClient = new FtpClient(Env("AOS_FTP_URL", "ftp://127.0.0.1:2121/").TrimEnd('/'),
            Env("AOS_FTP_USER", "anonymous"), Env("AOS_FTP_PASS", string.Empty));
        result.ftpPath = userId + ".json";
        return result;
    }

    static string Env(string name, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }

    void Run(Action work, Action done, FtpUserResult result, Action<FtpUserResult> onResult)
    {
        StartCoroutine(RunProc(Task.Run(work), done, result, onResult));
    }

    IEnumerator RunProc(Task task, Action done, FtpUserResult result, Action<FtpUserResult> onResult)
    {
        while (!task.IsCompleted)
            yield return null;
        done();
        result.is_complete = true;
        onResult(result);
    }
}
