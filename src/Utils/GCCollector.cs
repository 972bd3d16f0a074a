namespace Utils
{
    public static class GCCollector
    {
        public static void GCCollect()
        {
            // Forces an immediate collection of all generations and blocks the caller.
            System.GC.Collect();
        }
    }
}
