/*
 * Level button: a click is ignored while a window is open. Otherwise the first click highlights
 * the level and a click on the already highlighted level loads it.
 */
using UnityEngine;

public class SelectLevel : MonoBehaviour {
	public int LevelID;
	
	void OnClick()
	{
		if(Backscreen_Manager.Instance.windowState)	return;
		
		// -1 means nothing is highlighted yet, so the highest unlocked level counts as
		// highlighted.
		if (Menu_LevelSelect_NGUI.Instance.StoredLastHighlighted == this.LevelID || (Menu_LevelSelect_NGUI.Instance.StoredLastHighlighted == -1 && Menu_LevelSelect_NGUI.Instance.HighestUnlockedLevel == this.LevelID))
		{
			Menu_LevelSelect_NGUI.Instance.LoadLevel(this.LevelID,true,true);
		} else {
			Menu_LevelSelect_NGUI.Instance.HighlightLevel(this.LevelID,true);
		}
	}
}
