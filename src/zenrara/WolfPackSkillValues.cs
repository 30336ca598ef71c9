/*
 * Integer levels for five skills, kept in a value type so that every copy is independent.
 */
using UnityEngine;

namespace zenrara
{
    public struct WolfPackSkillValues
    {
        public int autopilot;
        public int scentMagnet;
        public int scentMultiplier;
        public int shield;
        public int strength;
    }
}
