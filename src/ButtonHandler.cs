/*
 * Moves a button, or its first child, 0.01 units along negative local z while pressed and back on
 * release, then reports the name and state to ButtonManager.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour
{
	public string ButtonName;
	public bool SwitchChild;
	private Vector3 InitialPosition;
	
	private void Awake()
	{
		InitialPosition = ((!SwitchChild) ? base.transform.localPosition : base.transform.GetChild(0).localPosition);
	}
	
	private void OnPress(bool IsDown)
	{
		SetButton(IsDown);
	}
	
	public void SetButton(bool State)
	{
		Vector3 position = InitialPosition + ((!State) ? Vector3.zero : new Vector3(0f, 0f, -0.01f));
		if (!SwitchChild)
		{
			base.transform.localPosition = position;
		}
		else
		{
			base.transform.GetChild(0).localPosition = position;
		}
		ButtonManager.Instance.NotifyButtonChange(ButtonName, State);
	}
}
