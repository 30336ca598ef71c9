/*
 * Contract for objects that fill their own fields from a parsed JSON wrapper.
 */
using UnityEngine;

public interface IJSONEntity
{
    void PopulateFromJSON(JSONWrapper jsonData);
}
