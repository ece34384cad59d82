/// <summary>
/// Empty Unity PropertyAttribute, used only as a marker on serialized fields.
/// </summary>
public class EnumFlagAttribute : UnityEngine.PropertyAttribute { }
