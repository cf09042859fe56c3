// Stand-in for UnityEngine's Animator: a store of parameters and triggers (Unity is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// No animation is played; the parameters the code sets are kept and can be read back.
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> integers = new Dictionary<int, int>();

        /// A stable hash of the name (FNV-1a), so the same name gives the same id.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name ?? string.Empty)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        public void SetBool(int id, bool value) => bools[id] = value;

        public bool GetBool(int id) => bools.TryGetValue(id, out bool value) && value;

        public bool GetBool(string name) => GetBool(StringToHash(name));

        public void SetFloat(int id, float value) => floats[id] = value;

        public void SetInteger(int id, int value) => integers[id] = value;

        /// A trigger is a bool parameter that stays set until reset (no state machine consumes it here).
        public void SetTrigger(int id) => bools[id] = true;
    }
}
