/*
 * Fixes the generic dictionary to string keys and values as a non-generic serializable type.
 */
using UnityEngine;

[System.Serializable]
public class SaveDictionnary : SerializableDictionary<string, string> { };
