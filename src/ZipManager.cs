/*
 * Unzips a batch of queued zips on one background thread while publishing progress through static
 * fields. Callers queue zips with Enqueue, then call StartUnZips with the folders. The worker
 * extracts the zips in queue order and stops at the first failure.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Unzips the queued patch zips into the patch folder on a worker thread; GameUpdater polls the
/// progress. message is the file being unzipped, or the error.
/// </summary>
public static class ZipManager
{
    private static readonly List<RequestFileInfo> m_zips = new List<RequestFileInfo>();

    public static volatile bool isDone;
    public static volatile bool isError;
    public static volatile string message = string.Empty;
    public static long loadedSize;
    public static long totalSize;

    public static void Enqueue(RequestFileInfo fileinfo)
    {
        // Once a run has ended, the next Enqueue drops the old list before adding.
        if (isDone || isError)
        {
            m_zips.Clear();
        }
        isDone = isError = false;
        m_zips.Add(fileinfo);
    }

    public static void StartUnZips(string fromDir, string toDir, bool deleteZip)
    {
        // The worker gets its own snapshot, leaving the list free for the next batch.
        RequestFileInfo[] zips = m_zips.ToArray();
        m_zips.Clear();
        isDone = isError = false;
        message = string.Empty;
        loadedSize = 0;
        totalSize = 0;
        // totalSize sums the declared sizes, e.g. zips of 300 and 700 give 1000.
        foreach (RequestFileInfo zip in zips)
        {
            totalSize += zip.size;
        }
        new Thread(() => UnZips(zips, fromDir, toDir, deleteZip)) { IsBackground = true }.Start();
    }

    private static void UnZips(RequestFileInfo[] zips, string fromDir, string toDir, bool deleteZip)
    {
        try
        {
            FastZipEvents events = new FastZipEvents();
            events.ProcessFile = (sender, e) => message = Path.GetFileName(e.Name);
            FastZip fastZip = new FastZip(events);
            foreach (RequestFileInfo zip in zips)
            {
                string path = Path.Combine(fromDir, zip.name);
                fastZip.ExtractZip(path, toDir, null);
                if (deleteZip)
                {
                    File.Delete(path);
                }
                // Progress moves by whole zips, e.g. 0, then 300, then 1000.
                Interlocked.Add(ref loadedSize, zip.size);
            }
            isDone = true;
        }
        catch (System.Exception e)
        {
            // Remaining zips are skipped, and isDone stays false.
            message = e.Message;
            isError = true;
        }
    }
}
