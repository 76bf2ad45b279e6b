/*
 * Blocks repeat clicks on the first Button under this object. Each click turns the CanvasGroup's
 * input off, and it comes back on after clickIgnoreDuration seconds, 0.3 by default. Disabling the
 * object cancels the pending re-enable, and enabling it restores input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup))]
public class ButtonClickSpamPrevention : MonoBehaviour
{
		CanvasGroup canvasGroup;
		public float clickIgnoreDuration=.3f;
		
		void Awake()
		{
				canvasGroup=GetComponent<CanvasGroup>();
				
				var button=GetComponentInChildren<Button>();
				if( button!=null )
				{
						button.onClick.AddListener( OnClick );
				}
		}
		
		void OnEnable()
		{
				canvasGroup.interactable=true;
				canvasGroup.blocksRaycasts=true;
		}
		
		void OnDisable()
		{
				canvasGroup.interactable=false;
				canvasGroup.blocksRaycasts=false;
				// Cancelling keeps a pending timer from re-enabling input on an object that is
				// already disabled.
				CancelInvoke( "SetInteractable" );
		}
		
		public void OnClick()
		{
				canvasGroup.interactable=false;
				canvasGroup.blocksRaycasts=false;
				Invoke( "SetInteractable", clickIgnoreDuration );
		}

		void SetInteractable()
		{
				canvasGroup.interactable=true;
				canvasGroup.blocksRaycasts=true;
		}
}
