/*
 * Destroys this object on start when no menu level was selected.
 */
using UnityEngine;

public class DeleteTestStuff : MonoBehaviour {
	
	void Start(){
		if(!Menu_LevelSelect_NGUI.Instance.has_selected_one_level){
			Destroy(gameObject);
		}
	}
}
