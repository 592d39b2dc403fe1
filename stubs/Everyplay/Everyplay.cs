// Stand-in for the Everyplay video-sharing SDK: not supported here, so recording and sharing do nothing.
public static class Everyplay
{
	public static bool IsSupported() { return false; }
	public static bool IsRecording() { return false; }
	public static void StartRecording() { }
	public static void StopRecording() { }
	public static void SetMetadata(string key, object value) { }
	public static void ShowSharingModal() { }
}
