/// <summary>
/// Shared string constants: ad placement names, the asset-menu prefix, and in Constants the data
/// file strings, restore keys, and tags compared with CompareTag.
/// </summary>
public class ConstData
{
    public static string banner = "Banner";
    public static string interstitial = "Interstitial";
    public static string videoReward = "RewardedVideo";

    /// <summary>
    /// Must be const rather than static, because attribute arguments such as CreateAssetMenu's
    /// menuName need compile-time constants.
    /// </summary>
    public const string assetMenu = "galmelin/";
}
public static class Constants 
{
    public static string gameDataFile = "Z2FtZSBkYXRh";
    public static string carDataFile = "Sys/Y2Fy";

    public static string gameRestoreKey = "grk";
    public static string carRestoreKey = "crk";

    public static string playerTag = "Player";
    public static string trafficCarTag = "TrafficCar";
    public static string obstacleTag = "engel";

    public static string encodePassword = "ENCODE_PASSWORD";
}
