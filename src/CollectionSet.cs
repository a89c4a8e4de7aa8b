/*
 * Serializable record grouping one collection item's identifier, type, body and face nodes, and
 * node lists for hand states and animations.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class CollectionSet{

	public string identifier;
	public CollectionType type;

	public Node body;
	public Node face;
	public List<Node> handState;
	public List<Node> pawAnimation;
	public List<Node> shakeAnimation;

}
