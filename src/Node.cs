/// <summary>
/// One part of a cat's collection set. Nothing reads CollectionSet's parts yet, so it holds no data.
/// </summary>
[System.Serializable]
public class Node {
}
