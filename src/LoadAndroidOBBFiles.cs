/*
 * Loads nothing: it logs an error, then calls the success callback if one was given.
 */
using UnityEngine;

public class LoadAndroidOBBFiles : MonoBehaviour 
{
    public void LoadOBBs(zenrara.menus.Preloader.LoadedOBBsSuccessful success)
    {
        Debug.LogError("Im supposed to be doing something cool with OBBs......");
        if (success != null)
        {
            success();
        }
    }

}
