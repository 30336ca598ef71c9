/*
 * Empty component whose Awake does nothing.
 */
using UnityEngine;

using wellevio;
using p3.events;
using wellevio.evledex.tracking;

namespace zenrara.menus
{
    using enums;

    public class StatsToggle : MonoBehaviour
    {
        private void Awake()
        {
            
        }

    }

}
