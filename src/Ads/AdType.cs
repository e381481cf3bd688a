/// <summary>
/// Tells apart the two ad services, one value for each.
/// </summary>
public enum AdType { UnityAd, AdMob }
