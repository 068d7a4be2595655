/*
 * Binds a horizontal looping list and three transforms by the keys in their UIManifestComment
 * attributes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SingInPanelManifest {
	[UIManifestComment("scrollview")]
	public LoopHorizontalScrollView scrollView; 	// horizontalview
	[UIManifestComment("get")]
	public Transform get; 	// get
	[UIManifestComment("geted")]
	public Transform geted; 	// geted
	[UIManifestComment("double")]
	public Transform doubleget; 	// double
	// Property_Endl
}
