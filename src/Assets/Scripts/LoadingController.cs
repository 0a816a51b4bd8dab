/*
 * Starts loading the Main scene asynchronously once, on the first frame.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour {


	private bool doLoad = true;
	void Update(){
		if(doLoad)
		{
			Application.LoadLevelAsync("Main");
			doLoad = false;
		}
	}

}
