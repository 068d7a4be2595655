/*
 * Holds a chat tab cell's label text, close transform and background image references.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatTabCellManifest {	
	[UIManifestComment("name")]
	public Text name;
	[UIManifestComment("close")]
	public Transform close;
	[UIManifestComment("bg")]
	public SImage m_bg;
}
