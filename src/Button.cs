using System;
using UnityEngine;

/// <summary>
/// A tap area of the GUI: a rectangle of the given size centred on the object (world x and y,
/// scale not counted). A pointer released inside it raises clicked. Disabled or inactive, the
/// button gets no Update and so ignores taps.
/// </summary>
public class Button : MonoBehaviour
{
	public Vector2 size = new Vector2(1, 1);

	public event EventHandler clicked;

	Rect rectangle;

	bool selected;
	public bool Selected
	{
		get { return selected; }
		set { selected = value; }
	}

	void Start()
	{
		ComputeRectangleBoundaries();
	}

	/// <summary>Call again after the button has moved.</summary>
	public void ComputeRectangleBoundaries()
	{
		Vector3 center = transform.position;
		rectangle = new Rect(center.x - size.x / 2, center.y - size.y / 2, size.x, size.y);
	}

	void Update()
	{
		if (Input.GetMouseButtonUp(0) && rectangle.Contains(Input.mousePosition) && clicked != null)
		{
			clicked(this, EventArgs.Empty);
		}
	}
}
