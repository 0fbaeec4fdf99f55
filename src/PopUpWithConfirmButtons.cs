using UnityEngine;

/// <summary>
/// Window with a confirm and a cancel button, each of which ignores presses during the delay timer;
/// both buttons must be assigned, as Awake subscribes to them without checks.
/// </summary>
public class PopUpWithConfirmButtons : PopUpWindow {
	
	//buttons
	public Button		positiveButton;
	public Button		negativeButton;
	
	public Renderer thumbRenderer;	//the character that will become unlocked
	

	//popup actions
	private System.EventHandler		positiveButtonAction;
	private System.EventHandler		negativeButtonAction;

	public override void Awake ()
	{
		base.Awake ();
		positiveButton.clicked += OnPositiveButtonPressed;
		negativeButton.clicked += OnNegativeButtonPressed;
	}
	
	public void SetPostitiveButtonAction(System.EventHandler action)
	{
		positiveButtonAction = action;
	}

	public void SetNegativeButtonAction(System.EventHandler action)
	{
		negativeButtonAction = action;
	}
	
	//The various possible button responses
	void OnPositiveButtonPressed(object sender, System.EventArgs args)
	{
		if(!inDelayTime && positiveButtonAction != null) { positiveButtonAction(sender, args); }
	}
	void OnNegativeButtonPressed(object sender, System.EventArgs args)
	{

		if(!inDelayTime && negativeButtonAction != null) { negativeButtonAction(sender, args); }
	}
	
	public override void ClearAllEvents ()
	{
		base.ClearAllEvents ();
		negativeButtonAction = null;
		positiveButtonAction = null;
	}
	public override void OnScaleChangeFinished (object sender, System.EventArgs args)
	{
		base.OnScaleChangeFinished (sender, args);
		positiveButton.ComputeRectangleBoundaries(); //because is idiot for some reason size gets changed
		negativeButton.ComputeRectangleBoundaries(); //because is idiot for some reason size gets changed
	}
}
