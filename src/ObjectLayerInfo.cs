/// <summary>
/// Layer numbers, as in the project's layer table (ProjectSettings/TagManager.asset).
/// </summary>
public class ObjectLayerInfo {
	public enum layerID {
		Item = 18,
		DestroyThis = 19,
	}
}
