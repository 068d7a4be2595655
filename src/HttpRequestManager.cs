/*
 * Downloads a batch of patch files in order, checking each by size and an optional CRC-32.
 * EnqueueRequest adds each file's size to totalSize and counts files already complete on disk into
 * loadedSize. StartRequest then runs the Download coroutine, which ends with isDone, or at the
 * first failure with isError and errorMessage. The next EnqueueRequest after either outcome starts
 * a new batch.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using UnityEngine;

/// <summary>
/// Downloads the queued patch zips one after another with WWW, on a hidden object that runs the
/// coroutine. A file already in the folder with its size and CRC counts as loaded and is skipped.
/// </summary>
public static class HttpRequestManager
{
    private class Request
    {
        public RequestFileInfo info;
        public string url;
        public string path;
    }

    private class Runner : MonoBehaviour
    {
    }

    private static readonly List<Request> m_requests = new List<Request>();
    private static Runner m_runner;

    public static long totalSize { get; private set; }
    public static long loadedSize { get; private set; }
    public static bool isDone { get; private set; }
    public static bool isError { get; private set; }
    public static string errorMessage { get; private set; }

    public static void EnqueueRequest(RequestFileInfo fileinfo, string url, string localDir)
    {
        if (isDone || isError)
        {
            m_requests.Clear();
            totalSize = loadedSize = 0;
            isDone = isError = false;
            errorMessage = null;
        }
        Request request = new Request();
        request.info = fileinfo;
        request.url = url + "/" + fileinfo.name;
        request.path = Path.Combine(localDir, fileinfo.name);
        totalSize += fileinfo.size;
        // A file already present with its size and CRC is counted as loaded and never queued; with
        // sizes 100 and 200 and only the first present, totalSize is 300 and loadedSize is 100.
        if (IsComplete(request.path, fileinfo))
        {
            loadedSize += fileinfo.size;
        }
        else
        {
            m_requests.Add(request);
        }
    }

    public static void StartRequest()
    {
        // The runner is created once and kept across scene loads so the coroutine keeps running.
        if (m_runner == null)
        {
            GameObject go = new GameObject("HttpRequestManager");
            Object.DontDestroyOnLoad(go);
            m_runner = go.AddComponent<Runner>();
        }
        m_runner.StartCoroutine(Download());
    }

    private static IEnumerator Download()
    {
        while (m_requests.Count > 0)
        {
            // The head request stays queued until it is verified, so loadedSize grows only after a
            // file passes.
            Request request = m_requests[0];
            WWW www = new WWW(request.url);
            yield return www;
            if (www.error != null)
            {
                Fail(string.Format("download {0} failed\nerror:{1}", request.url, www.error));
                yield break;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(request.path));
            File.WriteAllBytes(request.path, www.bytes);
            if (!IsComplete(request.path, request.info))
            {
                // The file is removed before failing, so no mismatched file stays in the folder.
                File.Delete(request.path);
                Fail(string.Format("download {0} failed\nerror:size or crc does not match", request.url));
                yield break;
            }
            loadedSize += request.info.size;
            m_requests.RemoveAt(0);
        }
        isDone = true;
    }

    private static void Fail(string message)
    {
        errorMessage = message;
        isError = true;
        m_requests.Clear();
    }

    private static bool IsComplete(string path, RequestFileInfo info)
    {
        if (!File.Exists(path) || new FileInfo(path).Length != info.size)
        {
            return false;
        }
        // Without a CRC, a size match alone counts as complete.
        if (string.IsNullOrEmpty(info.crc))
        {
            return true;
        }
        Crc32 crc = new Crc32();
        crc.Update(File.ReadAllBytes(path));
        // The CRC is compared as eight lowercase hex digits, so the config value may use either
        // case but must keep its leading zeros.
        return crc.Value.ToString("x8") == info.crc.ToLowerInvariant();
    }
}
