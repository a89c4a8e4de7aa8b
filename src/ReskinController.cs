using UnityEngine;

/// <summary>
/// Maps a cat's number to the number of the graphic set drawn for it, so two cats can share art.
/// Without a table every cat uses its own number.
/// </summary>
public class ReskinController : MonoBehaviour {
	private static ReskinController _instance;

	// graphicIndex[i] is the graphic set of cat i+1.
	public int[] graphicIndex;

	void Awake(){
		_instance = this;
	}

	public static int OnGraphicIndexLoading(int index){
		if (_instance == null || _instance.graphicIndex == null || index < 1 || index > _instance.graphicIndex.Length)
			return index;
		return _instance.graphicIndex[index - 1];
	}
}
