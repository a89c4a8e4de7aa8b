/*
 * Static helpers that replace one or two components of a GameObject's scale or position while
 * keeping the rest. Being static, they need no instance of this component, whose Start is empty.
 * The position helpers pick local or world space by the local flag.
 */
using UnityEngine;

public class FastTransform : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public static void ScaleX(GameObject gameObj, float x, bool local)
    {
        gameObj.transform.localScale = new Vector3(x, gameObj.transform.localScale.y, gameObj.transform.localScale.z);
    }

    public static void ScaleY(GameObject gameObj, float y, bool local)
    {
        gameObj.transform.localScale = new Vector3(gameObj.transform.localScale.x, y, gameObj.transform.localScale.z);
    }

    public static void ScaleXY(GameObject gameObj, float x, float y, bool local)
    {
        gameObj.transform.localScale = new Vector3(x, y, gameObj.transform.localScale.z);
    }

    public static void PositionX(GameObject gameObj, float x, bool local)
    {
		if(local)
		{
	        // A whole new Vector3 is assigned because localPosition and position return copies.
	        // The untouched components are read from the same space, so they stay unchanged. With
	        // local true the position is set relative to the parent; with false it is set in world
	        // space.
	        gameObj.transform.localPosition = new Vector3(x, gameObj.transform.localPosition.y, gameObj.transform.localPosition.z);
		}
        else
        {
        	gameObj.transform.position = new Vector3(x, gameObj.transform.position.y, gameObj.transform.position.z);
        }
    }

    public static void PositionY(GameObject gameObj, float y, bool local)
    {
		if(local)
		{
	        gameObj.transform.localPosition = new Vector3(gameObj.transform.localPosition.x, y, gameObj.transform.localPosition.z);
		}
        else
        {
        	gameObj.transform.position = new Vector3(gameObj.transform.position.x, y, gameObj.transform.position.z);
        }
    }

    public static void PositionXY(GameObject gameObj, float x,float y, bool local)
    {
		if(local)
		{
	       gameObj.transform.localPosition = new Vector3(x, y, gameObj.transform.localPosition.z);
		}
        else
        {
        	gameObj.transform.position = new Vector3(x, y, gameObj.transform.position.z);
        }
    }
}
