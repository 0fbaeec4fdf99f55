using System.Collections;
using UnityEngine;

/// <summary>
/// The gameplay camera: the player's zoom setting for the level, and the shakes of heavy hits.
/// </summary>
public class GameCamera : MonoBehaviour
{
	// How fast a shake swings, in radians per second.
	public float shakeSpeed = 60f;

	float zoomInPercent;
	public float ZoomInPercent
	{
		get { return zoomInPercent; }
		set { zoomInPercent = value; }
	}

	Vector3 startPosition;
	Vector3 shakeDirection;
	float shakeAmplitude;
	float shakeTime;
	bool shaking;

	void Awake()
	{
		zoomInPercent = PrefsWriter.GetValueCSPM<float>("ZoomValue_" + Application.loadedLevel, 0.5f);
	}

	/// <summary>
	/// Any shake stops, the camera back where it began. zoomOut (the level seen whole behind the
	/// menu) changes nothing here, as no zoom is drawn.
	/// </summary>
	public void EnterPauseMenu(bool zoomOut = true)
	{
		StopShaking();
	}

	/// <summary>Sideways shake: shake.x is the amplitude, shake.y the seconds.</summary>
	public void StartShaker(Vector2 shake)
	{
		Shake(shake, Vector3.right);
	}

	/// <summary>Up and down shake: shake.x is the amplitude, shake.y the seconds.</summary>
	public void StartVerticalShaker(Vector2 shake)
	{
		Shake(shake, Vector3.up);
	}

	void Shake(Vector2 shake, Vector3 direction)
	{
		StopShaking();
		shakeAmplitude = shake.x;
		shakeTime = shake.y;
		shakeDirection = direction;
		StartCoroutine("ShakeCR");
	}

	void StopShaking()
	{
		StopCoroutine("ShakeCR");
		if (shaking)
		{
			transform.position = startPosition;
		}
		shaking = false;
	}

	/// <summary>A swing that dies down over the shake's time, ending where it began.</summary>
	IEnumerator ShakeCR()
	{
		shaking = true;
		startPosition = transform.position;
		float elapsed = 0f;
		while (elapsed < shakeTime)
		{
			float fade = 1f - elapsed / shakeTime;
			transform.position = startPosition + shakeDirection * (shakeAmplitude * fade * Mathf.Sin(elapsed * shakeSpeed));
			yield return null;
			elapsed += Time.deltaTime;
		}
		transform.position = startPosition;
		shaking = false;
	}
}
