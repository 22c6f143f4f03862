/*
 * A serializable pair of a type index and a distance.
 */
using UnityEngine;

namespace AI
{
    [System.Serializable]
    public class AOI
    {
        public static FakeEnum FakeEnum;

        public int TypeIndex;

        public float Distance;
    }
}
