/*
 * Moves the camera around the origin from touch input. One-finger drags change the yaw and pitch,
 * and two-finger pinches change the distance within a clamped range. Each frame rebuilds the
 * rotation from x and y and places the object at -distance along its view. Escape quits the app.
 * The enums declared here are used by MainScene as numeric indexes.
 */
using UnityEngine;
using System;

[Serializable]
public class Orbit : MonoBehaviour {
	public float x;

	public float y;

	public float xSpeed;

	public float ySpeed;

	public float pinchSpeed;

	public float distance = 1;

	public float minimumDistance = 1;

	public float maximumDistance = 10;

	private Touch touch;

	private float lastDist;

	private float curDist;

	private Camera gameCamera;

	public virtual void Start()
	{
		gameCamera = Camera.mainCamera;
		xSpeed = 3;
		ySpeed = 3;
		pinchSpeed = 2;
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		if (Input.touchCount == 1)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				touch = Input.GetTouch(0);
				// For example, a 10-pixel drag at speed 3 turns x by 10 * 3 * 0.02 = 0.6 degrees.
				// y is subtracted, so an upward drag lowers the pitch.
				x += touch.deltaPosition.x * xSpeed * 0.02f;
				y -= touch.deltaPosition.y * ySpeed * 0.02f;
			}
		}
		if (Input.touchCount > 1)
		{
			// A new pinch is judged against the spacing that its fingers start at.
			if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
			{
				lastDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				Touch touch1 = Input.GetTouch(0);
				Touch touch2 = Input.GetTouch(1);
				curDist = Vector2.Distance(touch1.position, touch2.position);
				// Spreading the fingers raises distance and pinching lowers it, by the gap between
				// the two fingers' frame deltas times pinchSpeed / 10.
				if (curDist > lastDist)
				{
					distance += Vector2.Distance(touch1.deltaPosition, touch2.deltaPosition) * pinchSpeed / 10;
				}
				else
				{
					distance -= Vector2.Distance(touch1.deltaPosition, touch2.deltaPosition) * pinchSpeed / 10;
				}
				lastDist = curDist;
			}
		}
		// Clamps distance to between minimumDistance and maximumDistance, which default to 1 and
		// 10.
		if (distance <= minimumDistance)
		{
			distance = minimumDistance;
		}
		if (distance >= maximumDistance)
		{
			distance = maximumDistance;
		}
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		// Places the object on a sphere of radius distance around the origin, facing it.
		Vector3 position = rotation * new Vector3(0, 0, -distance);
		transform.rotation = rotation;
		transform.position = position;
	}

	public virtual void Main()
	{
	}

}

[Serializable]
public enum GameState
{
	preGame,
	playSequence,
	copySequence,
	settings
}

/// <summary>
/// These values also serve as indexes into MainScene's textures and as the stored sequence colors.
/// NONE is 0 and means no pad.
/// </summary>
[Serializable]
public enum Colors
{
	NONE,
	GREEN,
	RED,
	BLUE,
	YELLOW
}

[Serializable]
public enum CopyState
{
	FAIL,
	SUCCESS,
	FINISHED
}

/// <summary>
/// Indexes of the three items in each sequence entry.
/// </summary>
[Serializable]
public enum ShowColorArray
{
	COLOR,
	DELAYTIME,
	DISPLAYTIME
}
