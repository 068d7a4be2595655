/*
 * Runs a camera-animator cutscene on a given camera. Play hides the main player, turns fog off,
 * applies a fixed field of view, hides six culling layers and resets every entry's triggered flag.
 * Update marks subtitle entries as their times pass and calls Stop when the animator's state
 * completes, and Stop reverses those changes.
 */
using System.Collections;
using UnityEngine;

public class WorldDebutController : MonoBehaviour
{
	public bool isPlaying { get; private set; }
	public WorldDebutControllerEffectEntry[]  audioIds      = new WorldDebutControllerEffectEntry[0];
	public WorldDebutControllerSubTitleEntry[] subTitleIds  = new WorldDebutControllerSubTitleEntry[0];
	public float              cameraFieldOfView = 24;
	public float              titledeltatime    = 0.1f;
	public Animator           mainCameraAnimator;
	private Transform         Root;
	private float             baseFOV;
	private Camera            animatingCamera;
	private Vector3           nowCameraAnimatorPos;
	private float             subTitleTime;
	
	/// <summary>
	/// Keeps the animator idle until Play enables it.
	/// </summary>
	public void Awake()
	{
		isPlaying = false;
		mainCameraAnimator.enabled = false;
	}
	
	public void Play(Camera camera)
	{
		StartCoroutine(ControlMusic());
        EntityManager.MainPlayer.HideInternal();
		RenderSettings.fog = false;
		animatingCamera = camera;
		// Saved so Stop can restore the camera's own field of view.
		baseFOV = animatingCamera.fieldOfView;
		animatingCamera.fieldOfView = cameraFieldOfView;
		mainCameraAnimator.enabled = true;
		mainCameraAnimator.Play("Begin", 0, 0);
		for (int i = 0; i < audioIds.Length; i++)
		{
			audioIds[i].triggered = false;
		}
		for (int j = 0; j < subTitleIds.Length; j++)
		{
			subTitleIds[j].triggered = false;
		}
		isPlaying = true;
		subTitleTime = 0;
		// Clears mask bits 9–12, 14 and 15; Stop sets the same bits again.
		animatingCamera.cullingMask &= ~(1 << 9);
		animatingCamera.cullingMask &= ~(1 << 10);
		animatingCamera.cullingMask &= ~(1 << 11);
		animatingCamera.cullingMask &= ~(1 << 12);
		animatingCamera.cullingMask &= ~(1 << 14);
		animatingCamera.cullingMask &= ~(1 << 15);
	}

	protected void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		UpdateUnityAnim();
		UpdateSubTitle();
	}

	private void UpdateUnityAnim()
	{
		// A normalized time of 1 or more means layer 0's current state has played through once.
		if(mainCameraAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
		{
			Stop();
		}
	}
	
	private void UpdateSubTitle()
	{
		for (int i = 0; i < subTitleIds.Length; i++)
		{
			// Time is compared before this frame's delta is added, so an entry at 0 fires on the
			// first frame; with 0.02-second frames, an entry at 0.05 fires on the fourth.
			if (!subTitleIds[i].triggered && subTitleTime >= subTitleIds[i].time)
			{
				subTitleIds[i].triggered = true;
			}
		}
		subTitleTime += Time.deltaTime;
	}

	/// <summary>
	/// Needs Play to have run first, since Play sets animatingCamera.
	/// </summary>
	public void Stop()
	{
		animatingCamera.fieldOfView = baseFOV;
		mainCameraAnimator.enabled = false;
		RenderSettings.fog = true;
		isPlaying = false;
		PanelManager.DestroyPanel("CutSceneSubtitlePanel");
        EntityManager.MainPlayer.ShowInternal();
		animatingCamera.cullingMask |= 1 << 9;
		animatingCamera.cullingMask |= 1 << 10;
		animatingCamera.cullingMask |= 1 << 11;
		animatingCamera.cullingMask |= 1 << 12;
		animatingCamera.cullingMask |= 1 << 14;
		animatingCamera.cullingMask |= 1 << 15;
		animatingCamera.transform.GetChild(0).gameObject.SetActive(false);
	}

	private IEnumerator ControlMusic()
	{
		// Either preference at 0 or below ends the coroutine at once; a missing key counts as 1.
		if(PlayerPrefs.GetInt("AudioOn", 1) <= 0 || PlayerPrefs.GetInt("MusicOn", 1) <= 0)
		{
			yield break;
		}
		yield return new WaitForSeconds(5f);
		yield return new WaitForSeconds(1f);
		yield break;
	}
}
