/*
 * When shown, this queued message binds each non-null handler in onButtonPressedEvents to the
 * same-index button of its window, which must be a PopUpWithManyButtons.
 */
using UnityEngine;

public class PopUpMessageWithManyButtons : PopUpMessage
{
	public System.EventHandler[] onButtonPressedEvents;
	
	public override void Show ()
	{
		base.Show ();
		
		for(int i = 0; i < onButtonPressedEvents.Length; ++i)
		{
			System.EventHandler handler = onButtonPressedEvents[i];
			if (handler != null)
			{
				PopUpWithManyButtons pop = ((PopUpWithManyButtons)this.popUpWindow);
				pop.SetButtonAction(i, handler);
			}
		}
	}
}
