/*
 * Runs the closing cutscene. initMe freezes the current frame into a texture on the frontScreen
 * plane, then swaps the UI for the 3D control room. From there, timed Invoke calls, coroutines and
 * DOTween tweens drive everything else. Measured from the start of the light sequence, the face
 * appears at 14 s, the camera and broom sequence starts at 15 s, the broom sweeps at 21 s and the
 * lights go out at 35 s, after which the fade-in reveal plays. The sounds array is indexed up to
 * 7, so it needs at least eight entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class FinaleScript : MonoBehaviour
{
	public GameObject frontScreen;
	public GameObject controlRoom;
	public GameObject mainCanvas;
	public GameObject thisCam;
	public AudioSource[] sounds;
	public Transform[] computerScreens;
	public GameObject finalScreen;
	public Material redScreen;
	public Transform[] mapDots;
	public GameObject virusText;
	public Transform sparks;
	public Transform broom;
	/// <summary>
	/// The looping light flicker built in startLightSequence; it stops only when ShutOffLight kills
	/// all tweens.
	/// </summary>
	private Sequence lightSeq;
	public Light[] lights;
	public GameObject blackOut;
	public Sprite winkSprite;
	public AudioClip whistle2;
	public GameObject uploadingVirus;
	public GameObject finalClicky;
	public Image blackFore;

	/// <summary>
	/// Hides the screenshot plane until takeSnapshot fills it, replaces the assigned canvas and
	/// camera with the tagged ones, and shrinks every map dot to zero so MapDots can grow them
	/// later.
	/// </summary>
	void Start ()
	{

		frontScreen.SetActive (false);
		mainCanvas = GameObject.FindGameObjectWithTag ("MainCanvas");
		thisCam = GameObject.FindGameObjectWithTag ("MainCamera");

		foreach (Transform mapDot in mapDots) {
			mapDot.localScale = Vector3.zero;
		}

	}

	public void ReloadGame() {
		// Loads the scene at build index 0.
		SceneManager.LoadScene(0);
	}

	/// <summary>
	/// Entry point of the finale. Each slider under uploadingVirus fills to 1 over 27 s and calls
	/// VirusDone when done, so VirusDone runs once per slider; FinalClicky follows at 32 s.
	/// </summary>
	public void initMe()
	{
		sounds [4].Play ();
		StartCoroutine (takeSnapshot ());

		Slider[] allSliders = uploadingVirus.GetComponentsInChildren<Slider> ();
		foreach (Slider mySlider in allSliders) {
			mySlider.DOValue (1f, 27f).OnComplete (VirusDone);
		}

		Invoke ("FinalClicky", 32f);
	}

	void initScreenshotObject ()
	{
		// The plane's distance from the camera.
		float planeDistance = thisCam.GetComponent<Camera>().nearClipPlane + 2f;

		// Position our screenshot object along camera forward and a little
		// inward based on the plane distance.
		frontScreen.transform.position = thisCam.transform.position +
			(thisCam.transform.forward * planeDistance);

		// The vertical field of view of the camera in radians.
		float fieldOfView = thisCam.GetComponent<Camera>().fieldOfView * Mathf.Deg2Rad;
		// Height of the camera frustum at planeDistance, 2·tan(fov/2)·d; e.g. a 60° view at d =
		// 2.3 gives about 2.66, and the width is that times aspect, so the plane exactly covers
		// the view. It uses the field of view before hideCanvas starts tweening it.
		float verticalScale = Mathf.Tan(fieldOfView * 0.5f) * planeDistance * 2f;

		frontScreen.transform.localScale = new Vector3(
			verticalScale * thisCam.GetComponent<Camera>().aspect,
			verticalScale,
			0.5f);

		// Finally, activate our plane.

		frontScreen.SetActive (true);
	}

	public IEnumerator takeSnapshot ()
	{
		// Waiting for the end of the frame lets ReadPixels copy the fully rendered frame, UI
		// included.
		yield return new WaitForEndOfFrame ();

		Texture2D texture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels (new Rect (0.0f, 0.0f, Screen.width, Screen.height), 0, 0);
		// Apply uploads the read pixels so the material can sample them.
		texture.Apply ();

		Material newMat = new Material (Shader.Find ("Unlit/Texture"));
		newMat.SetTexture ("_MainTex", texture);
		frontScreen.GetComponent<MeshRenderer> ().material = newMat;

		// The plane is sized and placed before hideCanvas switches the view, so the frozen image
		// covers the screen while the canvas disappears behind it.
		initScreenshotObject ();

		hideCanvas ();
	}

	private void hideCanvas()
	{
		//hide canvas
		thisCam.GetComponent<Camera> ().orthographic = false;
		// The camera is switched to perspective just above, since the field-of-view tween and the
		// frustum maths only matter for a perspective camera.
		mainCanvas.SetActive (false);
		controlRoom.SetActive (true);

		startLightSequence ();

		// The 1 s delayed pitch to -90° and the endless ±1.5° yoyo bob run at once; the blendable
		// tween adds its offset on top instead of overriding the main rotation.
		thisCam.transform.DORotate (new Vector3(-90f, 0f, 0f), 4f).SetEase(Ease.OutQuad).SetDelay(1f);
		thisCam.transform.DOBlendableRotateBy (new Vector3 (-1.5f, 0f, 0f), 2f).SetEase (Ease.InOutQuad).SetLoops (-1, LoopType.Yoyo);
		thisCam.GetComponent<Camera>().DOFieldOfView (65f, 4f).SetEase (Ease.InExpo);
	}

	private void startLightSequence()
	{
		// All times here count from this call: the virus text blinks every 3 s, the sparks jump
		// every second, the face appears at 14 s and the final camera move starts at 15 s.
		InvokeRepeating ("SwitchVirusText", 0.5f, 3f);
		InvokeRepeating ("MoveSparks", 0f, 1f);
		Invoke ("FinalAnimation", 15f);
		Invoke ("ShowFinalScreen", 14f);
		StartCoroutine (ChangeScreens ());
		StartCoroutine (MapDots ());
		sounds [0].Play ();
		lightSeq = DOTween.Sequence ();
		lightSeq.Append (lights [0].DOIntensity (2f, 0.5f).SetEase (Ease.OutExpo));
		lightSeq.AppendInterval (0.5f);
		lightSeq.Append (lights [0].DOIntensity (0.7f, 0.5f).SetEase (Ease.OutExpo));
		// AppendInterval returns the sequence, so SetLoops(-1) makes the whole pulse of intensity
		// 2 then 0.7 repeat forever, once every 2 s.
		lightSeq.AppendInterval (0.5f).SetLoops (-1);
	}

	private void VirusDone()
	{
		// Stops the blinking and its sound; sounds[5] is the clip SwitchVirusText starts.
		sounds [7].Play ();
		CancelInvoke ("SwitchVirusText");
		sounds [5].Stop ();
	}

	private IEnumerator ChangeScreens()
	{
		yield return new WaitForSeconds (6f);
		// Turns on the screens one by one, 1 to 1.5 s apart, each with a random pitch between 0.8
		// and 1.
		foreach (Transform mesh in computerScreens) {
			mesh.gameObject.SetActive (true);
			mesh.GetComponent<AudioSource> ().pitch = Random.Range (0.8f, 1f);
			yield return new WaitForSeconds (Random.Range (1f, 1.5f));
		}
	}

	private void MoveSparks()
	{
		// Only x changes, to a random value in [-2, 2]; y and z are kept.
		sparks.position = new Vector3 (Random.Range (-2f, 2f), sparks.position.y, sparks.position.z);
	}

	private void SwitchVirusText()
	{
		virusText.SetActive (!virusText.activeSelf);
		// The sound plays only when the text turns on, not when it turns off.
		if (virusText.activeSelf)
			sounds [5].Play ();
	}

	private IEnumerator MapDots()
	{
		yield return new WaitForSeconds (6f);
		// Dots start at zero scale from Start; each grows to 2.8 over 40 s, started 2 s after the
		// previous one.
		foreach (Transform dot in mapDots) {
			dot.DOScale (2.8f, 40f);
			yield return new WaitForSeconds (2f);
		}
	}

	private void FinalAnimation()
	{
		// change up the screenshot material to show final image
		Material newMat = new Material (Shader.Find ("Standard"));
		// A Standard material reuses the snapshot texture so the image is lit by the scene, unlike
		// the Unlit one from takeSnapshot.
		newMat.SetTexture ("_MainTex", frontScreen.GetComponent<MeshRenderer> ().material.mainTexture);
		frontScreen.GetComponent<MeshRenderer> ().material = newMat;

		frontScreen.transform.position = new Vector3 (0.347f, 2.454f, -7.567f);
		frontScreen.transform.localEulerAngles = new Vector3 (-25.82f, 0.131f, -18.47f);
		// Divides the full-screen scale from initScreenshotObject by four, so the frozen image
		// becomes a small picture at a fixed world pose.
		frontScreen.transform.localScale = frontScreen.transform.localScale / 4f;

		Sequence mySeq = DOTween.Sequence ();
		// AttachBroom parents the broom to the camera after the first rotation, so it rides along
		// through both moves; PutDownBroom drops it after the long 7 s slide.
		mySeq.Append (thisCam.transform.DORotate (new Vector3 (0f, -60f, 90f), 4f).SetEase (Ease.InOutQuad).OnComplete (AttachBroom));
		mySeq.AppendInterval (0.8f);
		mySeq.Append (thisCam.transform.DOMove (new Vector3 (-1.77f, -1.43f, -10f), 1.5f).SetEase (Ease.InOutQuad));
		mySeq.Append (thisCam.transform.DOMove (new Vector3 (-10f, -1.43f, -10f), 7f).SetEase (Ease.InOutQuad).OnComplete (PutDownBroom));
		mySeq.Append (thisCam.transform.DORotate (new Vector3 (0f, -90f, 90f), 1f).SetEase (Ease.InQuad));
		mySeq.Append (thisCam.transform.DORotate (new Vector3 (-130f, -90f, 90f), 2f).SetEase (Ease.OutQuad));
		// These timers run alongside the sequence: the cough at 4 s lands as the first rotation
		// ends, and BroomAnimate at 6 s comes during the first move.
		Invoke ("Cough", 4f);
		Invoke ("BroomAnimate", 6f);
	}

	private void ShowFinalScreen()
	{
		print ("show face");
		finalScreen.SetActive (true);
		finalScreen.GetComponent<AudioSource> ().pitch = 0.66f;
		StartCoroutine (Wink());
	}

	IEnumerator Wink()
	{
		// Keeps the current sprite so it can be restored after the 0.2 s wink that starts 2.5 s
		// in.
		Sprite origSprite = finalScreen.GetComponentInChildren<SpriteRenderer> ().sprite;
		yield return new WaitForSeconds (2.5f);
		finalScreen.GetComponentInChildren<SpriteRenderer> ().sprite = winkSprite;
		yield return new WaitForSeconds (0.2f);
		finalScreen.GetComponentInChildren<SpriteRenderer> ().sprite = origSprite;
	}

	private void PutDownBroom()
	{
		sounds [3].Stop ();
		// Stops the looping broom tweens before unparenting, so the broom stays in place in the
		// world while the camera keeps moving.
		broom.DOKill ();
		broom.transform.parent = null;
	}

	private void Cough()
	{
		sounds [6].Play ();
	}

	private void AttachBroom()
	{
		// Gives the blackOut canvas this camera at distance 1, ready for ShutOffLight to show it.
		blackOut.GetComponent<Canvas> ().worldCamera = thisCam.GetComponent<Camera>();
		blackOut.GetComponent<Canvas> ().planeDistance = 1f;
		broom.parent = thisCam.transform;
	}

	private void BroomAnimate()
	{
		sounds [1].Play ();
		sounds [3].Play ();
		// Endless yoyo sweeps in local space, relative to the camera while the broom is parented
		// to it.
		broom.DOLocalMove (new Vector3 (0.8f, -1f, 3.9f), 1.1f).SetEase (Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
		broom.DOLocalRotate (new Vector3 (-44f, -15f, 7f), 1f).SetEase (Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
		Invoke ("ShutOffLight", 14f);
	}

	private void ShutOffLight()
	{
		// CancelInvoke with no name stops every pending Invoke on this script, including the blink
		// and spark timers. KillAll stops every tween, the camera bob and light flicker among
		// them. ResumeWhistle is scheduled after this, so it still runs.
		CancelInvoke ();
		sounds [0].Stop ();
		DOTween.KillAll ();
		blackOut.SetActive (true);
		sounds [2].Play ();
		Invoke ("ResumeWhistle", 3f);
	}

	private void ResumeWhistle()
	{
		sounds [1].clip = whistle2;
		sounds [1].Play ();
		// blackFore fades to transparent over 4 s, starting 1.5 s after the new whistle; this
		// tween is made after KillAll, so it survives.
		blackFore.DOBlendableColor (Color.clear, 4f).SetDelay(1.5f).SetEase (Ease.OutQuad);
	}

	private void FinalClicky()
	{
		// Runs 32 s after initMe, 5 s after the 27 s upload fill.
		uploadingVirus.SetActive (false);
		finalClicky.SetActive (true);
	}

	void Update ()
	{
	
	}
}
