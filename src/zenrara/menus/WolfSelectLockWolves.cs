/*
 * Works out which wolves in the grid are unlocked from stored story progress and shows the result
 * on each grid child. Each child gets a lock sprite, a portrait tint and a name label. CheckWolves
 * first locks every child, then unlocks the IDs from 0 up to a count set by progress, or all of
 * them when DebugBools.wolfselectUnlockAll is set. WolfSelectMenu indexes UnlockedWolves by page
 * ID.
 */
using UnityEngine;

namespace zenrara.menus
{
    public class WolfSelectLockWolves
    {
        UIGrid _grid;
        public bool[] UnlockedWolves { get; private set; }

        public WolfSelectLockWolves(UIGrid grid)
        {
            _grid = grid;
            // The length is fixed here from the grid's child count at construction. EnableWolf
            // uses the same ID for both this array and the grid child.
            UnlockedWolves = new bool[_grid.GetChildList().size];
        }

        public void CheckWolves()
        {
            int MAX_WOLF_COUNT = _grid.GetChildList().size;
            // Locking everything first means a lower progress value locks wolves again that an
            // earlier check had unlocked.
            EnableWolves(MAX_WOLF_COUNT, false);

            if (!DebugBools.wolfselectUnlockAll)
            {
                //Check Story Progress
                int storiesComplete = PlayerPrefs.GetInt("Story_Levels_Complete");

                // Only these progress values unlock more than one wolf, 7 to 9 keeping what 6
                // gives and above 17 what 17 gives. Any other value falls to the default and
                // unlocks only wolf 0.
                switch (Mathf.Min(storiesComplete, 17))
                {
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        // For example, progress 8 unlocks IDs 0 to 2. Each higher case adds one
                        // more, up to 11 wolves at 17, so the grid needs at least that many
                        // children.
                        EnableWolves(3, true);
                        break;
                    case 10:
                        EnableWolves(4, true);
                        break;
                    case 11:
                        EnableWolves(5, true);
                        break;
                    case 12:
                        EnableWolves(6, true);
                        break;
                    case 13:
                        EnableWolves(7, true);
                        break;
                    case 14:
                        EnableWolves(8, true);
                        break;
                    case 15:
                        EnableWolves(9, true);
                        break;
                    case 16:
                        EnableWolves(10, true);
                        break;
                    case 17:
                        EnableWolves(11, true);
                        break;
                    default:
                        EnableWolves(1, true);
                        break;
                }
            }
            else
            {
                EnableWolves(MAX_WOLF_COUNT, true);
            }
        }

        /// <summary>
        /// Each grid child needs children named "Lock", "Portrait" and "Label - name". Locked
        /// wolves get a black portrait and the "LOCKED" term.
        /// </summary>
        void EnableWolf(int id, bool enabled)
        {
            UnlockedWolves[id] = enabled;
            Transform child = _grid.GetChild(id);
            UI2DSprite lockSprite = child.Find("Lock").gameObject.GetComponent<UI2DSprite>();
            NGUITools.SetActive(lockSprite.gameObject, !enabled);

            UI2DSprite portrait = child.Find("Portrait").gameObject.GetComponent<UI2DSprite>();
            UILabel nameLabel = child.Find("Label - name").gameObject.GetComponent<UILabel>();
            if (enabled)
            {
                portrait.color = Color.white;

                string idString = id.ToString();
                // IDs are padded to two digits, for example 3 becomes "03", giving the term
                // WOLF_SELECT_WOLF_03. WolfSelectPlayButton uses the same key scheme.
                if (idString.Length < 2)
                {
                    idString = "0" + idString;
                }
                nameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("WOLF_SELECT_WOLF_" + idString).ToUpper();
            }
            else
            {
                portrait.color = Color.black;
                nameLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("LOCKED").ToUpper();
            }

        }

        /// <summary>
        /// Applies to IDs 0 through count - 1 only. Later IDs keep whatever state they had.
        /// </summary>
        void EnableWolves(int count, bool enabled)
        {
            for (int i = 0; i < count; i++)
            {
                EnableWolf(i, enabled);
            }
        }
    } 
}
