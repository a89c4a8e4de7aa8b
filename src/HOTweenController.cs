/*
 * Initializes the tween engine once and keeps its object across scene loads.
 */
using UnityEngine;
using Holoville.HOTween;

public class HOTweenController : MonoBehaviour {

	void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        HOTween.Init(true,false,true);
    }
    
	void Start () {
        
	}
}
