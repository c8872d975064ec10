// Stand-in for UnityEngine.Random: a pseudo-random source with a fixed seed, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_pRandom = new System.Random(12345);

        // max excluded
        public static int Range(int min, int max) { return max <= min ? min : s_pRandom.Next(min, max); }
        // max included
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static float value { get { return (float)s_pRandom.Next(0, 1000001) / 1000000f; } }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.magnitude <= 1f)
                        return v;
                }
            }
        }
    }
}
