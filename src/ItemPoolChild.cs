using System.IO.MemoryMappedFiles;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using DG;
using DG.Tweening;
public class ItemPoolChild : MonoBehaviour {
    /// <summary>
    /// Public, so Unity serializes it and other scripts can set it; defaults to zero.
    /// </summary>
    public int index;
}
