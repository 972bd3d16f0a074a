// Stand-in for the MobileKit device plug-in: there is no device here, so Init has nothing to set up.
public static class MobileKit {
	public static void Init() { }
}
