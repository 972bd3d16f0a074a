// Stand-in for the Android plug-in that hides the system navigation bar: there is no device here.
public static class HideAndroidSystemUI {
	public static void DisableNavUI() { }
}
