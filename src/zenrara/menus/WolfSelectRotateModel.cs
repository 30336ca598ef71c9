/*
 * Turns its object every frame by _rotationVector, in degrees per frame around each axis, so the
 * turning speed follows the frame rate.
 */
using UnityEngine;
using Holoville.HOTween;

namespace zenrara.menus
{
    public class WolfSelectRotateModel : MonoBehaviour
    {
        #region public vars
        [SerializeField]
        Vector3 _rotationVector = new Vector3(0, 0, 0);
        #endregion

        #region Awake
        void Awake()
        {

        }
        #endregion

        #region Use this for initialization
        void Start()
        {

        }
        #endregion

        #region Update()
        void Update()
        {
            transform.Rotate(_rotationVector);  
        }
        #endregion
    }
}
