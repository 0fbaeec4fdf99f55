/*
 * Base popup window that stores its starting scale and forwards background-button clicks to one
 * stored handler. Subclasses add buttons and extend ClearAllEvents and OnScaleChangeFinished.
 */
using UnityEngine;
using System.Collections;

public class PopUpWindow : MonoBehaviour {

	//Main text of the window
	public TextMesh	title;
	public TextMesh description;
	
	public Button backgroundButton;
	
	/// <summary>
	/// While this is true, clicks are ignored both here and in PopUpWithConfirmButtons.
	/// </summary>
	protected bool inDelayTime;
	public bool InDelayTime { get { return inDelayTime;} }
	
	Vector3 		initscale;
	public Vector3 	InitScale 	{	get	{	return	initscale;	}	}
	
	//popup actions
	private System.EventHandler		backGroundButtonAction;
	
	public virtual void Awake()
	{
		// Captured before any scaling, because PopUpSystem sets localScale to zero and then scales
		// the window back to this value.
		initscale = this.transform.localScale;
		if(backgroundButton)
		{
			backgroundButton.clicked += OnBackGroundButtonPressed;
		}
	}
	
	public virtual void Initiate()
	{
	}
	#region public methods
	/// <summary>
	/// Without an assigned backgroundButton the action is dropped, because no click could reach it.
	/// </summary>
	public void SetBackGroundButtonAction(System.EventHandler action)
	{
		if (backgroundButton)
		{
			backGroundButtonAction = action;
		}
	}
	
	public void SetHideDelay (float delay)
	{
	}

	public void SetTitle(string title)
	{
		if (this.title)
		{
			this.title.SetText (title);
		}
	}
	public void SetMessage(string message)
	{
		if (description)
		{
			description.SetText(message);
		}
	}
	#endregion
	void OnBackGroundButtonPressed(object sender, System.EventArgs args)
	{
		if(!inDelayTime && backGroundButtonAction != null) { backGroundButtonAction(sender, args); }
	}
	
	public virtual void ClearAllEvents()
	{
		backGroundButtonAction = null;
		inDelayTime = false;
	}
	/// <summary>
	/// PopUpSystem calls this after scale-in and after fade-out, so the button's rectangle is
	/// recomputed at the window's final scale.
	/// </summary>
	public virtual void OnScaleChangeFinished (object sender, System.EventArgs args)
	{
		if (backgroundButton)
		{
			backgroundButton.ComputeRectangleBoundaries(); //because is idiot for some reason size gets changed
		}
	}
	
	IEnumerator DelayTimer(float delay)
	{
		inDelayTime = true;
		float lastTime = Time.realtimeSinceStartup;
		while(delay > Time.realtimeSinceStartup - lastTime)
		{
			yield return null;
		}
		inDelayTime = false;
	}
}
