using UnityEngine;

/// <summary>
/// The touch area: GetAxis gives this frame's drag of the first touch in screen pixels, 0 when no
/// finger moves.
/// </summary>
public class TouchController : MonoBehaviour
{
	public float GetAxis(string axisName)
	{
		if(Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Moved)
		{
			return 0.0f;
		}

		Vector2 delta = Input.GetTouch(0).deltaPosition;
		return axisName == "Mouse X" ? delta.x : delta.y;
	}
}
