/*
 * Gives the platform's streaming-assets and persistent-data folders, and parses the patch-list XML
 * into a RequestInfo with one RequestFileInfo per file element.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// Folders and file formats of the updater.
/// </summary>
public static class UpdaterUtils
{
    public static string streamingAsset
    {
        get { return Application.streamingAssetsPath; }
    }

    public static string persistentDataPath
    {
        get { return Application.persistentDataPath; }
    }

    /// <summary>
    /// Reads Patches.xml: &lt;Patches packversion="2"&gt;&lt;file name="2.zip" crc="1a2b3c4d" size="120"/&gt;...&lt;/Patches&gt;.
    /// </summary>
    public static RequestInfo ParseRequestInfo(string xml)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver set, external DTDs and entities named in the XML are not fetched.
        doc.XmlResolver = null;
        doc.LoadXml(xml);
        RequestInfo info = new RequestInfo();
        // GetAttribute returns "" for an absent attribute, so int.Parse throws when packversion is
        // missing; size below behaves the same.
        info.packversion = int.Parse(doc.DocumentElement.GetAttribute("packversion"));
        // SelectNodes("file") matches only direct children of the root element, so file elements
        // nested deeper are not read.
        foreach (XmlElement file in doc.DocumentElement.SelectNodes("file"))
        {
            RequestFileInfo fileinfo = new RequestFileInfo();
            fileinfo.name = file.GetAttribute("name");
            fileinfo.crc = file.GetAttribute("crc");
            fileinfo.size = long.Parse(file.GetAttribute("size"));
            info.filelist.Add(fileinfo);
        }
        return info;
    }
}
