/*
 * Forwards a click on its object to ButtonController's static delegate with the configured type,
 * action and id.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {
	public ButtonType type;
	public ButtonAction action;

	/// <summary>
	/// Read by the receiver only for cat purchases.
	/// </summary>
	public int id; //catID or coinAmount

	void Start () {

	}
	void OnClick () {
		ButtonController.OnButtonClicked (type,action,id);
	}
}
