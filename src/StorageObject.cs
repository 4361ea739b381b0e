/*
 * Defines a Unity ScriptableObject asset that stores a single string value.
 */
using UnityEngine;

public class StorageObject : ScriptableObject
{
    public string value = "NullString";
}
